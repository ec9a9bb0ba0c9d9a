// Replacement for the LibUsbDotNet library (namespace LibUsbDotNet.Main): only the members SmartStepLib
// calls, written from its callers.
using System;

namespace LibUsbDotNet.Main
{
    /// <summary>
    /// Picks a device by vendor and product id.
    /// </summary>
    public class UsbDeviceFinder
    {
        public UsbDeviceFinder(int vid, int pid)
        {
            Vid = vid;
            Pid = pid;
        }

        public int Vid { get; private set; }
        public int Pid { get; private set; }
    }

    /// <summary>
    /// Data of one transfer from an IN endpoint; Count bytes of Buffer are valid.
    /// </summary>
    public class EndpointDataEventArgs : EventArgs
    {
        internal EndpointDataEventArgs(byte[] buffer, int count)
        {
            Buffer = buffer;
            Count = count;
        }

        public byte[] Buffer { get; private set; }
        public int Count { get; private set; }
    }

    public enum WriteEndpointID : byte
    {
        Ep02 = 0x02
    }

    public enum ReadEndpointID : byte
    {
        Ep01 = 0x81
    }

    public enum EndpointType : byte
    {
        Bulk = 2
    }

    public enum ErrorCode
    {
        None = 0,
        DeviceNotFound = -5
    }
}
