/*
 * Keeps a shared, sorted list of the machine's serial port names, without COM1 and COM2, in step
 * with hardware changes. The constructor subscribes to WMI device-change events, which arrive on a
 * background thread. Each event queues a resync onto the scheduler captured at construction. The
 * resync diffs the live ports against ComPorts, removes and adds names, then moves items into
 * sorted order. ComPorts is edited in place rather than replaced, so bound views see item-level
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace ArduinoCliGUI.Devices
{
    public sealed class SerialPortWatcher : IDisposable, INotifyPropertyChanged
    {
        private static volatile SerialPortWatcher instance;
        private ManagementEventWatcher _watcher;
        private static object syncRoot = new object();
        private TaskScheduler _taskScheduler;
        private ObservableCollection<string> _comPorts;

        public static SerialPortWatcher Instance
        {
            get
            {
                // The lock is taken only while no instance exists. The second check inside it
                // stops two threads that both passed the first check from each building a watcher,
                // and volatile makes a finished instance visible to the unlocked check.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new SerialPortWatcher();
                    }
                }

                return instance;
            }
        }

        public ObservableCollection<string> ComPorts
        {
            get => _comPorts;

            private set
            {
                if (Equals(ComPorts, value))
                {
                    return;
                }

                _comPorts = value;
                OnPropertyChanged();
            }
        }

        public SerialPortWatcher()
        {
            // This throws unless the constructor runs on a thread with a synchronization context,
            // such as the UI thread. Resyncs later run there, so ComPorts is only changed on that
            // thread.
            _taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            ComPorts = new ObservableCollection<string>(GetListedPorts());

            // Any device change raises this event, not only serial ones, so each resync compares
            // the whole lists.
            var query = new WqlEventQuery("SELECT * FROM Win32_DeviceChangeEvent");
            _watcher = new ManagementEventWatcher(query);
            _watcher.EventArrived += (sender, eventArgs) => CheckForNewPorts(eventArgs);
            _watcher.Start();
        }

        private void CheckForNewPorts(EventArrivedEventArgs args)
        {
            Task.Factory.StartNew(CheckForNewPortsAsync, CancellationToken.None, TaskCreationOptions.None,
                _taskScheduler);
        }

        /// <summary>
        /// The system's serial ports, sorted, leaving out COM1 and COM2.
        /// </summary>
        private static List<string> GetListedPorts()
        {
            // Plain string order, so COM10 sorts before COM3.
            return SerialPort.GetPortNames().OrderBy(s => s)
                .Where(s => !s.Equals("COM1") && !s.Equals("COM2")).ToList();
        }

        /// <summary>
        /// Add new COM ports added to system. Remove COM ports from list, if they are no longer in the system.
        /// </summary>
        private void CheckForNewPortsAsync()
        {
            // Any failure leaves ComPorts as far as the resync got, and the next device event runs
            // the full diff again.
            try
            {
                var currentPortsInSystem = GetListedPorts();
                var removeList = new List<string>();
                var addList = new List<string>();

                foreach (var port in currentPortsInSystem)
                {
                    if (!ComPorts.Contains(port))
                        addList.Add(port);
                }

                foreach (var port in ComPorts)
                {
                    if (!currentPortsInSystem.Contains(port))
                        removeList.Add(port);
                }

                // Both lists are gathered first because ComPorts cannot be changed while it is
                // being enumerated. Removals then run before additions.
                foreach (var port in removeList)
                {
                    ComPorts.Remove(port);
                }

                foreach (var port in addList)
                {
                    ComPorts.Add(port);
                }

                var sortedPorts = ComPorts.OrderBy(s => s).ToList();
                // Each pass puts the i-th sorted name at index i. For example, [COM4, COM3] sorts
                // to [COM3, COM4]: COM3 is found at 1 and moved to 0, after which COM4 already
                // sits at 1.
                for (var i = 0; i < sortedPorts.Count; i++)
                {
                    var oldIndex = ComPorts.IndexOf(sortedPorts[i]);
                    if (oldIndex != i)
                        ComPorts.Move(oldIndex, i);
                }
            }
            catch (Exception)
            {
                // nop
            }
        }

        public void Dispose()
        {
            _watcher.Stop();
            _watcher.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
