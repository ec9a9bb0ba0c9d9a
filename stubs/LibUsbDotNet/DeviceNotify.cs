// Replacement for the LibUsbDotNet library (namespace LibUsbDotNet.DeviceNotify): only the members
// SmartStepLib calls, written from its callers. Notifications come only from plugging or unplugging
// the SimulatedBoard.
using System;
using System.Collections.Generic;

namespace LibUsbDotNet.DeviceNotify
{
    public enum EventType
    {
        DeviceArrival,
        DeviceRemoveComplete
    }

    public class DeviceNotifyEventArgs : EventArgs
    {
        internal DeviceNotifyEventArgs(EventType eventType)
        {
            EventType = eventType;
        }

        public EventType EventType { get; private set; }
    }

    public interface IDeviceNotifier
    {
        bool Enabled { get; set; }
        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
    }

    public static class DeviceNotifier
    {
        private static readonly List<Notifier> notifiers = new List<Notifier>();

        public static IDeviceNotifier OpenDeviceNotifier()
        {
            Notifier notifier = new Notifier();
            lock (notifiers)
                notifiers.Add(notifier);
            return notifier;
        }

        /// <summary>
        /// Tells every enabled notifier, on the caller's thread, that a device came or went.
        /// </summary>
        internal static void Raise(EventType eventType)
        {
            Notifier[] all;
            lock (notifiers)
                all = notifiers.ToArray();
            foreach (Notifier notifier in all)
            {
                if (notifier.Enabled)
                    notifier.Raise(eventType);
            }
        }

        private class Notifier : IDeviceNotifier
        {
            public bool Enabled { get; set; } = true;
            public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;

            public void Raise(EventType eventType)
            {
                EventHandler<DeviceNotifyEventArgs> handler = OnDeviceNotify;
                if (handler != null)
                    handler(this, new DeviceNotifyEventArgs(eventType));
            }
        }
    }
}
