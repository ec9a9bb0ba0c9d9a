/*
 * Runs a request/reply parameter protocol over a UsbCommunication link. Each request builds a
 * payload. SendFrame prefixes the channel and command bytes, and makeRS485CompatibleFrame adds the
 * start byte, length, addresses and a CRC-16 before the bytes go to USB. Replies are not read
 * here: DecodeTelegram must be fed incoming frames, and it stores results in the shared fields
 * paraInfo and ErrorCodeResponse. Each request method resets those fields to sentinels, then polls
 * them with 1 ms sleeps until they change or a timeout passes. DecodeTelegram therefore has to run
 * on another thread while a request waits, and overlapping requests would overwrite each other's
 * state.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Threading;

using System.IO;

using System.Linq;

namespace SmartStepLib
{
    public class Protocol_2
    {
        public enum enCommands
        {
            OPEN_FILE_FOR_WRITE = 1,       // start a new session to transfer a file to the device
            OPEN_FILE_FOR_READ = 2,        // start a new session to load a file from the device
            CLOSE_FILE = 3,                // normaly to terminate a write/read session
            WRITE_BLOCK = 4,               // transfer one block data
            FILE_STATUS = 5,               // status information used to request the next data block 
            REQUEST_PARAMETER = 6,
            TRANSFER_PARAMETER = 7,
            ERROR = 8,
            STORE_PARA_IN_FLASH = 9
        }

        bool _isConnected = false;
        public bool IsConnected
        {
            get
            {
                return this._isConnected;
            }
        }

        /// <summary>
        /// Last parameter decoded from a TRANSFER_PARAMETER reply. RequestParameter sets it to null
        /// before sending and waits for it to become non-null.
        /// </summary>
        ParameterInfo paraInfo = null;
        /// <summary>
        /// Within this class, only DecodeErrorResponse sets this from a reply. The request methods
        /// reset it to P2_EC_PARAMETER_INVALID before sending and treat any other value as the
        /// answer.
        /// </summary>
        public enP2ErrorCodes ErrorCodeResponse = enP2ErrorCodes.P2_EC_NO_ERROR;

        BoardIdentification _boardId;

        public BoardIdentification BoardID
        {
            get { return _boardId; }
            set { _boardId = value; }
        }
        
        UsbCommunication usbComm = null;

        public Protocol_2(UsbCommunication comm)
        {
            this.usbComm = comm;
        }

        /// <summary>
        /// Reads bytes from startIndex up to a zero byte or the end of the array, mapping each byte
        /// to the char with the same code. It returns an empty string when the first byte is zero
        /// or startIndex is already past the end. Example: bytes 'a', 'b', 0 give "ab".
        /// </summary>
        private string StringFromCString(byte[] data, int startIndex)
        {
            string s = "";
            while (startIndex < data.Length && data[startIndex] != 0)
                s += Convert.ToChar(data[startIndex++]).ToString();
            
            return s;
        }

        #region "decode telegram"

        /// <summary>
        /// The payload starts at index 6, after the frame header and command byte. It holds a
        /// zero-terminated name, a two-byte big-endian array index, a type byte, and then the
        /// value, big-endian for multi-byte types. Example: name "ab" gives offSet 2 + 1 + 6 = 9,
        /// so the index is in bytes 9 and 10, the type in byte 11, and the value starts at 12.
        /// </summary>
        public void DecodeParameterResponse(byte[] data, int len)
        {
            ParameterInfo paraInfo = new ParameterInfo();
            
            paraInfo.name = StringFromCString(data, 6);
            int offSet = paraInfo.name.Length + 1 + 6;

            // get array size
            paraInfo.arraySize = (data[offSet] << 8) + data[offSet + 1];

            // get para type
            paraInfo.type = (enParameterType)data[offSet + 2];                    
            offSet = offSet + 3;

            // Types outside the listed cases leave value null. Each value is boxed as the C# type
            // matching its wire type, which SendParameter relies on when it casts DPT_S8 and
            // DPT_STRING values back.
            switch (paraInfo.type)
            {
                case enParameterType.DPT_U8:
                    {
                        paraInfo.value = data[offSet];
                    }
                    break;

                case enParameterType.DPT_U16:
                    {
                        ushort temp16 = (ushort)((data[offSet] << 8) + data[offSet + 1]);
                        paraInfo.value = temp16;
                    }
                    break;

                case enParameterType.DPT_U32:
                    {
                        uint temp32 = ((uint)(data[offSet] << 24)) + ((uint)(data[offSet + 1] << 16)) + ((uint)(data[offSet + 2] << 8)) + ((uint)data[offSet + 3]);
                        paraInfo.value = temp32;
                    }
                    break;

                case enParameterType.DPT_S8:
                    {
                        paraInfo.value = (sbyte)data[offSet];
                    }
                    break;

                case enParameterType.DPT_S16:
                    {
                        // Casting the 16-bit sum to short restores the sign: bytes 0xFF 0xFE sum
                        // to 65534, which becomes -2.
                        short temp16 = (short)((data[offSet] << 8) + data[offSet + 1]);
                        paraInfo.value = temp16;
                    }
                    break;

                case enParameterType.DPT_S32:
                    {
                        // No extra cast is needed here: a first byte of 0x80 or more lands in the
                        // int sign bit, so bytes 0xFF 0xFF 0xFF 0xFE give -2.
                        int tempS32 = (data[offSet] << 24) + (data[offSet + 1] << 16) + (data[offSet+2] << 8) + (data[offSet+3]);
                        paraInfo.value = tempS32;
                    }
                    break;

                case enParameterType.DPT_STRING:
                    {
                        paraInfo.value = StringFromCString(data, offSet);
                    }
                    break;
            }

            // Assigned only after every field is filled. RequestParameter's wait loop ends as soon
            // as this field is non-null.
            this.paraInfo = paraInfo;            
        }

        

        private void DecodeErrorResponse(byte errorCode)
        {
            this.ErrorCodeResponse = (enP2ErrorCodes) errorCode;
        }

        /// <summary>
        /// Expects the frame layout that makeRS485CompatibleFrame builds: command at index 5,
        /// payload from index 6. FILE_STATUS and unknown commands change nothing, and only
        /// TRANSFER_PARAMETER and ERROR update the shared reply fields. Indexes 5 and 6 are read
        /// without length checks, so callers must pass complete frames.
        /// </summary>
        public void DecodeTelegram(byte [] data)
        {
            int len = data.Length - 6;

            enCommands cmd = (enCommands)data[5];
            switch (cmd)
            {
                case enCommands.FILE_STATUS:
                {                                          
                }
                break;

                case enCommands.TRANSFER_PARAMETER:
                {
                    DecodeParameterResponse(data, len);
                }
                break;

                case enCommands.ERROR :
                {
                    DecodeErrorResponse(data[6]);
                }
                break;

            }
        }

        #endregion 

        #region "communication"

        /// <summary>
        /// Builds 0x07, command byte, payload, then wraps it in the bus frame. Payloads over 249
        /// bytes are refused so the length byte, ms.Length + 4, stays within 255: 249 + 2 + 4 = 255.
        /// </summary>
        public bool SendFrame(int address, enCommands cmd, MemoryStream payload)
        {                       
            if (payload.Length > 249)
                return false;

            MemoryStream memAppl = new MemoryStream();
            memAppl.WriteByte(SmartStep.CHANNEL_PROTOKOLL_2);
            memAppl.WriteByte((byte)cmd);
            payload.WriteTo(memAppl);
            byte[] buf = memAppl.GetBuffer();
            byte crc = 0;
            for (int i = 1; i < memAppl.Length; i++)
            {
                crc = (byte)(crc ^ buf[i]);
            }
                                    
            memAppl = makeRS485CompatibleFrame(address, memAppl);

            byte[] bytes = memAppl.ToArray();
            // A short write counts as failure: false is returned when UsbCommunication.Write
            // reports fewer bytes than the frame holds.
            if (usbComm.Write(bytes) != bytes.Length)
                return false;

            return true;
        }

        /// <summary>
        /// Swaps the two bytes of x, so 0x1234 becomes 0x3412.
        /// </summary>
        private ushort _Swap(ushort x)
        {
            ushort res = (ushort)(x << 8);
            res = (ushort)(res | (x >> 8));
            return res;
        }

        /// <summary>
        /// Byte-wise CRC-16-CCITT update (polynomial 0x1021) starting from 0, run over every
        /// written byte, including the start and length bytes. GetBuffer can return more bytes than
        /// were written, so the loop is bounded by ms.Length rather than buf.Length.
        /// </summary>
        private ushort calcCrc(MemoryStream ms)
        {
            ushort crc = 0;
            byte[] buf = ms.GetBuffer();
            for (int i = 0; i < ms.Length; i++)
            {
                crc = (ushort)(_Swap(crc) ^ (buf[i]));
                crc = (ushort)(crc ^ ((byte)crc >> 4));
                // _Swap((byte)crc) << 4 moves the low byte to bits 12 to 15. After truncation to
                // 16 bits, this equals the usual crc << 12 step, combined here with the low byte
                // << 5 step.
                crc = (ushort)(crc ^ (_Swap((byte)crc) << 4) ^ ((byte)crc << 5));
            }

            return crc;
        }

        /// <summary>
        /// Builds the frame as 0x02, length, target address, USB_SELF_ADDRESS, the inner bytes, and
        /// then the CRC high byte first. The length counts everything after the length byte: the
        /// inner bytes, two address bytes and two CRC bytes. Example: an empty payload gives 2
        /// inner bytes, length 6 and an 8-byte frame.
        /// </summary>
        private MemoryStream makeRS485CompatibleFrame(int address, MemoryStream ms)
        {
            MemoryStream ms2 = new MemoryStream();
            ms2.WriteByte(0x2);
            ms2.WriteByte((byte)(ms.Length + 4));
            // Only the low 8 bits of address are sent.
            ms2.WriteByte((byte)address);
            ms2.WriteByte(SmartStep.USB_SELF_ADDRESS);
            ms.WriteTo(ms2);
            ushort crc = calcCrc(ms2);
            ms2.WriteByte((byte)(crc >> 8));
            ms2.WriteByte((byte)(crc));
            return ms2;
        }

        #endregion

        #region "parameter request/transfer, store "

        /// <summary>
        /// The name is sent without any '[...]' suffix, so "speed[3]" becomes "speed", while
        /// arrayIndex goes separately as two big-endian bytes. parameterInfo is null unless a
        /// TRANSFER_PARAMETER reply arrives within 100 ms.
        /// </summary>
        public enP2ErrorCodes RequestParameter(int address, string parameterName, ushort arrayIndex, out ParameterInfo parameterInfo)
        {
            MemoryStream stream = new MemoryStream();
                        
            // Both fields are reset before sending, so a reply left from an earlier request cannot
            // end the wait at once.
            paraInfo = null;
            ErrorCodeResponse = enP2ErrorCodes.P2_EC_PARAMETER_INVALID;
            if (parameterName.Contains('['))
            {
                int idx = parameterName.IndexOf('[');
                parameterName = parameterName.Remove(idx, parameterName.Length - idx);

            }
            byte[] name = System.Text.Encoding.ASCII.GetBytes(parameterName);
            stream.Write(name, 0, name.Length);
            stream.WriteByte(0x00);
            stream.WriteByte((byte)(arrayIndex >> 8));
            stream.WriteByte((byte)(arrayIndex));
            SendFrame(address, enCommands.REQUEST_PARAMETER, stream);
            DateTime timeStamp = DateTime.Now;
            while (paraInfo == null && ErrorCodeResponse == enP2ErrorCodes.P2_EC_PARAMETER_INVALID && (DateTime.Now - timeStamp).TotalMilliseconds < 100)
                Thread.Sleep(1);

            parameterInfo = paraInfo;
            // If the sentinel is still set, no ERROR reply came. With less than 100 ms elapsed,
            // the loop can only have ended because paraInfo was set, so success is reported;
            // otherwise the result is a timeout.
            if (ErrorCodeResponse == enP2ErrorCodes.P2_EC_PARAMETER_INVALID)
            {
                if ((DateTime.Now - timeStamp).TotalMilliseconds < 100)
                    ErrorCodeResponse = enP2ErrorCodes.P2_EC_NO_ERROR;
                else
                    ErrorCodeResponse = enP2ErrorCodes.P2_EC_TIMEOUT;
            }

            return ErrorCodeResponse;
        }

        /// <summary>
        /// Sends an empty STORE_PARA_IN_FLASH payload and waits up to 5000 ms for an ERROR reply to
        /// change ErrorCodeResponse. Unlike the other requests, a timeout is not mapped to
        /// P2_EC_TIMEOUT: the sentinel P2_EC_PARAMETER_INVALID is returned as is.
        /// </summary>
        public enP2ErrorCodes StoreParameterToFlash(int address)
        {
            MemoryStream stream = new MemoryStream();

            ErrorCodeResponse = enP2ErrorCodes.P2_EC_PARAMETER_INVALID;            
            SendFrame(address, enCommands.STORE_PARA_IN_FLASH, stream);
            DateTime timeStamp = DateTime.Now;
            while (ErrorCodeResponse == enP2ErrorCodes.P2_EC_PARAMETER_INVALID && (DateTime.Now - timeStamp).TotalMilliseconds < 5000)
                Thread.Sleep(1);
            return ErrorCodeResponse;
        }

        /// <summary>
        /// The payload is the name without any '[...]' suffix, a zero byte, arraySize as a
        /// big-endian index, the type byte, and then the value, big-endian. The suffix is stripped
        /// from pinfo.name itself, so the caller's object changes. Only a reply that sets
        /// ErrorCodeResponse ends the 2000 ms wait; otherwise P2_EC_TIMEOUT is returned.
        /// </summary>
        public enP2ErrorCodes SendParameter(int address, ParameterInfo pinfo)
        {
            ErrorCodeResponse = enP2ErrorCodes.P2_EC_PARAMETER_INVALID;

            MemoryStream stream = new MemoryStream();
            if (pinfo.name.Contains('['))
            {
                int idx = pinfo.name.IndexOf('[');
                pinfo.name = pinfo.name.Remove(idx, pinfo.name.Length - idx);

            }
            byte[] name = System.Text.Encoding.ASCII.GetBytes(pinfo.name);
            stream.Write(name, 0, name.Length);
            stream.WriteByte(0x00);
            stream.WriteByte((byte)(pinfo.arraySize >> 8));
            stream.WriteByte((byte)(pinfo.arraySize));

            stream.WriteByte((byte)(pinfo.type));

            switch (pinfo.type)
            {

                case enParameterType.DPT_U8:
                    {
                        // Convert.ToByte accepts any numeric box in the range 0 to 255 and throws
                        // OverflowException outside it.
                        stream.WriteByte(Convert.ToByte(pinfo.value));
                    }
                    break;

                case enParameterType.DPT_S8:
                    {
                        // This is an unboxing cast, so value must be a boxed sbyte, as
                        // DecodeParameterResponse stores it. For example, -1 is sent as 0xFF.
                        sbyte d = (sbyte)pinfo.value;
                        stream.WriteByte((byte)d);
                    }
                    break;

                case enParameterType.DPT_U16:
                case enParameterType.DPT_S16:
                    {
                        // Converted, not unboxed: DecodeParameterResponse boxes DPT_S16 values as
                        // short and DPT_U16 values as ushort.
                        stream.WriteByte((byte)(((ushort)Convert.ToInt32(pinfo.value)) >> 8));
                        stream.WriteByte((byte)(((ushort)Convert.ToInt32(pinfo.value))));
                    }
                    break;

                case enParameterType.DPT_U32:
                case enParameterType.DPT_S32:
                    {
                        // Going through Int64 accepts both int and uint boxes: -2 becomes
                        // 0xFFFFFFFE and 3000000000 stays as is. The result is sent high byte
                        // first.
                        uint valueTemp = (uint)Convert.ToInt64(pinfo.value);
                        stream.WriteByte((byte)(valueTemp >> 24));
                        stream.WriteByte((byte)(valueTemp >> 16));
                        stream.WriteByte((byte)(valueTemp >> 8));
                        stream.WriteByte((byte)(valueTemp));
                    }
                    break;

                case enParameterType.DPT_STRING:
                    {
                        // value must be a string. It is sent as ASCII followed by a zero
                        // terminator.
                        byte[] stringbytes = System.Text.Encoding.ASCII.GetBytes((string)pinfo.value);
                        stream.Write(stringbytes, 0, stringbytes.Length);
                        stream.WriteByte(0x00);
                    }
                    break;
            }

            SendFrame(address, enCommands.TRANSFER_PARAMETER, stream);

            DateTime timeStamp = DateTime.Now;
            while (ErrorCodeResponse == enP2ErrorCodes.P2_EC_PARAMETER_INVALID && (DateTime.Now - timeStamp).TotalMilliseconds < 2000)
                Thread.Sleep(1);
            if (ErrorCodeResponse == enP2ErrorCodes.P2_EC_PARAMETER_INVALID)
                ErrorCodeResponse = enP2ErrorCodes.P2_EC_TIMEOUT;

            return ErrorCodeResponse;
        }

        #endregion

        #region "Usb interface status, Open, Close, Bootloader start "
        /// <summary>
        /// Reports the USB device's open state, or false while UsbCommunication has no device.
        /// </summary>
        public bool IsOpen()
        {
            if (usbComm.MyUsbDevice != null)
                return usbComm.MyUsbDevice.IsOpen;
            else
                return false;
        }

        /// <summary>
        /// Writes a fixed four-byte sequence straight to USB, without the channel, command, address
        /// or CRC framing that SendFrame adds, and ignores the write result.
        /// </summary>
        public void StartBootloader()
        {
            byte[] buf = { 0x6, 0x2, 0x6, 0x2 };
            usbComm.Write(buf);
        }
        #endregion

    }

    /// <summary>
    /// Pairs a command byte with a data array, keeping the array reference rather than a copy.
    /// </summary>
    public class DataItem
    {
        public byte command;
        byte[] data_bytes = null;
        public DataItem(byte cmd, byte[] data)
        {
            this.data_bytes = data;
            this.command = cmd;            
        }
    }
}
