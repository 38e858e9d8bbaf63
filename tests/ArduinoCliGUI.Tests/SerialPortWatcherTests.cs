using System.IO.Ports;
using System.Threading;
using ArduinoCliGUI.Devices;
using Xunit;

namespace ArduinoCliGUI.Tests
{
    public class SerialPortWatcherTests
    {
        /// <summary>
        /// Runs posted work at once, so the watcher's list updates are done when the device change returns.
        /// </summary>
        private sealed class ImmediateSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
                callback(state);
            }
        }

        [Fact]
        public void ListsPortsSortedAndFollowsDeviceChanges()
        {
            SynchronizationContext.SetSynchronizationContext(new ImmediateSynchronizationContext());
            SerialPort.SetPortNames("COM5", "COM3", "COM1");

            var watcher = SerialPortWatcher.Instance;
            // The expected list drops COM1 and sorts the rest, so COM5, COM3 becomes COM3, COM5.
            Assert.Equal(new[] { "COM3", "COM5" }, watcher.ComPorts);

            // Replacing the ports raises a device change; COM3 goes, COM4 and COM7 appear, and
            // COM2 is left out as COM1 was.
            SerialPort.SetPortNames("COM7", "COM5", "COM4", "COM2");
            Assert.Equal(new[] { "COM4", "COM5", "COM7" }, watcher.ComPorts);
        }
    }
}
