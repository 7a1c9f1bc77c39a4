using System;
using System.Net;
using Ixmebex.CommsLib6G;
using Ixmebex.HubConfig;
using Ixmebex.HubHelper;
using UnitStandIn;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The stand-in unit on a free loopback port, and the program's command link to it: a job's NetClient
    /// config for 127.0.0.1 and that port, opened by Comms6G as fmMain.InitComms opens it.
    /// </summary>
    public sealed class UnitRig : IDisposable
    {
        public readonly StandInUnit Unit;
        public readonly NetClient Config;
        public readonly Comms6G Comms;

        public UnitRig()
        {
            Unit = new StandInUnit(0);
            Unit.Start();
            Config = new NetClient();
            Config.SetIpAddress(IPAddress.Loopback);
            Config.SetSocketId((uint)Unit.nPort);
            Comms = new Comms6G(true, "Command", Config);
            Comms.Connect();
            if (!HubCommsTests.WaitFor(() => Comms.getConnection().getStatus() == ConnectionStatus.Connected))
            {
                throw new InvalidOperationException("the link to the stand-in unit did not open");
            }
        }

        public void Dispose()
        {
            Comms.Disconnect();
            Unit.Stop();
        }
    }
}
