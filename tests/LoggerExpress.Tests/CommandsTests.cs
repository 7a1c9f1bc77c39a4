using Ixmebex.Commands6G;
using Xunit;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The command layer (003/004/005) over the link to the stand-in unit.
    /// </summary>
    public class CommandsTests
    {
        [Fact]
        public void FS_QueryIdentifiesTheUnit()
        {
            using (UnitRig rig = new UnitRig())
            {
                CommandFS fs = CommandFS.getCommand("");
                Assert.True(rig.Comms.sendCmd(fs, 3));
                Assert.True(HubCommsTests.WaitFor(() => fs.m_sUID == "1A2B3C"));
                Assert.Equal("1714", fs.m_sAddress);
            }
        }
    }
}
