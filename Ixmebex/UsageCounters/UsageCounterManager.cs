using System;
using System.Xml.Serialization;
using Ixmebex.UsageCounters;
using System.Collections.Generic;
using System.Text;
using Ixmebex.Helpers;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Diagnostics;

namespace Ixmebex.UsageCounters
{
    public static class UsageCounterManager
    {
        #region Public Interface
        /// <summary>
        /// Builds the three counter sets, restores the since-install counters from disk, saves all
        /// files once, then starts the hourly timer. Any exception is logged and swallowed, so a
        /// failed start leaves counting disabled rather than crashing the application.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                //http://lists.xmlsoft.org/pipermail/xml/2005-March/008049.html
                s_NoNameSpaces = new XmlSerializerNamespaces();
                // Adding an empty prefix and namespace stops the serializer from writing the
                // default xsi and xsd namespace declarations into each counter file.
                s_NoNameSpaces.Add("", "");
                s_XmlSerializer = new XmlSerializer(typeof(UsageCounters));

                String strBaseDir = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                strBaseDir = strBaseDir + "\\Ixmebex\\Common\\Logs\\UsageCounters\\";

                BasicCmdLineParser cmdLine = new BasicCmdLineParser();
                ProductName = cmdLine.ApplicationStartupType;

                WindowsEvent.Initialise(ProductName);

                // Get the version of our application at runtime. Third digit down (version of EXE - minor) specifies version of usage counters.
                Version versionNumber = Assembly.GetEntryAssembly().GetName().Version;
                // Version 2.5.3 becomes "2.05.03", since minor and build are padded to two digits.
                // A new minor or build therefore starts a fresh counter folder.
                string majorVersion = versionNumber.Major.ToString();
                string minor = versionNumber.Minor.ToString("00");
                string build = versionNumber.Build.ToString("00");
                ProductVersion = majorVersion + "." + minor + "." + build;

                // Need to create all counter objects into memory for full app lifespan.
                using (var decrementingLock = s_CounterLock.EnterWrite(33000))
                {
                    // All three sets are created under the write lock, so IncrementCounter never
                    // sees some of them null and others set.
                    s_UsageCountersSinceInstall = new UsageCounters(ProductName, ProductVersion, TimerIntervalMinutes);
                    s_UsageCountersSinceLastStartup = new UsageCounters(ProductName, ProductVersion, TimerIntervalMinutes);
                    s_UsageCountersSinceLastHour = new UsageCounters(ProductName, ProductVersion, TimerIntervalMinutes);
                }

                // Create path to counter files.
                strBaseDir = strBaseDir + ProductName + "_" + ProductVersion + "\\";

                // Create path if it doesn't exist.
                if (Directory.Exists(strBaseDir) == false)
                {
                    // Only a new folder gets the user security settings. An existing folder keeps
                    // whatever access rules it already has.
                    DirectorySecurity SecurityDirectory = new DirectorySecurity();
                    FileSecurityHelpers.SetUserDirectorySecurity(SecurityDirectory);

                    Directory.CreateDirectory(strBaseDir, SecurityDirectory);
                }

                s_sCountersSinceInstallPath = strBaseDir + "CountersSinceInstall.xml";
                s_sCountersSinceLastStartupPath = strBaseDir + "CountersSinceLastStartup.xml";
                s_sCountersSinceLastHourPath = strBaseDir + "CountersSinceLastHour.xml";

                SafeFile sfCountersSinceInstall = new SafeFile(s_sCountersSinceInstallPath, SafeFile.DataType.XML);
                if (sfCountersSinceInstall.Exists() == true)
                {
                    // Only the since-install counters are restored. The since-startup and
                    // since-hour sets always begin empty, so a read failure here just leaves the
                    // new empty set in place.
                    sfCountersSinceInstall.Read(DataReadCallbackForCountersSinceInstall);
                }

                // This and the update task have to agree on interval time. Here is where we can choose a new
                // interval to update counters on.
                s_UsageCountersSinceInstall.CheckPeriodMinutes = TimerIntervalMinutes;

                // Urgent counters to increment at startup.
                IncrementCounter(Category.TotalRunTimeMinutes, 0);
                // An increment of zero registers these categories at startup without changing
                // their totals.
                IncrementCounter(Category.TotalTrackingTimeMinutes, 0);

                // Save the timers as we are starting. This does not have much value if timers are recovered from
                // disk but it is useful if this is a first run.
                SaveLongRunningUsageCounters();
                // Both saves run before the timer starts, so the files exist on a first run even
                // if the application stops before the first hour.
                SaveUsageCounterSinceLastHour();

                // Set up timer to cycle each hour for our Last Hour implementation.
                s_HourTimer.Interval = HourIntervalMinutes * MillisecondsPerMinute;
                s_HourTimer.Elapsed += new System.Timers.ElapsedEventHandler(s_HourTimer_Elapsed);
                s_HourTimer.Start();

            }
            catch (Exception ex)
            {
                WindowsEvent.Log(ex);
            }
        }

        /// <summary>
        /// Save comes before reset, so the finished hour is written before it is cleared. Counts
        /// that arrive between the two calls are lost.
        /// </summary>
        static void s_HourTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            SaveUsageCounterSinceLastHour();
            ResetUsageCounterSinceLastHour();
        }

        public static void IncrementCounter(Category category, int nIncrement = 1, bool bForceSave = false)
        {
            // With an empty list, the count is recorded against the category alone.
            IncrementCounter(category, new List<NameValue>(), nIncrement, bForceSave);
        }

        //On rare occassions, we may need more finesse for visibility into our counters - that's when we use a list of NameValues.
        //Examples: Counter name is Category Enum, we still need category types within that enum.
        public static void IncrementCounter(Category category, List<NameValue> nvList, int nIncrement = 1, bool bForceSave = false)
        {
            // Before Initialize has succeeded this returns silently, so counts made that early are
            // dropped.
            if (s_UsageCountersSinceInstall == null || s_UsageCountersSinceLastStartup == null || s_UsageCountersSinceLastHour == null)
            {
                return;
            }

            // All three sets are updated under one write lock, so a save holding the read lock
            // never sees a count in one set but not the others.
            using (var decrementingLock = s_CounterLock.EnterWrite(33000))
            {
                s_UsageCountersSinceInstall.IncrementCounter(category, nvList, nIncrement);
                s_UsageCountersSinceLastStartup.IncrementCounter(category, nvList, nIncrement);
                s_UsageCountersSinceLastHour.IncrementCounter(category, nvList, nIncrement);
            }

            if (bForceSave)
            {
                // The force-save runs after the write lock is released.
                // SaveLongRunningUsageCounters takes the read lock itself.
                SaveLongRunningUsageCounters();
            }
        }

        public static void ResetUsageCounterSinceLastHour()
        {
            using (var decrementingLock = s_CounterLock.EnterWrite(33000))
            {
                // The set is replaced rather than cleared, so references to the previous object
                // still hold the old hour.
                s_UsageCountersSinceLastHour = new UsageCounters(ProductName, ProductVersion, TimerIntervalMinutes);
            }
        }

        public static void SaveUsageCounterSinceLastHour()
        {
            // The read lock is held for the whole file write, which blocks increments and the
            // hourly reset until the write ends.
            using (var decrementingLock = s_CounterLock.EnterRead())
            {
                //No need to do anything clever - single file in the running data so no need for backup file.
                // Create a SafeFile interface.
                SafeFile sfCountersSinceLastHour = new SafeFile(s_sCountersSinceLastHourPath, SafeFile.DataType.XML);

                // Write to whereever the object has requested. Save is not critical so no error handling.
                sfCountersSinceLastHour.Write(DataWriteCallbackForCountersSinceLastHour, true);
            }
        }

        public static void SaveLongRunningUsageCounters()
        {
            using (var decrementingLock = s_CounterLock.EnterRead())
            {
                SafeFile sfCountersSinceInstall = new SafeFile(s_sCountersSinceInstallPath, SafeFile.DataType.XML);
                sfCountersSinceInstall.Write(DataWriteCallbackForCountersSinceInstall, true);

                // Save to counters file
                SafeFile sfCountersSinceLastStartup = new SafeFile(s_sCountersSinceLastStartupPath, SafeFile.DataType.XML);
                sfCountersSinceLastStartup.Write(DataWriteCallbackForCountersSinceLastStartup, true);
            }
        }

        #endregion

        #region callbacks

        /// <summary>
        /// A false return makes SafeFile.Read report failure. A null result is also treated as
        /// failure, and the current counters are then left unchanged.
        /// </summary>
        static bool DataReadCallbackForCountersSinceInstall(string str)
        {
            bool bRetVal = true;
            UsageCounters newCounters = null;

            try
            {
                // We've read the data out as a string, so deserialize it back into counters.
                if (s_XmlSerializer != null)
                {
                    using (StringReader strReader = new StringReader(str))
                    {
                        newCounters = s_XmlSerializer.Deserialize(strReader) as UsageCounters;
                        strReader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                WindowsEvent.Log(e);

                bRetVal = false;
            }

            if (bRetVal == true && newCounters != null)
            {
                s_UsageCountersSinceInstall = newCounters;
            }
            else
            {
                // Counters were corrupted - re-initialise since they probably wouldn't write to XML with an exception if they weren't objects...
                bRetVal = false;
            }

            return bRetVal;
        }

        static bool DataReadCallbackForCountersSinceLastStartup(string str)
        {
            bool bRetVal = true;
            UsageCounters newCounters = null;

            try
            {
                if (s_XmlSerializer != null)
                {
                    using (StringReader strReader = new StringReader(str))
                    {
                        newCounters = s_XmlSerializer.Deserialize(strReader) as UsageCounters;
                        strReader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                WindowsEvent.Log(e);

                bRetVal = false;
            }

            if (bRetVal == true && newCounters != null)
            {
                s_UsageCountersSinceLastStartup = newCounters;
            }
            else
            {
                // Counters were corrupted - re-initialise since they probably wouldn't write to XML with an exception if they weren't objects...
                bRetVal = false;
            }

            return bRetVal;
        }

        static bool DataReadCallbackForCountersSinceLastHour(string str)
        {
            bool bRetVal = true;
            UsageCounters newCounters = null;

            try
            {
                if (s_XmlSerializer != null)
                {
                    using (StringReader strReader = new StringReader(str))
                    {
                        newCounters = s_XmlSerializer.Deserialize(strReader) as UsageCounters;
                        strReader.Close();
                    }
                }
            }
            catch (Exception e)
            {
                WindowsEvent.Log(e);

                bRetVal = false;
            }

            if (bRetVal == true && newCounters != null)
            {
                s_UsageCountersSinceLastHour = newCounters;
            }
            else
            {
                // Counters were corrupted - re-initialise since they probably wouldn't write to XML with an exception if they weren't objects...
                bRetVal = false;
            }

            return bRetVal;
        }


        /// <summary>
        /// If the counters or the serializer are null, the builder keeps the text read from disk,
        /// so the file is rewritten with its old content.
        /// </summary>
        static bool DataWriteCallbackForCountersSinceInstall(StringBuilder sb)
        {
            bool bRetVal = true;

            try
            {
                if (s_UsageCountersSinceInstall != null && s_XmlSerializer != null)
                {
                    // Use String Builder to remove unnecessary strings... Avoid string manipulation as this is not performant. Clear and refuel.
                    sb.Clear();

                    m_SW.Restart();
                    // With Utf8StringWriter the XML declaration says utf-8 instead of the utf-16 a
                    // plain StringWriter reports.
                    using (Utf8StringWriter StrWriter = new Utf8StringWriter(sb))
                    {
                        s_XmlSerializer.Serialize(StrWriter, s_UsageCountersSinceInstall, s_NoNameSpaces);
                        StrWriter.Close();
                    }
                    m_SW.Stop();
                }
            }
            catch (Exception e)
            {
                WindowsEvent.Log(e);

                bRetVal = false;
            }

            return bRetVal;
        }

        static bool DataWriteCallbackForCountersSinceLastStartup(StringBuilder sb)
        {
            bool bRetVal = true;

            try
            {
                if (s_UsageCountersSinceLastStartup != null && s_XmlSerializer != null)
                {
                    // Use String Builder to remove unnecessary strings... Avoid string manipulation as this is not performant. Clear and refuel.
                    sb.Clear();

                    using (Utf8StringWriter StrWriter = new Utf8StringWriter(sb))
                    {
                        s_XmlSerializer.Serialize(StrWriter, s_UsageCountersSinceLastStartup, s_NoNameSpaces);
                        StrWriter.Close();
                    }
                }
            }
            catch (Exception e)
            {
                WindowsEvent.Log(e);

                bRetVal = false;
            }

            return bRetVal;
        }

        static bool DataWriteCallbackForCountersSinceLastHour(StringBuilder sb)
        {
            bool bRetVal = true;

            try
            {
                if (s_UsageCountersSinceLastHour != null && s_XmlSerializer != null)
                {
                    // Use String Builder to remove unnecessary strings... Avoid string manipulation as this is not performant. Clear and refuel.
                    sb.Clear();

                    using (Utf8StringWriter StrWriter = new Utf8StringWriter(sb))
                    {
                        s_XmlSerializer.Serialize(StrWriter, s_UsageCountersSinceLastHour, s_NoNameSpaces);
                        StrWriter.Close();
                    }
                }
            }
            catch (Exception e)
            {
                WindowsEvent.Log(e);

                bRetVal = false;
            }

            return bRetVal;
        }


        #endregion

        #region Private
        
        private static string s_sCountersSinceInstallPath       = String.Empty;
        private static string s_sCountersSinceLastStartupPath   = String.Empty;
        private static string s_sCountersSinceLastHourPath      = String.Empty;

        /// <summary>
        /// Passed to each counter set and to CheckPeriodMinutes. Changing it alters the period
        /// stored with the counters.
        /// </summary>
        public static int TimerIntervalMinutes                  = 1;
        /// <summary>
        /// At 60 minutes the timer interval is 60 * 60000 = 3,600,000 ms.
        /// </summary>
        public static int HourIntervalMinutes                   = 60;

        private static XmlSerializerNamespaces s_NoNameSpaces   = new XmlSerializerNamespaces();
        private static XmlSerializer s_XmlSerializer            = null;
        private static string ProductVersion                    = String.Empty;
        private static string ProductName                       = String.Empty;
        private static UsageCounters s_UsageCountersSinceInstall        = null;
        private static UsageCounters s_UsageCountersSinceLastStartup    = null;
        private static UsageCounters s_UsageCountersSinceLastHour       = null;
        private static NonReEntrantTimer s_HourTimer            = new NonReEntrantTimer();
        private static LevelledReaderWriterLockSlim s_CounterLock = new LevelledReaderWriterLockSlim(0.001, "s_CounterLock");

        // Constant used in converting to milliseconds.
        private const int MillisecondsPerMinute = 60*1000;
        /// <summary>
        /// Times only the since-install serialization. It is shared across threads without a lock.
        /// </summary>
        private static Stopwatch m_SW = new Stopwatch();
        #endregion
    }
}
