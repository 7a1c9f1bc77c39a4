// Stand-in for the NSH network serial hub's controller, a device that cannot be had here. It is
// not part of the product. It listens on 127.0.0.1 and answers the controller's text commands:
//   version            -> "Firmware : <v>"
//   time               -> "The current time is HH:mm:ss"
//   port               -> one "serial port <n> raw <baud>,8,n,1 tcp server data <d> control <c>" line per port
//   Port <n> Power <v> -> sets and reports that port's power
//   port <n> baud <b>  -> sets and reports that port's baud rate
// Each answer is followed by the "NSH>" prompt, so the next answer starts behind it.
// Usage: NshHub.exe [controlPort=23] [firstDataPort=4001] [ports=4]
// Port n's data socket is firstDataPort + 2(n-1), its control socket the one after.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

class Program
{
    class HubPort
    {
        public int nData;
        public string sBaud = "9600";
        public string sPower = "0";
    }

    static readonly SortedDictionary<string, HubPort> s_Ports = new SortedDictionary<string, HubPort>();

    static void Main(string[] args)
    {
        int nControl = args.Length > 0 ? int.Parse(args[0]) : 23;
        int nFirstData = args.Length > 1 ? int.Parse(args[1]) : 4001;
        int nPorts = args.Length > 2 ? int.Parse(args[2]) : 4;
        for (int i = 1; i <= nPorts; i++)
        {
            s_Ports[i.ToString()] = new HubPort { nData = nFirstData + 2 * (i - 1) };
        }

        TcpListener listener = new TcpListener(IPAddress.Loopback, nControl);
        listener.Start();
        Console.WriteLine("NSH stand-in on 127.0.0.1:{0}, {1} ports from data socket {2}", nControl, nPorts, nFirstData);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                StreamReader rd = new StreamReader(client.GetStream());
                StreamWriter wr = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                wr.Write("NSH>");
                string sLine;
                while ((sLine = rd.ReadLine()) != null)
                {
                    sLine = sLine.Trim();
                    if (sLine.Length > 0)
                    {
                        Console.WriteLine("< " + sLine);
                        lock (s_Ports)
                        {
                            foreach (string sReply in Answer(sLine))
                            {
                                wr.WriteLine(sReply);
                            }
                        }
                        wr.Write("NSH>");
                    }
                }
            }
            catch (IOException)
            {
            }
        }
    }

    static IEnumerable<string> Answer(string sCmd)
    {
        Match m;
        HubPort port;
        if (sCmd.Equals("version", StringComparison.OrdinalIgnoreCase))
        {
            yield return "Firmware : 1.0.0";
        }
        else if (sCmd.Equals("time", StringComparison.OrdinalIgnoreCase))
        {
            yield return "The current time is " + DateTime.Now.ToString("HH:mm:ss");
        }
        else if (sCmd.Equals("port", StringComparison.OrdinalIgnoreCase))
        {
            foreach (KeyValuePair<string, HubPort> kv in s_Ports)
            {
                yield return string.Format("serial port {0} raw {1},8,n,1 tcp server data {2} control {3}",
                    kv.Key, kv.Value.sBaud, kv.Value.nData, kv.Value.nData + 1);
            }
        }
        else if ((m = Regex.Match(sCmd, @"^port (\w+) (power|baud) (\d+)$", RegexOptions.IgnoreCase)).Success
            && s_Ports.TryGetValue(m.Groups[1].Value, out port))
        {
            if (m.Groups[2].Value.Equals("power", StringComparison.OrdinalIgnoreCase))
                port.sPower = m.Groups[3].Value;
            else
                port.sBaud = m.Groups[3].Value;
            yield return string.Format("port {0} power {1} baud {2}", m.Groups[1].Value, port.sPower, port.sBaud);
        }
        else
        {
            yield return "Unknown command: " + sCmd;
        }
    }
}
