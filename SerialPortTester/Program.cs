using System.IO.Ports;

namespace SerialPortTester
{
    class Program
    {
        /// <summary>
        /// Runs the fixer on COM1 before a port with that name is created, the same order
        /// Serialport.Open uses.
        /// </summary>
        static void Main(string[] args)
        {
            //Hand off to Kernel32 to acquire the exclusive serial port handle
            SerialPortFixer.Execute("COM1");

            using (SerialPort port = new SerialPort("COM1"))
            {
                port.Open();
                port.Write("test");

            } 
        }
    }
}
