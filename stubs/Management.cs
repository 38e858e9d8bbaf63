// Stand-in for WMI (System.Management), for the tests off Windows, where there is no WMI. A started
// watcher raises EventArrived whenever the serial device stand-in's ports change, as
// Win32_DeviceChangeEvent does on Windows.
using System.IO.Ports;

namespace System.Management
{
    public class WqlEventQuery
    {
        public WqlEventQuery(string queryOrEventClassName)
        {
        }
    }

    public class EventArrivedEventArgs : EventArgs
    {
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher
    {
        public ManagementEventWatcher(WqlEventQuery query)
        {
        }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            SerialPort.PortsChanged += OnDeviceChanged;
        }

        public void Stop()
        {
            SerialPort.PortsChanged -= OnDeviceChanged;
        }

        public void Dispose()
        {
            Stop();
        }

        private void OnDeviceChanged(object sender, EventArgs e)
        {
            EventArrived?.Invoke(this, new EventArrivedEventArgs());
        }
    }
}
