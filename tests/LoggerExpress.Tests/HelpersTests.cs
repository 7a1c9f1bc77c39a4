/*
 * Checks the two persistence helpers the job store uses. XmlSupport writes typed values under
 * child elements and reads them back with caller defaults. SafeFile writes a file with a CRC,
 * recovers from a write left half done, and refuses a changed file unless told not to check.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Ixmebex.Helpers;
using Xunit;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The XML and safe-file rules that the job store rests on (009 Helpers).
    /// </summary>
    public class HelpersTests
    {
        [Fact]
        public void XmlSupport_SavedValuesLoadBackAndMissingOnesGiveTheDefault()
        {
            XmlDocument doc = new XmlDocument();
            IXmlSave xsRoot = XmlSupport.XmlSaveRoot(doc, "Job");
            IXmlSave xsNode = xsRoot.GetChild("Node");
            xsNode.Save("Name", "B1");
            xsNode.Save("Address", (UInt16)1234);
            xsNode.Save("Depth", -12.5);
            xsNode.Save("Logging", true);
            xsNode.Save("Level", (byte)7);
            // An empty string comes back on load as the caller's default, the same as a value
            // never saved.
            xsNode.SaveIfNotNull("Empty", "");
            // Calling GetChild again adds a second Node rather than returning the first, which is
            // why two nodes load back and the second has only a Name.
            xsRoot.GetChild("Node").Save("Name", "B2");

            XmlDocument docLoaded = new XmlDocument();
            docLoaded.LoadXml(xsRoot.ToString());
            IXmlLoad xlRoot = XmlSupport.XmlLoad(docLoaded.DocumentElement);
            IXmlLoad[] nodes = xlRoot.GetArray("Node");

            Assert.Equal(2, nodes.Length);
            Assert.Equal("B1", nodes[0].Load("Name", ""));
            Assert.Equal((UInt16)1234, nodes[0].Load("Address", (UInt16)0));
            Assert.Equal(-12.5, nodes[0].Load("Depth", 0.0));
            Assert.True(nodes[0].Load("Logging", false));
            Assert.Equal((byte)7, nodes[0].Load("Level", (byte)0));
            Assert.Equal("none", nodes[0].Load("Empty", "none"));
            Assert.Equal(99, nodes[1].Load("Address", 99));
            Assert.Equal("B2", nodes[1].Load("Name", ""));
            IXmlLoad xlMissing;
            Assert.False(xlRoot.TryGetChild("Header", out xlMissing));
        }

        [Fact]
        public void SafeFile_WritesWithCrcAndRefusesATamperedFile()
        {
            // A Guid in N form makes the temp name unique, so separate runs do not share a file.
            string sPath = Path.Combine(Path.GetTempPath(), "safefile_" + Guid.NewGuid().ToString("N") + ".xml");
            SafeFile sf = new SafeFile(sPath, SafeFile.DataType.XML);
            // The non-ASCII Ø checks that the text survives the write and read encoding unchanged.
            Assert.True(sf.Write(sb => { sb.Clear(); sb.Append("<Job Name=\"Ø\"/>"); return true; }, true));

            string sRead = null;
            Assert.True(sf.Read(s => { sRead = s; return true; }));
            Assert.Equal("<Job Name=\"Ø\"/>", sRead);
            Assert.Contains("CRC=<", File.ReadAllText(sPath));

            // A write cut off after the old file was set aside: the .OLD copy is put back.
            File.Move(sPath, sPath + ".OLD");
            // A truncated .NEW beside the .OLD must not be taken as the job.
            File.WriteAllText(sPath + ".NEW", "<Job");
            Assert.True(sf.DoRecovery(true));
            Assert.True(sf.Read(s => { sRead = s; return true; }));
            Assert.Equal("<Job Name=\"Ø\"/>", sRead);

            // Changing the text without changing its CRC makes the checked read fail; passing
            // false reads it anyway.
            File.WriteAllText(sPath, File.ReadAllText(sPath).Replace("Name=\"Ø\"", "Name=\"B\""));
            Assert.False(sf.Read(s => true));
            Assert.True(sf.Read(s => { sRead = s; return true; }, false));
            Assert.Equal("<Job Name=\"B\"/>", sRead);
        }
    }
}
