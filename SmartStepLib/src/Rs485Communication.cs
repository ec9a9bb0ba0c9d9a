/*
 * Wraps a SerialPort set to no parity and no handshake. The port name and baud rate are held in
 * properties and applied to the port only when Open runs. Exceptions from opening are passed as
 * messages to the OnError delegate instead of being thrown. SendData writes raw bytes exactly as
 * given, with no framing added.
 */
using System;

using System.IO.Ports;

namespace SmartStepLib
{
    class Rs485Communication
    {
        private int _baudRate;

        private string _comportName;

        public delegate void delegateOnError(string message);
        public delegateOnError OnError;

        SerialPort serialPort = null;

        public Rs485Communication()
        {
            serialPort = new SerialPort();
            serialPort.Parity = Parity.None;
            serialPort.Handshake = Handshake.None;            
            serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(serialPort_DataReceived);           
        }

        /// <summary>
        /// Stored only; a new value takes effect on the next Open call.
        /// </summary>
        public int BaudRate
        {
            get { return _baudRate; }
            set { _baudRate = value; }
        }

        public string ComPortName
        {
            get { return _comportName; }
            set { _comportName = value; }
        }

        /// <summary>
        /// Closes and reopens an already open port with ComPortName and BaudRate; failures are
        /// reported through OnError.
        /// </summary>
        public void Open()
        {
            try
            {
                // Closing first lets Open apply a new name or baud rate to a port that is already
                // open.
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }

                serialPort.PortName = _comportName;
                serialPort.BaudRate = _baudRate;
                serialPort.Open();
            }
            catch (Exception e)
            {
                putErrorMessage(e.Message);
            }
        }

        private void putErrorMessage(string message)
        {
            // With no OnError handler attached, error messages are dropped.
            if (OnError != null)
                OnError(message);
        }
                
        public bool SendData(byte[] data)
        {
            // SendData does not open the port: it returns false while the port is closed, and
            // exceptions from Write are not caught here.
            if (serialPort.IsOpen)
            {
               serialPort.Write(data, 0, data.Length);                
            }
            else
                return false;

            return true;
        }

        

        void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            
        }

    }
}
