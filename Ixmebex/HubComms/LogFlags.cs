/*
 * Two bit-flag enums: LogFlags selects what a port logs and how, and FormatFlags selects telegram
 * handling such as skipping duplicates, stripping empty telegrams or relay time.
 */
using System;

namespace Ixmebex.HubComms
{
   [Flags]
   public enum LogFlags
   {
      LogNone           = 0x00,
      LogIncoming       = 0x01,
      LogOutgoing       = 0x02,
      AddTimestamp      = 0x04,
      Ascii             = 0x08,
      AsA5              = 0x10,
      LogSingleFile     = 0x20,
      ViewWrapLines     = 0x40,
      NumericLogPrefix  = 0x80,
      BinaryAfterPipe   = 0x100,
      KeepOpen          = 0x200,
      LogRawData        = 0x400,
      LogCooked         = 0x800,
      LogPeriodic       = 0x1000,
      LogToEvents       = 0x2000,
      LogAppent         = 0x4000,
      LogAsXml          = 0x8000,
      LogReplay         = 0x10000,
      LogReplayContinuous = 0x20000,
      File              = 0x40000,
      LOG_MONITOR       = 0x80000,
      eLfStatus         = 0x100000,
      UpperCase         = 0x200000,

      /// <summary>
      /// Aliases reuse existing bits: LOG_TIME, LOG_DATE, DateStamp and eLfTimeStamp all equal
      /// AddTimestamp (0x04), so setting any one sets them all.
      /// </summary>
      None = LogNone, eLfRx = LogIncoming, eLfTx = LogOutgoing, LOG_WRAP = ViewWrapLines,
      eLfTimeStamp = AddTimestamp, LOG_TIME = AddTimestamp, LOG_DATE = AddTimestamp, DateStamp = AddTimestamp,
   }

   [Flags]
   public enum FormatFlags
   {
      FormatNone           = 0x00,
      FormatSkipDuplicates = 0x01,
      FormatStripEmpty     = 0x02,
      RelayTime            = 0x04,

      None = FormatNone, StripEmptyTelegrams = FormatStripEmpty,
   }
}
