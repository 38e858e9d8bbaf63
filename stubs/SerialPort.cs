// Stand-in for the machine's serial devices (System.IO.Ports.SerialPort), for the tests off Windows,
// where no serial device is present. A test sets the ports present, as plugging and unplugging does.
namespace System.IO.Ports
{
    public class SerialPort
    {
        private static string[] _portNames = new string[0];

        internal static event EventHandler PortsChanged;

        public static string[] GetPortNames()
        {
            return (string[])_portNames.Clone();
        }

        public static void SetPortNames(params string[] portNames)
        {
            _portNames = (string[])portNames.Clone();
            PortsChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
