/*
 * Exercises the command link over loopback TCP. A NetClient config builds an IConnection that
 * reports Connecting, Connected, Disconnected or ERROR and passes raw bytes both ways. Its port
 * settings survive a save and reload through HubConfigMain, and the ASCII formatter built from it
 * splits the incoming stream into telegrams. Status and data callbacks arrive on the connection's
 * own threads, so the tests poll with WaitFor and lock the lists they fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Ixmebex.Helpers;
using Ixmebex.HubComms;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;
using Xunit;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The command link (010/011): a job's NetClient config makes the connection every device command goes through.
    /// </summary>
    public class HubCommsTests
    {
        /// <summary>
        /// Polls every 20 ms until the condition holds or the timeout passes, then evaluates it
        /// once more so a condition met right at the deadline still counts; with the default 5000
        /// ms a condition that never holds costs about five seconds.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition, int nTimeoutMS = 5000)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(nTimeoutMS);
            while (!condition() && DateTime.Now < dtEnd)
            {
                Thread.Sleep(20);
            }
            return condition();
        }

        private static NetClient MakeClient(int nPort)
        {
            NetClient nc = new NetClient();
            nc.SetIpAddress(IPAddress.Loopback);
            // The TCP port goes in as the socket id.
            nc.SetSocketId((uint)nPort);
            return nc;
        }

        [Fact]
        public void NetClient_ConnectsAndPassesBytesBothWaysUnchanged()
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint, so tests do
            // not clash.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            IConnection conn = MakeClient(nPort).CreateConnection();
            List<ConnectionStatus> lsStatus = new List<ConnectionStatus>();
            List<byte> lsReceived = new List<byte>();
            conn.AddConnectionStatus(s => { lock (lsStatus) lsStatus.Add(s); });
            conn.AddListener((ref byte[] ba) => { lock (lsReceived) lsReceived.AddRange(ba); return true; });
            try
            {
                conn.Open();
                // Blocks until the client's Open reaches the listener.
                TcpClient server = listener.AcceptTcpClient();
                Assert.True(WaitFor(() => conn.getStatus() == ConnectionStatus.Connected));

                // All 256 byte values, including 0x00, 0x0D and 0xFF, show that nothing is escaped
                // or dropped on the way out.
                byte[] baOut = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
                conn.Write(ref baOut);
                byte[] baServer = new byte[256];
                int nRead = 0;
                server.GetStream().ReadTimeout = 5000;
                // A stream Read can return fewer bytes than asked, so it loops until all 256
                // arrive; the 5000 ms read timeout makes a short send throw instead of hanging.
                while (nRead < 256)
                {
                    nRead += server.GetStream().Read(baServer, nRead, 256 - nRead);
                }
                Assert.Equal(baOut, baServer);

                // The raw listener gets these bytes exactly as sent, CR LF and all, with no
                // telegram framing.
                byte[] baIn = { 0x3E, 0x46, 0x53, 0x00, 0xFF, 0x0D, 0x0A };
                server.GetStream().Write(baIn, 0, baIn.Length);
                Assert.True(WaitFor(() => { lock (lsReceived) return lsReceived.Count == baIn.Length; }));
                Assert.Equal(baIn, lsReceived.ToArray());

                conn.Close();
                server.Close();
                Assert.True(WaitFor(() => conn.getStatus() == ConnectionStatus.Disconnected));
                lock (lsStatus)
                {
                    // Connecting must be reported before Connected.
                    Assert.True(lsStatus.IndexOf(ConnectionStatus.Connecting) < lsStatus.IndexOf(ConnectionStatus.Connected));
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void NetClient_ARefusedConnectEndsInError()
        {
            // Starting and stopping a listener yields a port nothing listens on, so the connect is
            // refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            IConnection conn = MakeClient(nPort).CreateConnection();
            conn.Open();
            Assert.True(WaitFor(() => conn.getStatus() == ConnectionStatus.ERROR));
            conn.Close();
        }

        [Fact]
        public void PortConfigs_KeepEveryAttributeThroughTheJobFile()
        {
            NetClient nc = MakeClient(4321);
            nc.Name = "Unit";
            nc.SetRetry(true);
            SerialPortConfig spc = new SerialPortConfig();
            spc.PortId = "COM7";
            spc.BaudRate = "38400";
            spc.Parity = "Even";

            // Both config kinds take the same save, load and save-again path.
            foreach (PortConfig pc in new PortConfig[] { nc, spc })
            {
                XmlDocument doc = new XmlDocument();
                pc.SetConfig(XmlSupport.XmlSaveRoot(doc, "CommandConnection"));
                string sSaved = doc.OuterXml;
                Assert.Contains(pc == nc ? "SocketId=\"4321\"" : "PortId=\"COM7\"", sSaved);

                // LoadPortConfig picks the config class from the saved element, as the type
                // comparison checks.
                PortConfig pcLoaded = HubConfigMain.LoadPortConfig(XmlSupport.XmlLoad(doc.DocumentElement));
                Assert.Equal(pc.GetType(), pcLoaded.GetType());
                XmlDocument doc2 = new XmlDocument();
                pcLoaded.SetConfig(XmlSupport.XmlSaveRoot(doc2, "CommandConnection"));
                // Identical XML after a second save shows every saved attribute was read back.
                Assert.Equal(sSaved, doc2.OuterXml);
            }
        }

        [Fact]
        public void AsciiFormatter_CutsTelegramsAtTerminatorsAndKeepsTheBytes()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            NetClient nc = MakeClient(((IPEndPoint)listener.LocalEndpoint).Port);
            // The stream and formatter come from the same NetClient config, with the formatter
            // reading from that connection.
            Connection conn = HubConfigMain.CreateStream(nc);
            StreamFormatter sf = HubConfigMain.CreateFormatter(nc, conn);
            List<string> lsTelegrams = new List<string>();
            sf.TelegramEvent += tg => { lock (lsTelegrams) lsTelegrams.Add(System.Text.Encoding.ASCII.GetString(tg.Packet)); };
            try
            {
                conn.Open();
                TcpClient server = listener.AcceptTcpClient();
                // Two telegrams arrive in one write; the formatter cuts after each CR and keeps
                // the CR in the packet.
                byte[] baIn = System.Text.Encoding.ASCII.GetBytes(">FS:1714,U1A2B3C\r>CS:1714,TAT300\r");
                server.GetStream().Write(baIn, 0, baIn.Length);
                Assert.True(WaitFor(() => { lock (lsTelegrams) return lsTelegrams.Count == 2; }));
                Assert.Equal(new[] { ">FS:1714,U1A2B3C\r", ">CS:1714,TAT300\r" }, lsTelegrams);
                conn.Close();
                server.Close();
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
