using System;
using System.Linq;
using System.Security.Principal;
using System.Security.Authentication;
using LibUsbDotNet.Main;
using LibUsbDotNet.DeviceNotify;
using LibUsbDotNet;
using System.IO;

namespace SmartStepLib
{
    /// <summary>
    /// Immutable pair; the values are fixed in the constructor and have no setters.
    /// </summary>
    public class BoardIdentification
    {
        private enBoardIdent id;
        private int subver;
        public BoardIdentification(enBoardIdent ident, int subversion)
        {
            id = ident;
            subver = subversion;
        }
        public enBoardIdent BoardIdent
        {
            get { return id; }
        }
        public int SubVersion
        {
            get { return subver; }
        }

    }



    public class UsbCommunication
    {
        //delegates and events to react on events (e.g. user finishes editing table ) 
        #region Events And Delegates

		//buffer is the received data - only valid for the duration of the event handler function
        public delegate void delegateOnDataReceived(EndpointDataEventArgs e);
        /// <summary>
        /// Raised on the reader's callback thread, not the caller's thread, so handlers must
        /// marshal to the UI themselves.
        /// </summary>
        public event delegateOnDataReceived OnDataReceived;

        public delegate void delegateOnConnectionChanged(bool isConnected);
        /// <summary>
        /// Raised with false both when no device is found on Start and after removal, so false does
        /// not always mean a lost link.
        /// </summary>
        public event delegateOnConnectionChanged OnConnectionChanged;

        #endregion


        public UsbDeviceFinder MyUsbFinder;
        public UsbDevice MyUsbDevice;

        /// <summary>
        /// Opened when the object is built, so hotplug events can arrive before Start sets
        /// MyUsbFinder.
        /// </summary>
        public IDeviceNotifier UsbDeviceNotifier = DeviceNotifier.OpenDeviceNotifier();
        private UsbEndpointReader reader;
        private UsbEndpointWriter writer;

        private UInt16 _vendor_id;
        private UInt16 _product_id;
        private WriteEndpointID _writeEpID;
        private ReadEndpointID _readEpID;
        /// <summary>
        /// In milliseconds, passed straight to each bulk write.
        /// </summary>
        private int _writeTimeout = 1000;

		public UInt16 Vendor_ID
        {
            set { _vendor_id = value; }
            get { return _vendor_id; }
        }
        public UInt16 Product_ID
        {
            get { return _product_id; }
            set { _product_id = value;  }
        }

        //			Write Endpoints
        //Code			Direction	Type		Usage	Endpoint	Comments
        //0x00 – 0x07	OUT + IN	Bulk		n/a		1..7		Endpoints are numbered 1..7
        //More Comments
        //One endpoint for use by Applications in both directions
        //WriteEndpointID.Ep00 -  WriteEndpointID.Ep07
        public WriteEndpointID WriteEP_ID
        {
            get { return _writeEpID; }
            set { _writeEpID = value;}
        }

        //Read Endpoints
        //Code			Direction	Type		Usage	Endpoint	Comments
        //ReadEndpointID.Ep08	IN	Bulk or Iso	Yes		8			Bulk OR isochronous transfers
        //ReadEndpointID.Ep09	IN	Bulk or Iso	Yes		9			Bulk OR isochronous transfers
        //ReadEndpointID.Ep010	IN	LibUsb only	LibUsb only	10	    Used by WinUsb, LibUsb only
        //ReadEndpointID.Ep011	IN	LibUsb only	LibUsb only	11	    Used by WinUsb, LibUsb only
        //ReadEndpointID.Ep012	IN	LibUsb only	LibUsb only	12	    Used by WinUsb, LibUsb only
        //ReadEndpointID.Ep013	IN	LibUsb only	LibUsb only	13	    Used by WinUsb, LibUsb only
        //ReadEndpointID.Ep014	IN	LibUsb only	LibUsb only	14	    Used by WinUsb, LibUsb only
        //ReadEndpointID.Ep015	IN	LibUsb only	LibUsb only	15	    Used by WinUsb, LibUsb only
        public ReadEndpointID ReadEP_ID
        {
            get { return _readEpID; }
            set { _readEpID = value; }
        }

        public int WriteTimeout
        {
            get { return _writeTimeout; }
            set { _writeTimeout = value; }
        }

        /// <summary>
        /// Subscribing here means every instance reacts to every USB plug or unplug until Stop is
        /// called.
        /// </summary>
        public UsbCommunication()
        {
            UsbDeviceNotifier.OnDeviceNotify += OnDeviceNotifyEvent;
        }

        /// <summary>
        /// Tears down the old reader, writer and device, then opens the first device matching
        /// MyUsbFinder.
        /// </summary>
        public void SetDevice()
        {
            try
            {
                if (reader != null)
                {
                    // Turn off the event thread before unhooking and disposing, so no callback
                    // runs on a disposed reader.
                    reader.DataReceivedEnabled = false;
                    reader.DataReceived -= reader_DataReceived;
                    reader.Dispose();
                }
                if (writer != null)
                    writer.Dispose();
                if (MyUsbDevice != null)
                    MyUsbDevice.Close();

                MyUsbDevice = UsbDevice.OpenUsbDevice(MyUsbFinder);
                if (MyUsbDevice == null)
                {
                    if (OnConnectionChanged != null)
                        OnConnectionChanged(false);
                }
                else
                {
                    // Only full-device drivers such as libusb expose IUsbDevice; WinUSB-style
                    // handles skip configuration and claiming.
                    IUsbDevice wholeUsbDevice = MyUsbDevice as IUsbDevice;
                    if (wholeUsbDevice != null)
                    {
                        // Configuration must be set before the interface can be claimed and its
                        // alternate setting chosen.
                        wholeUsbDevice.SetConfiguration(1);
                        // Claim interface #0.
                        wholeUsbDevice.ClaimInterface(0);
                        wholeUsbDevice.SetAltInterface(1);
                    }

                    reader = MyUsbDevice.OpenEndpointReader(ReadEP_ID);
                    // Hook the handler before enabling events, otherwise the first packets could
                    // arrive with no subscriber.
                    reader.DataReceived += reader_DataReceived;

                    reader.DataReceivedEnabled = true;

                    writer = MyUsbDevice.OpenEndpointWriter(WriteEP_ID, EndpointType.Bulk);
                    if (OnConnectionChanged != null)
                        OnConnectionChanged(true);
                }
            }
            //not necessary, since no communication occurs, just connection changed
            catch (Exception)
            {
                // A failed open leaves no half-set-up device behind and is reported as no
                // connection.
                if (MyUsbDevice != null)
                    MyUsbDevice.Close();
                MyUsbDevice = null;
                if (OnConnectionChanged != null)
                    OnConnectionChanged(false);
            }
        }

        void reader_DataReceived(object sender, EndpointDataEventArgs e)
        {
            if (OnDataReceived != null)
            {
                // The buffer inside e is only valid while this handler runs; subscribers must copy
                // what they keep.
                OnDataReceived(e);
            }
        }

        /// <summary>
        /// Returns 0 without sending when no writer is open, so 0 also means not connected.
        /// </summary>
        public int Write(byte[] buffer)
        {
            int bytesWritten = 0;

            if (writer != null)
                writer.Write(buffer, _writeTimeout, out bytesWritten);
            return bytesWritten;
        }

        /// <summary>
        /// ToArray copies the whole stream regardless of its Position, so all written bytes are
        /// sent.
        /// </summary>
        public int Write(MemoryStream ms)
        {
            byte[] buffer = ms.ToArray();
            return this.Write(buffer);
        }

        /// <summary>
        /// Throws if called before a device was opened, since reader and writer are then null.
        /// </summary>
        public void Reset()
        {
            reader.Reset();
            writer.Reset();
        }
        private void OnDeviceNotifyEvent(object sender, DeviceNotifyEventArgs e)
        {
            // A Device was plugged in or removed.
            // Its up to you to verify that it is the Device you want.
            if (e.EventType == EventType.DeviceRemoveComplete)
            {
                // After removal the finder normally matches nothing, so SetDevice releases the
                // endpoints and the device and reports false; if the board is still there, it
                // keeps the handle it opened anew.
                SetDevice();
                return;
            }
            if (e.EventType == EventType.DeviceArrival)
            {
                // Any arrival re-runs SetDevice, even for unrelated devices; the finder decides
                // whether the board is opened.
                SetDevice();
            }
        }

        public void Start()
        {
            // Vendor_ID and Product_ID must be set before Start; later changes take effect only on
            // the next Start.
            MyUsbFinder = new UsbDeviceFinder(Vendor_ID, Product_ID);//gets the board via vendor id and product id
            SetDevice();
        }

        /// <summary>
        /// Order matters: stop hotplug events first so no SetDevice runs while the device is being
        /// closed.
        /// </summary>
        public void Stop()
        {
            UsbDeviceNotifier.Enabled = false;
            UsbDeviceNotifier.OnDeviceNotify -= OnDeviceNotifyEvent;
		
			//read thread (callback function for) may be in blocking status - so disable events
			if (reader != null)
			{
				// Disable and unhook events before closing, because the read thread may be blocked
				// in a callback.
				reader.DataReceivedEnabled = false;
				reader.DataReceived -= reader_DataReceived;
			}
			//if there is a connection close it
			if (MyUsbDevice != null)
			{
				if (MyUsbDevice.IsOpen)
				{
					IUsbDevice wholeUsbDevice = MyUsbDevice as IUsbDevice;
					if (wholeUsbDevice != null)
					{
						// Release the claimed interface 0 before closing the device.
						wholeUsbDevice.ReleaseInterface(0);
					}
					MyUsbDevice.Close();
				}
			}
			MyUsbDevice = null;
			
            // Shuts down the USB library for the whole process, so no other UsbCommunication can
            // be used afterwards.
            UsbDevice.Exit();//no further use of usb devices in this application (STEPControl) 
        }
    }
    public class USBDeviceInfo
    {
        public bool isHighSpeed;
        public string DeviceName;
        public int BoardAddress;
    }

    #region .Net style enums (contain capital letters)
    /// <summary>
    /// board ident enum
    /// </summary>
    public enum enBoardIdent
    {
        SMARTSTEP_1K = 0x0001,
        BACKPACK_1K = 0x0002,
        BACKPACKFLEXIO = 0x0003
    }

    /// <summary>
    /// any errors could occur within a stepboard
    /// </summary>
    public enum enErrorCode
    {
        EC_OK = 0x00,                    // result ok
        EC_UNKNOWN_COMMAND = 0x01,          // command unknown
        EC_INVALID_PARAMETER = 0x02,          // parameter out of range
        EC_INVALID_CHANNEL = 0x03,          // invalid channel configuration
        EC_TIMEOUT = 0x04,          // timeout error
        EC_WRITE_ERROR = 0x05,         // firmware write error (e.g. lock bits set)
        EC_EXCEPTION = 0x06,                 // exception occured
        EC_INVALID_FILE_FORMAT = 0x07,      // invalid HEX-File
        EC_CHECKSUM_ERROR = 0x08,            // checksum error during firmware write
        EC_HEXFILE_TOO_LONG = 0x09,          // HEX-File doesn't fit in board memory
        EC_FILE_NOT_FOUND = 0x0A,          // file not found
        EC_NO_CONNECTION = 0x0B,          // no connection to the board
        /// <summary>
        /// Values match the board's codes, so they must not be renumbered.
        /// </summary>
        EC_INVALID_BOARD_ADDRESS = 0x0C	   //no SmartStepBoard with given Address
    }


    /// <summary>
    /// private enum for debugging purposes
    /// </summary>
    public enum enDebugOutType
    {
        Register,
        DO_TEXT_MSG         // text followed by a 32-bit value
    }


    // sent with response of DSK_CMD_SET/GET_P1/2 command
    /// <summary>
    /// any errors which could occur while using DSK_CMD_SET/GET_P1/2
    /// </summary>
    public enum enP2ErrorCodes
    {
        P2_EC_NO_ERROR = 0x00,                    // result ok
        P2_EC_PARMETER_NOT_FOUND = 0x01,          // parameter doesn't exist
        P2_EC_PARAMETER_TYPE_MISMATCH = 0x02,          // parameter type doesn't match
        P2_EC_PARAMETER_INDEX_OUT_OF_RANGE = 0x03,          // array index out of range
        P2_EC_TIMEOUT = 0x04,          // timeout error
        P2_EC_PARAMETER_VALUE_OUT_OF_RANGE = 0x05,         // value out of range
        P2_EC_NO_CONNECTION = 0x06,              // no connection / board not initialized
        P2_EC_OPERATION_CANCALLED = 0x07,          // read access of parameter failed
        /// <summary>
        /// 0xFF lies outside the run 0x00 to 0x07 and is kept apart from the other codes.
        /// </summary>
        P2_EC_PARAMETER_INVALID = 0xFF,                    // parameter invalid
    }

    /// <summary>
    ///name for the first four indices of parameter2 list
    /// </summary>
    public enum enParameterGroup
    {
        /// <summary>
        /// Used as the first four indices of the parameter list, so values must stay 0 to 3.
        /// </summary>
        DRIVER = 0,
        INOUT = 1,
        MISC = 2,
        RAMP = 3
    }

    /// <summary>
    /// datatype of given parameters 
    /// </summary>
    public enum enParameterType
    {
        /// <summary>
        /// unsigned byte ( 8bit)
        /// </summary>
        DPT_U8,
        /// <summary>
        /// unsigned 16bit 
        /// </summary>
        DPT_U16,
        /// <summary>
        /// unsigned 32bit 
        /// </summary>
        DPT_U32,
        /// <summary>
        /// signed byte ( 8bit)
        /// </summary>
        DPT_S8,
        /// <summary>
        /// signed 16bit 
        /// </summary>
        DPT_S16,
        /// <summary>
        /// signed 32bit
        /// </summary>
        DPT_S32,
        /// <summary>
        /// string parameter
        /// </summary>
        DPT_STRING
    }
    #endregion
}
