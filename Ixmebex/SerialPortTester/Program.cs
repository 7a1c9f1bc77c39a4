/*
 * Runs SerialPortFixer.Execute on COM1, then opens that port, writes the text "test", and closes
 * it when the using block ends.
 */
using System.IO.Ports;

namespace Ixmebex.SerialPortTester
{
    class Program
    {
        static void Main(string[] args)
        {
            SerialPortFixer.Execute("COM1");
            
            //Only do this on the specific port
            using (SerialPort port = new SerialPort("COM1"))
            {
                port.Open();
                port.Write("test");
            }
        }
    }

    



}
