// Replacement for the LibUsbDotNet library (namespace LibUsbDotNet): only the members SmartStepLib
// calls, written from its callers. There is no USB stack behind it: the only device on the bus is
// the SimulatedBoard (SimulatedBoard.cs).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
    /// <summary>
    /// Implemented by devices opened through a full-device driver (configuration and interfaces can
    /// be set); the simulated board's handle does not need it.
    /// </summary>
    public interface IUsbDevice
    {
        bool SetConfiguration(byte config);
        bool ClaimInterface(int interfaceID);
        bool SetAltInterface(int alternateID);
        bool ReleaseInterface(int interfaceID);
    }

    /// <summary>
    /// An open handle on the simulated board.
    /// </summary>
    public class UsbDevice
    {
        private static readonly List<UsbDevice> openDevices = new List<UsbDevice>();

        private readonly SimulatedBoard board;
        private bool isOpen = true;

        /// <summary>
        /// Frames the board sends to the host, in order; the endpoint reader takes them.
        /// </summary>
        internal readonly BlockingCollection<byte[]> Incoming = new BlockingCollection<byte[]>();

        internal UsbDevice(SimulatedBoard board)
        {
            this.board = board;
        }

        /// <summary>
        /// Opens the plugged-in board if it matches the finder; null otherwise.
        /// </summary>
        public static UsbDevice OpenUsbDevice(UsbDeviceFinder finder)
        {
            SimulatedBoard board = SimulatedBoard.Plugged;
            if (board == null || board.VendorId != finder.Vid || board.ProductId != finder.Pid)
                return null;

            UsbDevice device = new UsbDevice(board);
            lock (openDevices)
                openDevices.Add(device);
            board.Host = device;
            return device;
        }

        /// <summary>
        /// Ends the use of USB in this process: closes every handle still open.
        /// </summary>
        public static void Exit()
        {
            UsbDevice[] devices;
            lock (openDevices)
                devices = openDevices.ToArray();
            foreach (UsbDevice device in devices)
                device.Close();
        }

        public bool IsOpen
        {
            get { return isOpen; }
        }

        public bool Close()
        {
            if (!isOpen)
                return false;
            isOpen = false;
            lock (openDevices)
                openDevices.Remove(this);
            if (board.Host == this)
                board.Host = null;
            return true;
        }

        public UsbEndpointReader OpenEndpointReader(ReadEndpointID readEndpointID)
        {
            return new UsbEndpointReader(this);
        }

        public UsbEndpointWriter OpenEndpointWriter(WriteEndpointID writeEndpointID, EndpointType endpointType)
        {
            return new UsbEndpointWriter(this);
        }

        /// <summary>
        /// Hands an OUT transfer to the board; false when the handle is closed or the board is gone.
        /// </summary>
        internal bool Transfer(byte[] buffer)
        {
            if (!isOpen || SimulatedBoard.Plugged != board)
                return false;
            board.Receive(this, buffer);
            return true;
        }
    }

    /// <summary>
    /// IN endpoint: while DataReceivedEnabled is set, a thread of its own raises DataReceived once
    /// per frame the board sent.
    /// </summary>
    public class UsbEndpointReader : IDisposable
    {
        private readonly UsbDevice device;
        private Thread thread;
        private volatile bool enabled;

        public event EventHandler<EndpointDataEventArgs> DataReceived;

        internal UsbEndpointReader(UsbDevice device)
        {
            this.device = device;
        }

        public bool DataReceivedEnabled
        {
            get { return enabled; }
            set
            {
                if (value == enabled)
                    return;
                enabled = value;
                if (value)
                {
                    thread = new Thread(ReadLoop);
                    thread.IsBackground = true;
                    thread.Name = "UsbEndpointReader";
                    thread.Start();
                }
                else if (thread != Thread.CurrentThread)
                    thread.Join();
            }
        }

        private void ReadLoop()
        {
            while (enabled)
            {
                byte[] frame;
                if (device.Incoming.TryTake(out frame, 10))
                {
                    EventHandler<EndpointDataEventArgs> handler = DataReceived;
                    if (handler != null)
                        handler(this, new EndpointDataEventArgs(frame, frame.Length));
                }
            }
        }

        /// <summary>
        /// Drops the frames not yet read.
        /// </summary>
        public void Reset()
        {
            byte[] frame;
            while (device.Incoming.TryTake(out frame))
            {
            }
        }

        public void Dispose()
        {
            DataReceivedEnabled = false;
        }
    }

    /// <summary>
    /// OUT endpoint: each write reaches the board at once.
    /// </summary>
    public class UsbEndpointWriter : IDisposable
    {
        private readonly UsbDevice device;
        private bool disposed;

        internal UsbEndpointWriter(UsbDevice device)
        {
            this.device = device;
        }

        public ErrorCode Write(byte[] buffer, int timeout, out int transferLength)
        {
            transferLength = 0;
            if (disposed || !device.Transfer(buffer))
                return ErrorCode.DeviceNotFound;
            transferLength = buffer.Length;
            return ErrorCode.None;
        }

        /// <summary>
        /// Nothing is ever pending on the OUT endpoint: a write completes when it returns.
        /// </summary>
        public void Reset()
        {
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
