/*
 * Drives stepper-motor boards over a USB link by framing each command, sending it and waiting for
 * the board's answer. Each public command builds a short payload of channel byte, length byte,
 * command byte and parameters. makeRS485CompatibleFrame wraps it with start byte 0x02, a length,
 * the target address, sender address 63 and a 16-bit CRC, and the frame goes out through
 * UsbCommunication. The caller then polls one shared response slot until an answer arrives or a
 * timeout passes. Incoming data arrives in usbComm_OnDataReceived, which checks start byte, length
 * and CRC and hands the frame to Protocol_2 or DecodeTelegram; those fill the slot, update the
 * per-channel flags or raise events. All requests share masterResponse and sentCommand, so they
 * are meant to run one at a time.
 */
using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Threading;
using LibUsbDotNet;
using LibUsbDotNet.Main;


namespace SmartStepLib
{

    
    public class SmartStep
    {
        /// <summary>
        /// End markers of a ramp table. ReadRampValues passes them through without turning them
        /// into frequencies. WriteRampValues appends DRIVE_TOKEN to an acceleration ramp, or
        /// STOP_TOKEN to a deceleration ramp, when the caller's last value is neither.
        /// </summary>
        public const ushort DRIVE_TOKEN = 0xfe00;
        public const ushort STOP_TOKEN  = 0xff00;
        /// <summary>
        /// Board addresses run from 1 to 32. ChannelState is indexed with address-1, so every
        /// method that reads or writes it checks this range first.
        /// </summary>
        public const int MIN_BOARD_ADDRESS = 1;
        public const int MAX_BOARD_ADDRESS = 32;
        /// <summary>
        /// Motor channels run from 1 to 5 and are checked by every channel-taking motor command.
        /// Board-level commands instead send the fixed channel byte 6.
        /// </summary>
        public const int MAX_BOARD_STEP_CHANNELS = 5;
        public const int BROADCAST_ADDRESS = 0;
        /// <summary>
        /// Written as the sender address into every frame. GetDeviceInfo also uses it as the target
        /// to query the USB board itself. That works only through methods that don't enforce the
        /// 1..32 range, such as ReadBoardVersion and ReadSerialNumber.
        /// </summary>
        public const int USB_SELF_ADDRESS = 63;
        /// <summary>
        /// A received frame whose byte 4 holds this value goes to Protocol_2 rather than to
        /// DecodeTelegram.
        /// </summary>
        public const int CHANNEL_PROTOKOLL_2 = 7;

        /// <summary>
        /// Bit masks for a status byte, one bit each.
        /// </summary>
        public const byte STATUS1_BUSY = 0x01;
        public const byte STATUS1_REFERENCE_ON = 0x02;
        public const byte STATUS1_POSITION_INVALID = 0x04;
        public const byte STATUS1_OVERRIDE_EMERGENCYSTOP = 0x08;
        public const byte STATUS1_EMERGENCYSTOP = 0x10;
        /// <summary>
        /// Upper bound on the entries of a ramp list in WriteRampValues, counting the end marker. A
        /// list without a marker may hold at most 799 values, so the appended marker still fits.
        /// </summary>
        public const int MAX_RAMP_VALUES = 800;

        // USB-Verbindungsstaus
        public bool IsConnected
        {
            // Set by usbComm_OnConnectionStateChanged. While it is false, the command methods
            // return a no-connection code without writing anything.
            get
            {
                return _isUsbConnected;
            }
            set
            {
                _isUsbConnected = value;
            }
        }


        /// <summary>
        /// Filled only when GetDeviceInfo reads the board version successfully. It stays null
        /// before that and keeps its last value after a disconnect, because nothing clears it.
        /// </summary>
        public BoardIdentification BoardID
        {
            get
            {
                return _boardId;
            }
        }


        /// <summary>
        /// Handlers get the device description read right after a connect, or null after a
        /// disconnect.
        /// </summary>
        public delegate void connectionChangedDelegate(USBDeviceInfo usbDeviceInfo);

        [Description("Wird aufgerufen, wenn sich der USB-Verbindungsstatus ändert")]
        public event connectionChangedDelegate OnConnectionStateChanged;

        /// <summary>
        /// Carries only the 1-based channel and not the board address. The per-board ready flag is
        /// kept in ChannelState and read through IsReady. This event, like the reference and debug
        /// events, is raised on the thread that delivers USB data.
        /// </summary>
        public delegate void readyDelegate(int channel);

        [Description("Wird aufgerufen, wenn eine Ready-Meldung von einem Kanal kommt, d.h. eine vorgegebene Anzahl von Schritten ist abgearbeitet")]
        public event readyDelegate OnChannelReady;

        /// <summary>
        /// Raised when a spontaneous message with upper nibble 0xf0 arrives. The same message also
        /// sets ReferenceFailed for that board and channel.
        /// </summary>
        public delegate void referenceFailedDelegate(int channel);

        [Description("Wird aufgerufen, wenn eine Referenzfahrt fehlgeschlagen ist")]
        public event referenceFailedDelegate OnReferenceFailed;

        /// <summary>
        /// Raised only for debug telegrams. Text and Value are filled only when the debug type is
        /// DO_TEXT_MSG.
        /// </summary>
        public delegate void debugMessageDelegate(DebugOutMessage message);

        [Description("Wird aufgerufen, wenn eine Debug-Ausgabe empfangen worden ist")]
        public event debugMessageDelegate OnDebugMessage;

        /// <summary>
        /// Created once in the constructor. It is shared with protocol_2 and handed out by
        /// GetUsbCommObject, so all traffic of both protocols passes through this one object.
        /// </summary>
        private UsbCommunication usbComm = null;
        private bool _isUsbConnected = false;

        /// <summary>
        /// A 32 by 5 grid indexed [board-1, channel-1]. DecodeMessage writes it from the receive
        /// thread, the drive commands clear Ready, and IsReady and ReferenceDriveFailed read it.
        /// </summary>
        private ChannelState[,] ChannelState = new ChannelState[MAX_BOARD_ADDRESS, MAX_BOARD_STEP_CHANNELS];
        /// <summary>
        /// The single slot for the latest answer. A request clears rxFlag and sends. The receive
        /// thread fills the fields and sets rxFlag last, and the requester polls rxFlag and then
        /// reads the fields.
        /// </summary>
        MasterResponse masterResponse = new MasterResponse();
        byte sentCommand = 0;   // command byte of the last frame sent; answers echo it
        /// <summary>
        /// Handles frames whose byte 4 is CHANNEL_PROTOKOLL_2, and serves the parameter requests
        /// that RequestParameter, SendParameter and StoreParameterToFlash pass on.
        /// </summary>
        Protocol_2 protocol_2 = null;
        BoardIdentification _boardId = null;


        // Konstruktor
        public SmartStep()
        {
            // Subscribes the receive and connection handlers and builds protocol_2 before any
            // state is filled.
            createUsbComm();

            // Every cell gets an object, so DecodeMessage, IsReady and the drive commands never
            // find a null entry for addresses 1..32 and channels 1..5.
            for (int i = 0; i < MAX_BOARD_ADDRESS; i++)
            {
                for (int j = 0; j < MAX_BOARD_STEP_CHANNELS; j++)
                {
                    this.ChannelState[i, j] = new ChannelState();
                }
            }
        }

        /// <summary>
        /// Wires both handlers, configures device and endpoints, then builds Protocol_2 on the same
        /// communication object, so both frame formats go through one connection.
        /// </summary>
        private void createUsbComm()
        {
            usbComm = new UsbCommunication();
            usbComm.OnConnectionChanged += 
                new UsbCommunication.delegateOnConnectionChanged(this.usbComm_OnConnectionStateChanged);
            usbComm.OnDataReceived += 
                new UsbCommunication.delegateOnDataReceived(this.usbComm_OnDataReceived);


            // Vendor and product IDs are handed to the communication object to pick the device.
            // Commands are written to endpoint 2 and answers read from endpoint 1.
            usbComm.Vendor_ID =  0x04B4;                    	//USB Vendor ID
            usbComm.Product_ID  = 0x100A;					    //USB Product ID   
            usbComm.WriteEP_ID = WriteEndpointID.Ep02;
            usbComm.ReadEP_ID = ReadEndpointID.Ep01;
            usbComm.WriteTimeout = 1000;


            // Protocol_2 gets the same usbComm instance, so its writes and this class's writes
            // share one connection.
            protocol_2 = new Protocol_2(usbComm);
        }

        /// <summary>
        /// Returns the very instance used here. Whatever a caller does with it also affects the
        /// traffic of this class.
        /// </summary>
        public UsbCommunication GetUsbCommObject()
        {
            return usbComm;    
        }

        /// <summary>
        /// Runs when the communication object reports a connection change, and passes the result on
        /// to OnConnectionStateChanged.
        /// </summary>
        private void usbComm_OnConnectionStateChanged(bool state)
        {
            USBDeviceInfo usbDeviceInfo = null;
            // The flag is set before GetDeviceInfo runs. The requests inside it return a
            // no-connection code while IsConnected is still false, so the order matters.
            this.IsConnected = state;

            // On a disconnect the board is not queried, and handlers receive null.
            if (state == true)
            {
                usbDeviceInfo = GetDeviceInfo();
            }

            if(OnConnectionStateChanged != null)
                OnConnectionStateChanged(usbDeviceInfo);
        }

        /// <summary>
        /// Queries the USB board itself at address 63. Only when the "version" parameter can be
        /// read does it go on to read board version, serial number and board address. For example,
        /// a version text V with serial 1234 gives the name "V (SN:1234)".
        /// </summary>
        public USBDeviceInfo GetDeviceInfo()
        {
            USBDeviceInfo usbDeviceInfo = new USBDeviceInfo();

            ParameterInfo parameter;
            uint serialNumber;

            enP2ErrorCodes err = RequestParameter(USB_SELF_ADDRESS, "version", 0, out parameter);
            if (err == enP2ErrorCodes.P2_EC_NO_ERROR)
            {
                BoardIdentification boardInfo;
                // A failed board-version read leaves _boardId as it was, so BoardID may still show
                // the board of an earlier connection.
                if (ReadBoardVersion(USB_SELF_ADDRESS, out boardInfo) == enErrorCode.EC_OK)
                {
                    _boardId = boardInfo;
                }
                // Without a serial number, the name is the version text alone.
                if (ReadSerialNumber(USB_SELF_ADDRESS, out serialNumber) == enErrorCode.EC_OK)
                    usbDeviceInfo.DeviceName = String.Format("{0} (SN:{1})", (String)parameter.value, serialNumber);
                else
                    usbDeviceInfo.DeviceName = (String)parameter.value;

                // When "boardaddr" can't be read, BoardAddress keeps the default of a new
                // USBDeviceInfo.
                err = RequestParameter(USB_SELF_ADDRESS, "boardaddr", 0, out parameter);
                if (err == enP2ErrorCodes.P2_EC_NO_ERROR)
                {
                    usbDeviceInfo.BoardAddress = (byte)parameter.value;
                }

                
            }
            else
                usbDeviceInfo.DeviceName = "Unbekanntes Gerät";
             
            // Always false here, whatever the device reports.
            usbDeviceInfo.isHighSpeed = false;

            return usbDeviceInfo;
        }

        /*
         * sucht ein komplettes Telegramm ab pos im Daten-Array 
         * extrahiert es und gibt es zurück
         * gibt null zurück, falls kein Telegramm gefunden wurde
         */
        private byte[] GetTelegram(int pos, byte[] data)
        {
            byte[] telegram = null;

            // A byte with bit 7 set forms a one-byte telegram. Otherwise the next byte is a
            // length, and the telegram spans length+2 bytes. For example, length 6 at pos 10 takes
            // bytes 10 to 17.
            if ((data[pos] & 0x80) == 0x80)
            {
                telegram = new byte[1];
                telegram[0] = data[pos];
            }
            else
            {
                // If pos+1 lies past the end of data, the index exception is swallowed and null is
                // returned.
                try
                {
                    int len = data[pos + 1];
                    // A telegram that would run past the end of data is not cut out; the method
                    // returns null instead.
                    if (pos + len + 2 <= data.Length)
                    {
                        telegram = new byte[len + 2];
                        for (int i = 0; i < telegram.Length; i++)
                        {
                            telegram[i] = data[pos + i];
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return telegram;

        }
        // Spontan-Nachricht acht Byte
        private void DecodeMessage(byte[] telegram)
        {
            // Board index comes from the low six bits of the sender byte minus 1, and channel
            // index from the low three bits of byte 7 minus 1. For example, sender 0x05 and byte 7
            // 0x82 give board index 4 and channel index 1, and the event reports channel 2.
            int boardAddress = (telegram[3] & 0x3F) - 1;
            int channel = (telegram[7] & 0x07) - 1;

            // The upper nibble of byte 7 selects the message. 0x80 marks the channel ready and
            // clears an earlier reference failure, 0xf0 marks a failed reference drive, and 0xe0
            // and all other values are ignored.
            switch (telegram[7] & 0xf0)
            {
                case 0x80:
                    this.ChannelState[boardAddress, channel].Ready = true;
                    this.ChannelState[boardAddress, channel].ReferenceFailed = false;
                    if (OnChannelReady != null)
                        OnChannelReady(channel + 1);
                    break;
                case 0xf0:
                    this.ChannelState[boardAddress, channel].ReferenceFailed = true;
                    if(OnReferenceFailed != null)
                        OnReferenceFailed(channel + 1);
                    break;
                case 0xe0:
                    break;
                default:
                    break;
            }
           

       }
        /*
         * behandelt das Telegramm
         */
        private void DecodeTelegram(byte[] telegram)
        {
            // Byte 4 is 0x20 in a board's answer. Frames with 0x08 there go to the
            // spontaneous-message decoder.
            if (telegram[4] == 0x20)
            {
                // The length byte counts the type byte, the echoed command byte and the data that
                // follow it.
                byte len = telegram[5];

                // Byte 6 of an answer holds the telegram type, and byte 7 the command it answers.
                enTelegramType telegramType = (enTelegramType)telegram[6];
                switch (telegramType)
                {
                    case enTelegramType.TT_RESPONSE:
                    case enTelegramType.TT_ERROR_CODE:
                        // Answers to commands are kept in the single shared masterResponse. An
                        // answer to another command than the one sent last, e.g. one that comes
                        // late after a timeout, is not taken; a second answer to the same command
                        // that arrives before the waiting caller reads it overwrites the first.
                        if (telegram[7] != sentCommand)
                            break;
                        // All fields are written before rxFlag is set further down. A polling
                        // requester that sees the flag therefore finds type, length and data
                        // already in place.
                        masterResponse.telegramType = (enTelegramType)telegram[6];
                        masterResponse.len = telegram[5];
                        masterResponse.request_command = telegram[7];
                        if (masterResponse.request_command == 0x09)
                        {
                            masterResponse.request_command = telegram[7];
                        }


                        // Copies len-2 data bytes starting at byte 8, leaving out the type and
                        // command bytes that the length also counts. For example, len 5 copies
                        // three bytes from positions 8 to 10 into data[0] to data[2].
                        for (int idx = 0; idx < masterResponse.len - 2; idx++)
                            masterResponse.data[idx] = telegram[8 + idx];

                        // Set last; this is the signal every waiting request loop polls for.
                        masterResponse.rxFlag = true;
                        break;

                    case enTelegramType.TT_SPONTANEOUS:
                        DecodeMessage(telegram);
                        break;
                    case enTelegramType.TT_DEBUG_MSG:
                        {
                            if (OnDebugMessage != null)
                            {
                                DebugOutMessage dbMess = new DebugOutMessage();
                                // Byte 7 of a debug telegram holds its type.
                                dbMess.DebugOutType = (enDebugOutType)telegram[7];

                                ASCIIEncoding ae = new ASCIIEncoding();

                                switch (dbMess.DebugOutType)
                                {
                                    case enDebugOutType.DO_TEXT_MSG:
                                        {
                                            // Text runs from byte 8 up to the four value bytes in
                                            // front of the two CRC bytes. For a 30-byte frame, the
                                            // text is bytes 8 to 23 (16 characters), the value
                                            // bytes 24 to 27, and the CRC bytes 28 and 29.
                                            dbMess.Text = ae.GetString(telegram, 8, telegram.Length - 14);
                                            dbMess.Value = BitConverter.ToUInt32(telegram, telegram.Length - 6);
                                            break;
                                        }
                                    default:
                                        break;
                                }

                                OnDebugMessage(dbMess);
                            }

                        break;
                        }
                }
            }
            // RS232 Telegramm
            else if (telegram[4] == 0x08)
            {
                // Frames marked 0x08 carry the same layout as spontaneous messages and are decoded
                // the same way.
                DecodeMessage(telegram);
            }
        }
        
        /// <summary>
        /// Walks a byte buffer telegram by telegram with GetTelegram and decodes each one. It stops
        /// at the first incomplete telegram, and any bytes from there on are dropped.
        /// </summary>
        private void Decode(byte[] data)
        {
         
            int i = 0;
            while(i<data.Length)
            {
                byte[] telegram = GetTelegram(i,data);

                if(telegram == null)
                    return;
                // Telegramm abarbeiten

                DecodeTelegram(telegram);
                
                i += telegram.Length;
            }

        }
        

        /*
         * wird vom Eventerfassungs-Thread aufgerufen, wenn Bytes im Buffer 
         */
        private void usbComm_OnDataReceived(EndpointDataEventArgs e)
        {
            // Copies only the first e.Count bytes, because the event buffer may be larger than the
            // data it holds.
            byte[] rxBytes = new byte[e.Count];
            for (int x = 0; x < e.Count; x++)
                rxBytes[x] = e.Buffer[x];

            // Frames of seven bytes or fewer are dropped, since the checks below read bytes up to
            // index 4 and the decoders read further.
            if (rxBytes.Length > 7)
            {


                // Every frame starts with 0x02; anything else is discarded without further checks.
                if (rxBytes[0] != 0x02)
                    return;

                // The length byte counts every byte after itself, including the CRC, so a complete
                // frame is telegramLen+2 bytes long.
                byte telegramLen = rxBytes[1];
                byte targetAddress = rxBytes[2];
                byte senderAddress = rxBytes[3];

                if(rxBytes.Length < telegramLen + 2) //..either packet is longer than 1 telegram or we got fragmented packet 
                    return;
                // Bytes behind the first frame are cut off, so CRC and decoders see one frame.
                Array.Resize(ref rxBytes, telegramLen + 2);

                // The CRC is computed over the whole frame including its two trailing CRC bytes.
                // An intact frame gives 0, and any other result drops the frame without notice.
                ushort crc = this.calcCrc(rxBytes);
                if (crc == 0)
                {
                    // gültiges smartstep-Telegramm
                    if (rxBytes[4] == SmartStep.CHANNEL_PROTOKOLL_2)
                    {
                        // Protocol_2-Telegramm

                        protocol_2.DecodeTelegram(rxBytes);
                    }
                    else
                    {
                        DecodeTelegram(rxBytes);
                    }

                }
            }
        }


        /*
         *  sendet das Kommando und wartet auf das Ergebnis
         * 
         * liefert EC_TIMEOUT, wenn der Baustein nicht antwortet
         *       EC_NO_ERROR , wenn der baustein mit Fehlercode = 0 antwortet
         *       Fehlercode , wenn der Baustein mit Fehler antwortet
         */
        public enErrorCode WriteAndWaitForErrorcode(int address, MemoryStream ms)
        {
            // The address is checked before the connection. Callers that skip their own address
            // check still get EC_INVALID_BOARD_ADDRESS here, before anything is sent.
            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            
            // Cleared before the frame is built and sent, so an answer left over from an earlier
            // request can't end this wait.
            masterResponse.rxFlag = false;

            // Telegramm um  Adressen&CRC erweitern
            MemoryStream ms_total = makeRS485CompatibleFrame(address, ms);

            // abschicken
            if (usbComm.Write(ms_total) != 0) // write to USB-Port
            {
                // Polls about once per millisecond for up to 2000 ms. The calling thread is
                // blocked for that whole time when no answer comes.
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 2000)
                {
                    if (masterResponse.rxFlag == true) // wait for response
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {
                    // The first data byte of the answer is taken as the result code, whether the
                    // answer is a plain response or an error telegram.
                    return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout
            }
            return enErrorCode.EC_WRITE_ERROR;
        }


        /// <summary>
        /// Swaps the two bytes of a 16-bit value; for example, 0x1234 becomes 0x3412.
        /// </summary>
        private ushort _Swap(ushort x)
        		{
        			ushort y;
        
        			y = (ushort)(x << 8);
        			y = (ushort)(y | x >> 8);
        			return y;
        		}

        /*
         * berechnet die CRC eines Telegramms, das im MemoryStream liegt
         * 
         */
        private ushort calcCrc(MemoryStream ms)
        {
            // Bytewise 16-bit CRC with polynomial 0x1021 and start value 0, run over the frame
            // bytes in order.
            ushort crc = 0;
            // GetBuffer returns the stream's internal array, which may be longer than its content,
            // so the loop is bounded by ms.Length and not by the array length.
            byte[] data = ms.GetBuffer();
            for (int i = 0; i < ms.Length; i++)
            {
                crc = (ushort)(_Swap(crc) ^ data[i]);
                crc ^= (ushort)((byte)(crc) >> 4);
                // Shift binds tighter than XOR, so this is crc ^ (low byte << 12) ^ (low byte <<
                // 5), with the cast dropping bits above 16. Adding parentheses in other places
                // would change the result.
                crc = (ushort)(crc ^ _Swap((byte)(crc)) << 4 ^ (byte)(crc) << 5);

            }
            return crc;
        }

        /*
         * berechnet die CRC eines Telegramms, mit Byte-array
         * 
         */
        private ushort calcCrc(Byte[] buffer)
        {
            // Same computation as the stream version, for a received frame held in an array. Run
            // over a frame together with its own CRC, it gives 0 when the frame is intact.
            UInt16 crc = 0;
            for (int i = 0; i < buffer.Length; i++)
            {
                crc = (UInt16)(_Swap(crc) ^ buffer[i]);
                crc = (UInt16)(crc ^ ((Byte)(crc) >> 4));
                crc = (UInt16)(crc ^ _Swap((Byte)(crc)) << 4 ^ (Byte)(crc) << 5);
            }
            return crc;
        }
        /*
         * fügt Adresse und crc in das umwelttelegramm ein und gibt die
         * Byte-Wolke zurück
         */
        private MemoryStream makeRS485CompatibleFrame(int address, MemoryStream ms)
        {
            // For SetDirection's 4-byte payload, this writes 0x02, length 8, the address and 63,
            // then the four payload bytes, then two CRC bytes: 10 bytes in total, which is
            // length+2.
            MemoryStream ms_total = new MemoryStream();
            ms_total.WriteByte((byte)0x02);						// Startbyte
            ms_total.WriteByte((byte)(ms.Length + 4)); 	// Länge incl. crc
            ms_total.WriteByte((byte)address);					// Empfaenger
            ms_total.WriteByte((byte)USB_SELF_ADDRESS);	// Sender = Master
            ms.WriteTo(ms_total);									// Datenteil
            // Index 6 of the frame is the command byte: start, length, target, sender, channel and
            // payload length come before it.
            sentCommand = ms_total.GetBuffer()[6];              // Commandchar

            // The CRC covers everything written so far, from the start byte to the last payload
            // byte.
            ushort crc = calcCrc(ms_total);
            // Appended high byte first. The receive side checks by running the same CRC over a
            // frame with its CRC bytes and expecting 0.
            ms_total.WriteByte((byte)(crc >> 8));					// CRC-High
            ms_total.WriteByte((byte)crc);						// CRC-Low
            return ms_total;
        }

        /*
		 * setzt die Laufrichtung
		 * 
		 *  address = RS485-Adresse des Smartsteps
		 *  channel = Kanal des Bausteins
		 *  direction =  RIGHT oder LEFT
		 */
        public enErrorCode SetDirection(int address, int channel, enDirection direction)
        {

            // The address range is left to WriteAndWaitForErrorcode, which rejects addresses
            // outside 1..32 before sending.
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)channel);   // Channel
            // Across all commands, the length byte counts the command byte and its parameters, but
            // not the channel byte or itself. Here that is the command plus one direction byte.
            ms_telegram.WriteByte((byte)2);			// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(21));			// Commandchar

            // LEFT sends 0x00; any other enum value sends 0xff.
            if (direction == enDirection.LEFT)			// Richtung
                ms_telegram.WriteByte((byte)0x00);
            else
                ms_telegram.WriteByte((byte)0xff);

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * schaltet den Treiber aus
         */
        public enErrorCode DisableDriver(int address, int channel)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            MemoryStream ms_telegram = new MemoryStream();
            ms_telegram.WriteByte((byte)channel);  // Channel
            ms_telegram.WriteByte((byte)1);			// Nutzdatenlänge ohne crc
            // Command 9 with a motor channel turns the driver off. SetTempDriveCurrent sends the
            // same command byte 9 with channel byte 6, so only the channel byte tells the two
            // apart.
            ms_telegram.WriteByte((byte)(9));			// Commandchar = Driver ein/aus

            return WriteAndWaitForErrorcode(address, ms_telegram);

        }

        /*
		 * schaltet den Treiber ein
		 */
        public enErrorCode EnableDriver(int address, int channel)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);  // Channel
            ms_telegram.WriteByte((byte)1);			// Nutzdatenlänge ohne crc
            // Command 241 takes no parameter; the length of 1 covers only the command byte.
            ms_telegram.WriteByte((byte)(241));			// Commandchar

            return WriteAndWaitForErrorcode(address, ms_telegram);

        }

        /*
         * setzt die Sollposition des Treiber auf 0 ( wie nach einer RF)
         */
        public enErrorCode ResetPosition(int address, int channel)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);   // Channel
            ms_telegram.WriteByte((byte)1);			// Nutzdatenlänge ohne crc
            // Command 10 takes no parameter. The header comment gives its effect; this code only
            // sends it and returns the board's result code.
            ms_telegram.WriteByte((byte)(10));			// Commandchar

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }
        /*
         * löscht den seeprom von reset, spi-modus und polarität
         */
        public enErrorCode ResetSeepromData(int address)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();

            // A board-level command, so it sends the fixed channel byte 6 and no channel check is
            // made.
            ms_telegram.WriteByte((byte)6);	// Channel
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(254));	// Commandchar

            return WriteAndWaitForErrorcode(address, ms_telegram);

        }
        /*
		 * setzt die Sollposition
		 */
        public enErrorCode SetPosition(int address, int channel, UInt32 position)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);   // Channel
            ms_telegram.WriteByte((byte)4);			// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(12));			// Commandchar

            // Only three bytes, low first, are sent. 100000 = 0x0186A0 goes out as A0 86 01, and
            // bits above bit 23 are dropped.
            ms_telegram.WriteByte((byte)(position & 0x0ff));			// Position (3 Byte)
            ms_telegram.WriteByte((byte)((position >> 8) & 0x0ff));	//
            ms_telegram.WriteByte((byte)((position >> 16) & 0x0ff));	//

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * setzte den Wert des Encoders
         */
        public enErrorCode SetEncoderValue(int address, int channel, UInt32 value)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);   // Channel
            ms_telegram.WriteByte((byte)5);			// Nutzdatenlänge ohne crc
            // Command 42 with a motor channel sets the encoder. VM_Control sends the same command
            // byte with channel byte 6.
            ms_telegram.WriteByte((byte)(42));			// Commandchar

            // All 32 bits, low byte first.
            ms_telegram.WriteByte((byte)(value & 0x0ff));			// Position (4 Byte)
            ms_telegram.WriteByte((byte)((value >> 8) & 0x0ff));	//
            ms_telegram.WriteByte((byte)((value >> 16) & 0x0ff));	//
            ms_telegram.WriteByte((byte)((value >> 24) & 0x0ff));	//

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * setzt die Treiberfrequenz in Hertz
         */
        public enErrorCode SetDriveFrequency(int address, int channel, int frequency)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            // Accepts only frequencies from 115 to 65000. The lower bound keeps the period within
            // 16 bits, since 7500000/115 = 65217.
            if (frequency > 65000 || frequency < 115)
                return enErrorCode.EC_OK;

            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);			// Channel
            ms_telegram.WriteByte((byte)3);						// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(20));					// Commandchar

            UInt16 period;
            // Converts the frequency into a period by dividing 7500000 by it. For example, 1000 Hz
            // gives 7500 = 0x1D4C, sent as 4C then 1D.
            period = (UInt16)(7500000 / frequency);
            ms_telegram.WriteByte((byte)period);					// Frequency Low-Byte
            ms_telegram.WriteByte((byte)(period >> 8));		// Frequency High-Byte

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
		 *  fährt relativ
		 */
        public enErrorCode DriveRelative(int address, int channel, enDirection direction, int steps)
        {

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            // The direction is changed only while the channel is ready. On a channel still moving,
            // the new steps use whatever direction is already set, and the result of SetDirection
            // is not checked.
            if (IsReady(address, channel))
                SetDirection(address, channel, direction);


            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);			// Channel
            ms_telegram.WriteByte((byte)4);						// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(25));					// Commandchar

            // Only the low 24 bits of steps are sent, low byte first; 100000 goes out as A0 86 01.
            ms_telegram.WriteByte((byte)(steps));				// Steps Low-Byte
            ms_telegram.WriteByte((byte)(steps >> 8));			// Steps Middle-Byte
            ms_telegram.WriteByte((byte)(steps >> 16));		    // Steps NachFaktkommeHighByte


            // alten bereit-zustand löschen
            this.ChannelState[address - 1, channel - 1].Ready = false;

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
		 *  fährt relativ ohne Laufrichtung , vorausgesetzt die Laufrichtung wird von extern gesetzt...
		 */
        public enErrorCode DriveRelative(int address, int channel, int steps)
        {

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);			// Channel
            ms_telegram.WriteByte((byte)4);						// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(25));					// Commandchar

            ms_telegram.WriteByte((byte)(steps));				// Steps Low-Byte
            ms_telegram.WriteByte((byte)(steps >> 8));			// Steps Middle-Byte
            ms_telegram.WriteByte((byte)(steps >> 16));		    // Steps NachFaktkommeHighByte


            // alten bereit-zustand löschen
            this.ChannelState[address - 1, channel - 1].Ready = false;

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }
        /*
         *  fährt absolut
         */
        public enErrorCode DriveAbsolute(int address, int channel, UInt32 pos)
        {

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;



            //Telegramm bilden
            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);		// Channel
            ms_telegram.WriteByte((byte)5);				// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(26));			// Commandchar

            // All 32 bits of the target position, low byte first.
            ms_telegram.WriteByte((byte)(pos));			// Low-Byte
            ms_telegram.WriteByte((byte)(pos >> 8));	// Middle-Byte
            ms_telegram.WriteByte((byte)(pos >> 16));	// HighByte
            ms_telegram.WriteByte((byte)(pos >> 24));	// High_HighByte

            // alten bereit-zustand löschen
            this.ChannelState[address - 1, channel - 1].Ready = false;

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * Spi-Modus aktivieren
         */
        public enErrorCode SetSpiMode(int address, byte channel, bool enableSpiMode)
        {

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);		// Channel
            ms_telegram.WriteByte((byte)2);				// Nutzdatenlänge ohne crc
            // Command 43 with a motor channel switches SPI mode. ReadVmMem sends the same command
            // byte with channel byte 6.
            ms_telegram.WriteByte((byte)(43));			// Commandchar      

            // true goes out as 1, false as 0.
            ms_telegram.WriteByte((byte)(enableSpiMode ? 1 : 0));			// SPI-Enable

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }



        /*
         * Schreibt die SPI-Spulenstromwerte
         */
        public enErrorCode WriteCoilValues(int address, byte channel, UInt16 coilA, UInt16 coilB)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);    // Channel
            ms_telegram.WriteByte((byte)5);				// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(44));			// Commandchar     

            // Each coil value is sent as two bytes, low first, so the payload length is the
            // command plus four bytes.
            ms_telegram.WriteByte((byte)(coilA));			// Spulenstrom A
            ms_telegram.WriteByte((byte)(coilA >> 8));	// Spulenstrom A

            ms_telegram.WriteByte((byte)(coilB));			// Spulenstrom B
            ms_telegram.WriteByte((byte)(coilB >> 8));	// 

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * setzt den ReferenzfahrtModus
         */
        public enErrorCode SetReferenceDrive(int address, int channel, enReferenceDriveMode mode)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);			// Channel
            ms_telegram.WriteByte((byte)2);				// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(31));			// Commandchar       
            // The enum value of the mode is sent as a single byte. ReadDriveStatus turns that byte
            // back into the same enum.
            ms_telegram.WriteByte((byte)mode);			// Modus

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }


        /*
         * setzt den Drive-Overdrive-Modus
         */
        public enErrorCode SetOverdrive(int address, int channel, bool isOverdrive)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)channel);     // Channel
            ms_telegram.WriteByte((byte)2);           // Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(33));        // Commandchar       
            // Convert.ToByte on a bool gives 1 for true and 0 for false.
            ms_telegram.WriteByte(Convert.ToByte(isOverdrive));        // Modus

            return WriteAndWaitForErrorcode(address, ms_telegram);

        }

        /*
         *  ermittelt, ob der Baustein im angegebenen Kanal bereit ist
         */
        public bool IsReady(int address, int channel)
        {
            // Out-of-range channel or address gives true rather than an error. DriveRelative
            // relies on this value to decide whether to set the direction.
            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return true;
            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return true;

            // True only after a ready message for this board and channel, and until the next
            // DriveRelative or DriveAbsolute clears it.
            return this.ChannelState[address - 1, channel - 1].Ready;
        }

        /*
         * liest den aktuellen Status des Treibers
         */
        public enErrorCode ReadDriveStatus(int address, int channel, out DriveStatus driveStatus)  // liest den Status der Motorendstufe
        {
            // driveStatus stays null unless a plain response arrives, including the EC_OK case
            // with any other telegram type.
            driveStatus = null;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;


            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)channel);   // Channel
            ms_telegram.WriteByte((byte)(1));			// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(29));					// Commandchar

            // Frames and sends the request itself instead of using WriteAndWaitForErrorcode,
            // because the answer carries data, not only a result code. It waits only 100 ms.
            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen



            // Cleared after framing, which has already recorded sentCommand, and before the write,
            // so only an answer to this command can set it.
            masterResponse.rxFlag = false;
            if (usbComm.Write(ms_telegram) != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }
                if (masterResponse.rxFlag == true)
                {
                    // An error telegram returns its code, and DriveStatus stays null.
                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            DriveStatus ds = new DriveStatus();
                            // Status byte bits: 0x20 overdrive, 0x10 brake, 0x08 emergency-stop
                            // prefix, 0x04 referenced, 0x01 busy. The second data byte holds the
                            // reference drive mode.
                            ds.prefix_overdrive = (masterResponse.data[0] & 0x020) != 0;
                            ds.break_bit = (masterResponse.data[0] & 0x010) != 0;
                            ds.prefix_emergency_stop = (masterResponse.data[0] & 0x08) != 0;
                            ds.is_referenced = (masterResponse.data[0] & 0x04) != 0;
                            ds.busy1 = (masterResponse.data[0] & 0x01) != 0;
                            ds.ref_drive_mode = (enReferenceDriveMode)masterResponse.data[1];
                            driveStatus= ds;
                        }

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * liest aus, ob Fehler bei der letzten Referenzfahrt aufgetreten ist
         */
        public bool ReferenceDriveFailed(int address, int channel)
        {
            // Out-of-range channel or address reports true, which is the same as a failed
            // reference drive.
            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return true;
            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return true;

            // Set by a 0xf0 spontaneous message and cleared only by a 0x80 ready message for the
            // same board and channel.
            return this.ChannelState[address - 1, channel - 1].ReferenceFailed;

        }

        /*
         * liest die aktuelle Position des Drivers
         */
        public enErrorCode GetPosition(int address, int channel, out UInt32 position)  // liest den Ist-Wert
        {
            // position stays 0 on every error path and also on an EC_OK answer that is not a plain
            // response.
            position = 0;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)channel);	// Channel
            ms_telegram.WriteByte((byte)(1));			// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(11));					// Commandchar

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            if (usbComm.Write(ms_telegram) != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {

                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                    {
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // Three bytes, low first, make up the position; 10 27 00 gives
                            // 0x002710 = 10000.
                            UInt32 pos = (UInt32)(masterResponse.data[0]);
                            pos += ((UInt32)masterResponse.data[1] << 8);
                            pos += ((UInt32)masterResponse.data[2] << 16);
                            position = pos;
                        }

                        return enErrorCode.EC_OK;
                    }

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout
            }

            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * liest den akuellen Zielpunkt (vectorA)
         */
        public enErrorCode ReadVectorA(int address, int channel, out UInt16 vector)  // liest den Ist-Wert
        {
            vector = 0;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)channel);	// Channel
            ms_telegram.WriteByte((byte)(1));			// Nutzdatenlänge ohne crc
            // Command 45 with a motor channel reads vector A. ClearRs485ErrorCounter sends the
            // same command byte with channel byte 6.
            ms_telegram.WriteByte((byte)(45));					// Commandchar

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            if (usbComm.Write(ms_telegram) != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {

                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                    {
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // Two bytes, low first; 34 12 gives 0x1234.
                            UInt16 pos = (UInt16)(masterResponse.data[0]);
                            pos += (UInt16)(masterResponse.data[1] << 8);
                            vector = pos;
                        }

                        return enErrorCode.EC_OK;
                    }

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout
            }

            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * liest den analogen ADC-Buffer für den Analog_in-Modus aus
         */
        public enErrorCode GetAdcBuffer(int address, int channel, out Int16[] buffer)
        {
            buffer = null;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            // Here channel is an ADC channel, 0 or 1, sent as a parameter. The frame's channel
            // byte is the fixed board-level 6.
            if (channel < 0 || channel > 1)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)6);	// Channel
            ms_telegram.WriteByte((byte)(2));			// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(39));					// Commandchar
            ms_telegram.WriteByte((byte)(channel));					// ADC-Kanal

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            if (usbComm.Write(ms_telegram) != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {

                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                    {
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // Two bytes per value, so a payload length of 10 gives (10-2)/2 = 4
                            // values.
                            int buLen = (masterResponse.len - 2) / 2;
                            Int16[] tmpbuf = new Int16[buLen];

                            for (int i = 0; i < buLen; i++)
                            {
                                // The high byte comes first here, unlike most answers, and the
                                // value is signed. FF FE gives -256 + 254 = -2, and 01 2C gives
                                // 300.
                                tmpbuf[i] = (Int16)(masterResponse.data[i * 2] << 8);
                                tmpbuf[i] += (masterResponse.data[i * 2 + 1]);
                            }
                            buffer = tmpbuf;
                        }

                        return enErrorCode.EC_OK;
                    }

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout
            }

            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * Liest den SG- und CS-Wert und einige interessante Statusbits
         */
        public enErrorCode ReadSgAndSeValues(int address, int channel, out StallguardCoolstepInfo info)
        {

            // tmpInfo is filled first and handed out only once the whole answer has been decoded;
            // info stays null on every other path.
            StallguardCoolstepInfo tmpInfo = new StallguardCoolstepInfo();
            info = null;


            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            try
            {


                MemoryStream ms_telegram = new MemoryStream();

                // hier geht los
                ms_telegram.WriteByte((byte)6);	// Channel
                ms_telegram.WriteByte((byte)(2));			// Nutzdatenlänge ohne crc
                ms_telegram.WriteByte((byte)(38));					// Commandchar
                ms_telegram.WriteByte((byte)(channel));					// Kanal

                // Besides clearing rxFlag, the type is preset to spontaneous and the command to 0.
                // The checks below then only pass on an answer that arrived after this point.
                masterResponse.rxFlag = false;
                masterResponse.telegramType = enTelegramType.TT_SPONTANEOUS;
                masterResponse.request_command = 0;

                ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

                if (usbComm.Write(ms_telegram) != 0) // write to USB-Port
                {
                    DateTime toTestTime = DateTime.Now;
                    // This request waits up to 300 ms, longer than the other reads.
                    while ((DateTime.Now - toTestTime).TotalMilliseconds < 300)
                    {
                        if (masterResponse.rxFlag == true)
                            break;

                        Thread.Sleep(1);
                    }

                    if (masterResponse.rxFlag == true)
                    {

                        if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                            return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                        else
                        {
                            if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                            {
                                // The first four bytes, low first, form a 32-bit status word.
                                UInt32 val = (UInt32)(masterResponse.data[0]);
                                val += ((UInt32)masterResponse.data[1] << 8);
                                val += ((UInt32)masterResponse.data[2] << 16);
                                val += ((UInt32)masterResponse.data[3] << 24);

                                // Bits 10 to 19 hold the stallguard value and bits 20 to 24 the
                                // energy value. For example, a word of 0x00302800 gives stallguard
                                // 0x0A and energy 3.
                                tmpInfo.StallguardValue = (int)(val >> 10) & 0x03ff;
                                tmpInfo.SmartEnergyValue = (int)(val >> 20) & 0x01f;

                                // Single flags in the low byte: bit 0 stallguard, 1
                                // over-temperature, 2 its pre-warning, 3 and 4 ground shorts, 5
                                // and 6 open load, 7 standstill.
                                tmpInfo.StallGuardStatus = (val & 1) != 0;
                                tmpInfo.StandStill = (val & (1 << 7)) != 0;
                                tmpInfo.OpenLoadA = (val & (1 << 5)) != 0;
                                tmpInfo.OpenLoadB = (val & (1 << 6)) != 0;
                                tmpInfo.GndShortA = (val & (1 << 3)) != 0;
                                tmpInfo.GndShortB = (val & (1 << 4)) != 0;
                                tmpInfo.OverTemp = (val & (1 << 1)) != 0;
                                tmpInfo.OverTempPreWarn = (val & (1 << 2)) != 0;

                                // Bytes 4 to 7 give the position and byte 8 the reference mode,
                                // read low byte first.
                                val = (UInt32)(masterResponse.data[4]);
                                val += ((UInt32)masterResponse.data[5] << 8);
                                val += ((UInt32)masterResponse.data[6] << 16);
                                val += ((UInt32)masterResponse.data[7] << 24);
                                tmpInfo.Position = val;
                                tmpInfo.RefDriveMode = (enReferenceDriveMode)masterResponse.data[8];
                                // Bytes 9 to 12 give the QDec value, low byte first.
                                val = (UInt32)(masterResponse.data[9]);
                                val += ((UInt32)masterResponse.data[10] << 8);
                                val += ((UInt32)masterResponse.data[11] << 16);
                                val += ((UInt32)masterResponse.data[12] << 24);
                                tmpInfo.QDec = val;

                                info = tmpInfo;


                                return enErrorCode.EC_OK;
                            }
                            else
                                return enErrorCode.EC_TIMEOUT; // Timeout
                        }

                    }
                    else
                        return enErrorCode.EC_TIMEOUT; // Timeout
                }

                return enErrorCode.EC_WRITE_ERROR;
            }
            catch (Exception)
            {
            }

            // Reached only when an exception was caught above, for example from a short answer.
            return enErrorCode.EC_EXCEPTION;
        }

        /*
         * liest die Werte der Beschleunigungs- oder Bremsrampe aus
         */
        public enErrorCode ReadRampValues(int address, int channel, enRampSelection rampSelection, out ArrayList rampValues)
        {

            ArrayList rValues = new ArrayList();

            rampValues = null;
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;


            MemoryStream ms_telegram = new MemoryStream();



            // Reads the table in blocks starting at offset 0, 64 entries apart.
            UInt16 offset = 0;
            int valuesRead = 0;
            // Loops while a block returns exactly 64 values. A ramp of 100 entries takes a block
            // of 64 at offset 0 and one of 36 at offset 64, and the short block ends the loop.
            do
            {
                // Empties the stream left over from the previous round before writing the next
                // request.
                ms_telegram.SetLength(0);
                ms_telegram.WriteByte((byte)channel);   // Channel
                ms_telegram.WriteByte((byte)(3));			// Nutzdatenlänge ohne crc

                if (rampSelection == enRampSelection.ACCELERATION_RAMP)
                    ms_telegram.WriteByte((byte)244);		// Commandchar
                else
                    ms_telegram.WriteByte((byte)245);		// Commandchar

                ms_telegram.WriteByte((byte)(offset));					// Startoffset (2 Byte)
                ms_telegram.WriteByte((byte)(offset >> 8));			//

                masterResponse.rxFlag = false;

                // ms_telegram now refers to the framed stream. The next round empties that stream
                // and rewrites the payload, so each request is framed afresh.
                ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

                int written = usbComm.Write(ms_telegram);
                if (written != 0) // write to USB-Port
                { 
                    DateTime toTestTime = DateTime.Now;
                    // Each block may take up to 5000 ms to answer.
                    while ((DateTime.Now - toTestTime).TotalMilliseconds < 5000)
                    {
                        if (masterResponse.rxFlag == true)
                            break;

                        Thread.Sleep(1);
                    }

                    if (masterResponse.rxFlag == true)
                    {
                        if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                            return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                        else
                            if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                            {
                                // Two bytes per entry after the type and command bytes, so a
                                // payload length of 130 gives 64 entries.
                                valuesRead = (masterResponse.len - 2) / 2;
                                for (int idx = 0; idx < valuesRead; idx++)
                                {
                                    // Each entry is a 16-bit period, low byte first.
                                    UInt32 val = masterResponse.data[idx * 2] + ((UInt32)masterResponse.data[idx * 2 + 1] << 8);

                                    // Periods are turned back into frequencies with the same
                                    // 7500000 constant as SetDriveFrequency. A period of 7500
                                    // gives 1000, while the two end markers stay as they are.
                                    if( (val != DRIVE_TOKEN) && (val != STOP_TOKEN))
                                        val = 7500000 / val;
                                    
                                    rValues.Add(Convert.ToDouble(val));

                                }
                            }
                        // The offset advances by 64 after every answered block, even when the
                        // block was short or was not a plain response.
                        offset += 64;
                    }
                    else
                    {
                        return enErrorCode.EC_TIMEOUT; // Timeout
                    }

                }
                else
                {
                    return enErrorCode.EC_WRITE_ERROR;
                }

            } while (valuesRead == 64);

            // rampValues is null on every early return and holds the whole table only once all
            // blocks have arrived.
            rampValues = rValues;

            return enErrorCode.EC_OK;
        }

        /*
         * schreibt die werte für die Beschleunigungs- oder Bremsrampe
         * (Endmarkierung wird automatisch hinzugefügt
         */
        public enErrorCode WriteRampValues(int address, int channel, enRampSelection rampSelection, ArrayList rampValues)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (channel < 1 || channel > MAX_BOARD_STEP_CHANNELS)
                return enErrorCode.EC_INVALID_CHANNEL;




            MemoryStream ms_telegram = new MemoryStream();

            // Endemarkierung hinzufügen
            UInt16 tmp = Convert.ToUInt16(rampValues[rampValues.Count - 1]);

            // Without a marker, the list may hold at most 799 values, so that the appended marker
            // brings it to no more than 800.
            if ((tmp != DRIVE_TOKEN) && (tmp != STOP_TOKEN))
            {

                if (rampValues.Count > 799)
                    return enErrorCode.EC_INVALID_PARAMETER;

                // The marker is appended to the caller's own list, so the caller sees one more
                // entry after the call.
                if (rampSelection == enRampSelection.ACCELERATION_RAMP)
                    rampValues.Add(Convert.ToDouble(DRIVE_TOKEN));
                else
                    rampValues.Add(Convert.ToDouble(STOP_TOKEN));

            }
            else
                if (rampValues.Count > MAX_RAMP_VALUES)
                    return enErrorCode.EC_INVALID_PARAMETER;

            // Wert für Wert abarbeiten und schreiben
            int offset = 0;
            // Sends the table in blocks of at most 32 values. 71 entries, for example, go out as
            // 32 at offset 0, 32 at offset 32 and 7 at offset 64.
            while (offset < rampValues.Count)
            {
                ms_telegram.SetLength(0);
                ms_telegram.WriteByte((byte)channel);   // Channel

                // The remaining count is capped at 32 per block.
                int writeCount = rampValues.Count - offset;   // Anzahl der zu schreibenden Werte bestimmen
                // At most 32 values go into each telegram. Length = 32*2 + 4 = 68.
                if (writeCount > 32)
                    writeCount = 32;

                // Command, count and two offset bytes make 4, plus two bytes per value; 7 values
                // give 18.
                byte telegramLen = (byte)(writeCount * 2 + 4);
                ms_telegram.WriteByte(telegramLen);	// Nutzdatenlänge ohne crc


                if (rampSelection == enRampSelection.ACCELERATION_RAMP)
                    ms_telegram.WriteByte((byte)246);			// Commandchar zum Ausschließen der Reftfahrtwerte
                else
                    ms_telegram.WriteByte((byte)247);			// Commandchar zum Ausschließen der Reftfahrtwerte

                // Block header: number of values, then the start offset of the block, low byte
                // first.
                ms_telegram.WriteByte((byte)writeCount);    // Count des folgenden Blocks
                ms_telegram.WriteByte((byte)(offset));					// Startoffset (2 Byte)
                ms_telegram.WriteByte((byte)(offset >> 8));			//

                // Wert dekodieren
                for (int i = 0; i < writeCount; i++)
                {
                    // Convert.ToUInt32 rounds the frequency to a whole number before the division.
                    UInt32 value = Convert.ToUInt32(rampValues[offset]);
                    // Every entry except the list's last, the end marker, is turned from a
                    // frequency into a period; 1000 becomes 7500. The marker is sent as it is.
                    if (offset != rampValues.Count - 1)
                    {
                        value = 7500000 / value;
                    }
                    offset++;
                    ms_telegram.WriteByte((Byte)(value));					// 
                    ms_telegram.WriteByte((Byte)(value >> 8));			// Periode (2 Byte)
                }

                // Telegramm rausschicken
                enErrorCode result = WriteAndWaitForErrorcode(address, ms_telegram);
                // Stops at the first failed block and returns its code. Blocks already sent stay
                // written on the board.
                if (result != enErrorCode.EC_OK)
                    return result;

                // 10ms short delay
                Thread.Sleep(10);

            }

            return enErrorCode.EC_OK;
        }

        /*
         * schreibt einen booleschen Wert auf einen digitalen Ausgang
         */
        public enErrorCode SetOutput(int address, int output, bool value)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            // Outputs 1 to 4 are addressed with channel byte 6 and command 1; the bool is sent as
            // 0 or 1.
            if (output < 1 || output > 4)
                return enErrorCode.EC_INVALID_PARAMETER;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)3);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)1); // Commandchar IO

            ms_telegram.WriteByte((byte)output); // OutputNr

            if (value == false)
                ms_telegram.WriteByte((byte)0); // Low
            else
                ms_telegram.WriteByte((byte)1); // High


            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * schreibt einen byteweisen Wert auf einen Ausgang
         */
        public enErrorCode SetOutput(int address, int output, Byte value)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            // Accepts outputs 1 to 4 and also 130, and sends the byte value exactly as given.
            if ((output < 1 || output > 4) && (output != 130))
                return enErrorCode.EC_INVALID_PARAMETER;


            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)3);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)1); // Commandchar IO

            ms_telegram.WriteByte((byte)output); // OutputNr

            ms_telegram.WriteByte(value); // Wert


            return WriteAndWaitForErrorcode(address, ms_telegram);
            
        }

        /*
         * löscht den RS485-Fehlerzähler im Baustein
         */
        public enErrorCode ClearRs485ErrorCounter(int address)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge 
            // Board-level command 45, sent with channel byte 6; ReadVectorA uses command 45 with a
            // motor channel.
            ms_telegram.WriteByte((byte)45);	// Commandchar 
            
            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * Liest den RS485-Fehlerzähler und einige andere Fehlerbits aus
         */
        public enErrorCode ReadRs485ErrorCounter(int address, out RS485_ErrorCounter errorCounter)
        {
            MemoryStream ms_telegram = new MemoryStream();
            errorCounter = null;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)46); // Commandchar 

            // Cleared before framing here. The answer still has to echo command 46, since framing
            // records sentCommand before the write.
            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            int result = usbComm.Write(ms_telegram);
            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {
                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                    {

                        errorCounter = new RS485_ErrorCounter();
                        // Four 16-bit counters follow each other, each low byte first: buffer
                        // allocation, CRC, receive overrun and transaction timeout.
                        errorCounter.TxBufferAllocation = (ushort)((masterResponse.data[1] << 8) | masterResponse.data[0]);
                        errorCounter.CRC = (ushort)((masterResponse.data[3] << 8) | masterResponse.data[2]);
                        errorCounter.RxOverrun = (ushort)((masterResponse.data[5] << 8) | masterResponse.data[4]);
                        errorCounter.TransactionTimeout = (ushort)((masterResponse.data[7] << 8) | masterResponse.data[6]);

                    }

                        

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }

            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * liest einen einfachen digitalen Eingang
         */
        public enErrorCode ReadInput(int address, out Inputs inputs)
        {
            MemoryStream ms_telegram = new MemoryStream();
            inputs = null;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)2); // Commandchar 

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            int result = usbComm.Write(ms_telegram);

            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {
                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // The first data byte holds eight input levels; bit n-1 gives Input_n.
                            int response = masterResponse.data[0];

                            Inputs tmp = new Inputs();

                            tmp.Input_1 = (response & 0x01) != 0;
                            tmp.Input_2 = (response & 0x02) != 0;
                            tmp.Input_3 = (response & 0x04) != 0;
                            tmp.Input_4 = (response & 0x08) != 0;
                            tmp.Input_5 = (response & 0x10) != 0;
                            tmp.Input_6 = (response & 0x20) != 0;
                            tmp.Input_7 = (response & 0x40) != 0;
                            tmp.Input_8 = (response & 0x80) != 0;

                            // inputs refers to the same object that is filled further, so the two
                            // flags set after this assignment still reach the caller.
                            inputs = tmp;

                            // Bit 0 of the second and third data bytes carry the fuse and
                            // over-temperature flags.
                            tmp.OverCurrentFuse = (masterResponse.data[1] & 0x01) != 0;
                            tmp.OverTemp = (masterResponse.data[2] & 0x01) != 0;     


                        }



                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * liest die Boardversion aus
         */

        public enErrorCode ReadBoardVersion(int address, out BoardIdentification boardId)
        {
            // No address range check is made here, which lets GetDeviceInfo read the USB board at
            // address 63.
            MemoryStream ms_telegram = new MemoryStream();
            boardId = null;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)17); // Commandchar 

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            // Cleared after framing and before the write, as in the other reads.
            masterResponse.rxFlag = false;

            int result = usbComm.Write(ms_telegram);

            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {
                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {

                            enBoardIdent boardType;
                            // The second data byte selects the board type, and any unknown value
                            // is treated as SMARTSTEP_1K. The first data byte is passed on
                            // unchanged.
                            switch (masterResponse.data[1])
                            {
                                case 1:boardType = enBoardIdent.SMARTSTEP_1K;break;
                                case 2:boardType = enBoardIdent.BACKPACK_1K;break;   
                                case 3:boardType = enBoardIdent.BACKPACKFLEXIO; break;
                                default: boardType = enBoardIdent.SMARTSTEP_1K; break;
                            }
                            boardId = new BoardIdentification(boardType, masterResponse.data[0]);
                        }

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * liest den Temperaturwert des Bausteins
         */
        public enErrorCode ReadTemperature(int address, out float board_temperature)
        {
            board_temperature = 0;

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)3); // Commandchar 

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            int result = usbComm.Write(ms_telegram);

            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {

                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // Two bytes, low first, in half-step units; 33 00 gives 51, which
                            // reads as 25.5.
                            int a = (masterResponse.data[0] + (masterResponse.data[1] << 8));
                            board_temperature = (float)a / 2;
                        }

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * Liest die analogen Daten des bausteins aus
         */
        public enErrorCode ReadAnalogValues(int address, ref int[] adcValues)
        {

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)4); // Commandchar 

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            int result = usbComm.Write(ms_telegram);

            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {

                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // The number of values comes from the caller's array, not from the
                            // answer. Each pair is read low byte first and taken as signed, so FF
                            // FF becomes -1.
                            for (int i = 0; i < adcValues.Length; i++)
                            {
                                Int16 value = (Int16)(masterResponse.data[i * 2] + (masterResponse.data[i * 2 + 1] << 8));
                                adcValues[i] = value;

                            }

                        }

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * liest die Monitoringdaten des Bausteins
         */
        public enErrorCode ReadMonitoringData(int address, out MonitoringData data)
        {
            // data is never null: it is created before any check and stays zeroed when the request
            // fails.
            data = new MonitoringData();

            if (address < MIN_BOARD_ADDRESS || address > MAX_BOARD_ADDRESS)
                return enErrorCode.EC_INVALID_BOARD_ADDRESS;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)40); // Commandchar 

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            int result = usbComm.Write(ms_telegram);

            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {

                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // Fields in this answer come high byte first and start at data[4]. The
                            // first four data bytes are not read.
                            data.power_on_time = (UInt32)(masterResponse.data[7]) + ((UInt32)masterResponse.data[6] << 8) + ((UInt32)masterResponse.data[5] << 16) + ((UInt32)masterResponse.data[4] << 24);
                            data.number_of_overtemps = (UInt32)masterResponse.data[11] + ((UInt32)masterResponse.data[10]  << 8) + ((UInt32)masterResponse.data[9]  << 16) + ((UInt32)masterResponse.data[8]  << 24);
                            UInt16 temp = (UInt16)(masterResponse.data[13] + (masterResponse.data[12] << 8));
                            // Integer division: a raw value of 51 gives 25, not 25.5.
                            data.peak_temp = temp / 2;
                            temp = (UInt16)(masterResponse.data[15] + (masterResponse.data[14] << 8));
                            // Voltages are in tenths; 00 F0 = 240 gives 24.0.
                            data.max_voltage = (float)temp / 10;
                            temp = (UInt16)(masterResponse.data[17] + (masterResponse.data[16] << 8));
                            data.min_voltage = (float)temp / 10;
                            data.number_of_voltage_errors = (UInt32)masterResponse.data[21] + ((UInt32)masterResponse.data[20] << 8) + ((UInt32)masterResponse.data[19] << 16) + ((UInt32)masterResponse.data[18] << 24) ;
                            // The drive time spans eight bytes, high first, from data[22] to
                            // data[29].
                            data.motor_drive_time = (UInt64)masterResponse.data[29] + ((UInt64)masterResponse.data[28] << 8) + ((UInt64)masterResponse.data[27] << 16) + ((UInt64)masterResponse.data[26] << 24) + ((UInt64)masterResponse.data[25] << 32) + ((UInt64)masterResponse.data[24] << 40) + ((UInt64)masterResponse.data[23] << 48) + ((UInt64)masterResponse.data[22] << 56);
                            data.number_of_fuse_trips = (UInt16)(masterResponse.data[31] + (masterResponse.data[30] << 8));
                            data.number_of_overtemp_pw = (UInt32)masterResponse.data[35] + ((UInt32)masterResponse.data[34] << 8) + ((UInt32)masterResponse.data[33] << 16) + ((UInt32)masterResponse.data[32] << 24) ;
                            
                        }

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * setzt die max.  Treiberstrom der Power-MOSFET-Bausteins auf eine neue Wert [mA]
         *  channel je 0=Treiberstrom, 1=OL-Limit, 2=Time OverTemp
         * setzt die max Treibestrom der smartstep flexi
         */
        public enErrorCode SetTempDriveCurrent(int address, int channel, UInt16 value)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;


            // Here channel selects which setting is written, 1 to 3, and is sent as a parameter
            // behind the fixed channel byte 6.
            if (channel < 1 || channel > 3)
                return enErrorCode.EC_INVALID_CHANNEL;


            MemoryStream ms_telegram = new MemoryStream();

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)4);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)9); // Commandchar 
            ms_telegram.WriteByte((byte)channel); // Kanal 
            ms_telegram.WriteByte((byte)value); // Wert Low-Byte 
            ms_telegram.WriteByte((byte)(value >> 8)); // Wert High-Byte 



            return WriteAndWaitForErrorcode(address, ms_telegram);
        }


        /*
         * schreibt die Seriennummer in den Eeprom für die Identifikationsnummer (Hardware)
         */
        public enErrorCode WriteSN(int address, UInt32 number, UInt32 enable)
        {
            // The serial number is sent only when enable equals this exact value. Any other value
            // returns EC_INVALID_PARAMETER without checking the connection or sending anything.
            if (enable == 0x87654321)
            {
                if (IsConnected == false)
                    return enErrorCode.EC_NO_CONNECTION;

                MemoryStream ms_telegram = new MemoryStream();
                ms_telegram.WriteByte((byte)6);
                ms_telegram.WriteByte((byte)5);
                ms_telegram.WriteByte((byte)252);
                // The number is sent as four bytes, low first.
                ms_telegram.WriteByte((byte)(number));
                ms_telegram.WriteByte((byte)(number >> 8));
                ms_telegram.WriteByte((byte)(number >> 16));
                ms_telegram.WriteByte((byte)(number >> 24));

                return WriteAndWaitForErrorcode(address, ms_telegram);
            }
            else
                return enErrorCode.EC_INVALID_PARAMETER;
        }

        /*
         * schreibt die angegebene Variable im Bausteins
         */
        public enErrorCode WriteVmVariable(int address, UInt16 vmVarAddress, UInt32 value)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();
            ms_telegram.WriteByte((byte)6);
            // Length 7 covers the command, the two-byte variable address and the four-byte value,
            // all low byte first.
            ms_telegram.WriteByte((byte)7);
            ms_telegram.WriteByte((byte)48);
            ms_telegram.WriteByte((byte)(vmVarAddress));
            ms_telegram.WriteByte((byte)(vmVarAddress >> 8));
            ms_telegram.WriteByte((byte)(value));
            ms_telegram.WriteByte((byte)(value >> 8));
            ms_telegram.WriteByte((byte)(value >> 16));
            ms_telegram.WriteByte((byte)(value >> 24));

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * schreibt die Hardwareversion in den Eeprom
         */
        public enErrorCode WriteBoardRevision(int address, Byte board, Byte version)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();
            ms_telegram.WriteByte((byte)6);
            // Length 3 covers the command, the board byte and the version byte.
            ms_telegram.WriteByte((byte)3);
            ms_telegram.WriteByte((byte)253);
            ms_telegram.WriteByte(board);
            ms_telegram.WriteByte(version);

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }

        /*
         * liest die Seriennummer von angegebenen Baustein
         */
        public enErrorCode ReadSerialNumber(int address, out UInt32 serialNumber)
        {
            // Like ReadBoardVersion, this has no address range check, so GetDeviceInfo can read
            // the serial number of the USB board at address 63.
            MemoryStream ms_telegram = new MemoryStream();
            serialNumber = 0;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            ms_telegram.WriteByte((byte)6); // immer 6
            ms_telegram.WriteByte((byte)1);	// Nutzdatenlänge 
            ms_telegram.WriteByte((byte)34); // Commandchar 

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            int result = usbComm.Write(ms_telegram);

            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {
                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {

                            // Four bytes, low first, form the serial number.
                            serialNumber = (UInt32)(masterResponse.data[0]) + ((UInt32)masterResponse.data[1] << 8) + ((UInt32)masterResponse.data[2] << 16) + ((UInt32)masterResponse.data[3] << 24);

                        }

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
		 * Hardwarereset und Neustart im DFU-Modus
		 */
        public enErrorCode RunDfuBootloader(int address)
        {

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;


            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)6);	// Channel
            ms_telegram.WriteByte((byte)(2));			// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(6));					// Commandchar
            // Command 6 with parameter 2. Its result code comes through WriteAndWaitForErrorcode
            // like any other command.
            ms_telegram.WriteByte((byte)(2));					// Commandcharb2

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }


        /*
         * steuert das VM-Programm
         */
        public enErrorCode VM_Control(int address, enVmControl vmmode)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)6);	// Channel
            ms_telegram.WriteByte((byte)(2));			// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(42));					// Commandchar
            // The enum value is sent as the single parameter byte: 0 stop, 1 start, 2 reset.
            ms_telegram.WriteByte((byte)(vmmode));					// Commandcharb2

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }
		
        /*
         * Templates lernen, einmalig ausführen
         */
        public enErrorCode CalZeroOffset(int address)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;



            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)6);	// Channel
            ms_telegram.WriteByte((byte)(1));			// Nutzdatenlänge ohne crc
            // A board-level command without parameters, so its length byte covers only the
            // command.
            ms_telegram.WriteByte((byte)(251));					// Commandchar

            return WriteAndWaitForErrorcode(address, ms_telegram);
        }
        
        /*
         * Hilfsfunktion, ermittelt die Größe der Datei (Anzahl Bytes im Buffer)
         * zum Schreiben ins Flash(HexFormat)
         */
        private int GetFileSize(string filename)
        {
            // Sums the characters of all lines without line breaks; a file of lines of 11 and 13
            // characters gives 24. Returns -1 when the file can't be read.
            int len = 0;
            try
            {
                StreamReader sr = new StreamReader(filename);

                string line;

                while ((line = sr.ReadLine()) != null)
                {
                    len += line.Length;
                }

                sr.Close();
            }
            catch (Exception)
            {
                return -1;
            }


            return len;
        }

        /*
         * Hilfsfunktion
         * nimmt eine Hex-Zeile, dekodiert diese und schickt sie an den Baustein
         */
        private enErrorCode sendHexLine(int address, string line, out int maxaddr)
        {
            maxaddr = 0;
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            byte tmpChar, tmpByte, len = 0, hi = 0, lo = 0;

            MemoryStream ms_telegram = new MemoryStream();

            // Only lines starting with ':' are sent. Any other line, including an empty one, stops
            // the upload with EC_INVALID_FILE_FORMAT.
            if (line[0] == ':')
            {
                // hier geht los
                ms_telegram.WriteByte((byte)6);	// Channel
                // The colon plus one byte per digit pair, plus the command. A 19-character line
                // gives 19/2 + 2 = 11.
                ms_telegram.WriteByte((byte)(line.Length / 2 + 1 + 1));			// Nutzdatenlänge ohne crc
                ms_telegram.WriteByte((byte)(41));					// Commandchar

                // The colon itself is sent as an ASCII byte in front of the decoded bytes.
                ms_telegram.Write(System.Text.Encoding.ASCII.GetBytes(":"), 0, 1);




                for (int i = 1; i < line.Length; i++)
                {
                    // ersten Char holen und String nicht verlassen!!!
                    tmpChar = (byte)line[i];
                    // Maps '0' to '9' to 0 to 9, and 'A' to 'F' via the extra minus 7 to 10 to 15;
                    // 'B' is 0x42, minus 0x30 gives 18, minus 7 gives 11.
                    tmpChar -= 0x30;
                    if (tmpChar > 9)
                        tmpChar -= 7;

                    // ersten Nibbel einstellen
                    tmpByte = (byte)(tmpChar << 4);
                    i++;

                    // zweiten Char holen und String nicht verlassen!!!
                    tmpChar = (byte)line[i];
                    tmpChar -= 0x30;
                    if (tmpChar > 9)
                        tmpChar -= 7;

                    // zweiten Nibbel einstellen
                    tmpByte += tmpChar;

                    ms_telegram.WriteByte(tmpByte);					// 
                    // i stands on the second digit of the pair: 2 = length, 4 and 6 = the
                    // address, first byte in hi.
                    switch (i)
                    {
                        case 2:
                            len = tmpByte;

                            break;
                        case 4:
                            hi = tmpByte;
                            break;
                        case 6:
                            lo = tmpByte;
                            break;
                    }
                }
                // The record's start address plus its data length. For ":04001000…" this is 0x0010
                // + 4 = 20, the first address after the record.
                maxaddr = (hi << 8) + lo + len;
                return WriteAndWaitForErrorcode(address, ms_telegram);
            }
            else
            {
                //Invalid HexFile
                maxaddr = 0;
                return enErrorCode.EC_INVALID_FILE_FORMAT;
            }
        }

        /*
         * liest einen Teil des VM-Speichers
         */
        public enErrorCode ReadVmMem(int address, UInt16 offset, byte len, out byte[] data)
        {
            // data is an empty array, never null, on every path that doesn't fill it.
            data = new byte[0];
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)6);	// Channel
            ms_telegram.WriteByte((byte)(4));			// Nutzdatenlänge ohne crc
            // Reads len bytes of VM memory from the given offset, both sent as parameters with
            // channel byte 6.
            ms_telegram.WriteByte((byte)(43));					// Commandchar
            ms_telegram.WriteByte((byte)(offset));					// 
            ms_telegram.WriteByte((byte)(offset >> 8));					// 
            ms_telegram.WriteByte((byte)(len));					// Len

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            int result = usbComm.Write(ms_telegram);

            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).TotalMilliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {

                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // The answer's data bytes, that is the length minus the type and
                            // command bytes, are copied into a fresh array.
                            data = new Byte[masterResponse.len - 2];
                            for (int i = 0; i < masterResponse.len - 2; i++)
                                data[i] = masterResponse.data[i];
                        }

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }

        /*
         * liest eine VM-Variable
         */
        public enErrorCode ReadVmVariable(int address, UInt16 vmVarAddress, out UInt32 value)
        {
            value = 0;
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            MemoryStream ms_telegram = new MemoryStream();

            // hier geht los
            ms_telegram.WriteByte((byte)6);	// Channel
            ms_telegram.WriteByte((byte)(3));			// Nutzdatenlänge ohne crc
            ms_telegram.WriteByte((byte)(47));					// Commandchar
            ms_telegram.WriteByte((byte)(vmVarAddress));					// 
            ms_telegram.WriteByte((byte)(vmVarAddress >> 8));					// 

            masterResponse.rxFlag = false;

            ms_telegram = makeRS485CompatibleFrame(address, ms_telegram);		// Byte-Wolke mit CRC und Adressen

            int result = usbComm.Write(ms_telegram);

            if (result != 0) // write to USB-Port
            {
                DateTime toTestTime = DateTime.Now;
                while ((DateTime.Now - toTestTime).Milliseconds < 100)
                {
                    if (masterResponse.rxFlag == true)
                        break;

                    Thread.Sleep(1);
                }

                if (masterResponse.rxFlag == true)
                {
                    if (masterResponse.telegramType == enTelegramType.TT_ERROR_CODE)
                        return (enErrorCode)(masterResponse.data[0]); // Antwort des Bausteins
                    else
                        if (masterResponse.telegramType == enTelegramType.TT_RESPONSE)
                        {
                            // Four bytes, low first, are ORed into the 32-bit value.
                            value = masterResponse.data[0];
                            value |= (UInt32)(masterResponse.data[1]) << 8;
                            value |= (UInt32)(masterResponse.data[2]) << 16;
                            value |= (UInt32)(masterResponse.data[3]) << 24;
                        }

                    return enErrorCode.EC_OK;

                }
                else
                    return enErrorCode.EC_TIMEOUT; // Timeout

            }
            return enErrorCode.EC_WRITE_ERROR;
        }


        /*
         * liest das VM-Programm aus dem Baustein und speichert es als Hexdatei
         */
        public enErrorCode ReadVmProgramAndStoreAsHexFile(int address, string filename)
        {
            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;

            try
            {
                StreamWriter sw = new StreamWriter(filename);


                ParameterInfo pinfo;
                byte[] hexBuf;

                bool isFirst = true;    // ist dies der erste Datensatz in der Hexdatei

                // The program length is read through protocol_2 directly, since the connection was
                // checked above.
                if (protocol_2.RequestParameter(address, "vmprglen", 0, out pinfo) != enP2ErrorCodes.P2_EC_NO_ERROR)
                    return enErrorCode.EC_INVALID_PARAMETER;

                ushort programLen = (ushort)pinfo.value;

                // A length of 0xffff is reported as EC_FILE_NOT_FOUND, and the output file,
                // already opened, stays empty.
                if (programLen == 0xffff)
                    return enErrorCode.EC_FILE_NOT_FOUND;

                UInt16 hexAddress = 0;
                UInt16 vmOffset = 0;
                while (programLen > 0)
                {
                    byte blockLen;
                    // The first block reads 12 program bytes and later ones 32, so that with the 4
                    // prefix bytes the first record also holds 16.
                    if (!isFirst)
                        blockLen = (programLen > 32 ? (byte)32 : (byte)programLen);
                    else
                        blockLen = programLen > 12 ? (byte)12 : (byte)programLen;

                    enErrorCode result = ReadVmMem(address, vmOffset, blockLen, out hexBuf);
                    if (result == enErrorCode.EC_OK)
                    {
                        int hexLen;
                        if (!isFirst)
                        {
                            hexLen = blockLen;
                        }
                        else
                        {
                            // The first record grows by 4 bytes: the program length, high byte
                            // first, then two zero bytes.
                            hexLen = blockLen + 4;
                        }
                        UInt16 tmpHexAdr = hexAddress;
                        int bufOffset = 0;
                        while (hexLen > 0)
                        {
                            // Each record carries at most 16 data bytes. Its checksum starts at 0
                            // and has length, both address bytes and every data byte subtracted,
                            // which gives the two's complement of their sum.
                            byte crc = 0;
                            byte maxLen = (byte)(hexLen > 16 ? 16 : hexLen);
                            crc -= maxLen;


                            // Record type 0 is data; length, address and type are written in hex
                            // digits.
                            string ss = String.Format(":{0:X2}{1:X4}{2:X2}", maxLen, tmpHexAdr, 0);
                            crc -= (byte)(tmpHexAdr >> 8);
                            crc -= (byte)(tmpHexAdr);
                            // Builds the prefixed buffer. For a program of 100 bytes, the first
                            // record holds 00 64 00 00 and then 12 program bytes at address 0.
                            if (isFirst)
                            {
                                // bei erstem Datensatz müssen wir Anzahl der Datenworte an erster Stelle einfügen
                                byte[] sumHex = new byte[hexBuf.Length + 4];
                                sumHex[0] = (byte)(programLen >> 8);
                                sumHex[1] = (byte)(programLen);
                                sumHex[2] = 0;
                                sumHex[3] = 0;
                                for (int idx = 0; idx < hexBuf.Length; idx++)
                                {
                                    sumHex[idx + 4] = hexBuf[idx];
                                }
                                hexBuf = new byte[sumHex.Length];
                                sumHex.CopyTo(hexBuf, 0);
                            }

                            for (int i = 0; i < maxLen; i++)
                            {

                                ss += hexBuf[i + bufOffset].ToString("X2");
                                crc -= hexBuf[i + bufOffset];
                            }
                            ss += crc.ToString("X2");
                            sw.WriteLine(ss);
                            hexLen -= maxLen;
                            tmpHexAdr += maxLen;
                            bufOffset += maxLen;
                        }



                    }
                    else
                    {
                        sw.Close();
                        return result;
                    }
                    // The hex address follows the record bytes written, counting the 4-byte prefix
                    // once, while vmOffset counts only program bytes. After the first block they
                    // stand at 16 and 12.
                    if (!isFirst)
                        hexAddress += blockLen;
                    else
                    {
                        hexAddress += (UInt16)(blockLen + 4);
                        isFirst = false;
                    }
                    vmOffset += blockLen;
                    programLen -= blockLen;
                }

                // end mark
                sw.WriteLine(":00000001FF");
                sw.Flush();
                sw.Close();

            }
            catch (Exception)
            {
                return enErrorCode.EC_EXCEPTION;
            }



            return enErrorCode.EC_OK;
        }

        /*
		 * sendet eine Hexdatei an den Backspack zur Speicherung im  Programmspeicher
		 */
        public enErrorCode SendHexFile(int address, string filename, out int maxaddr)
        {
            maxaddr = 0;

            if (IsConnected == false)
                return enErrorCode.EC_NO_CONNECTION;


            string line;
            int totalLen, readLen, tmpaddr;
            StreamReader sr;

            int highestAddr = 0;

            // A missing file gives EC_FILE_NOT_FOUND, and an unreadable one, seen through a
            // negative size, gives EC_INVALID_FILE_FORMAT.
            if (File.Exists(filename))
            {
                // Only the sign of the size is used here, to test whether the file can be read at
                // all.
                totalLen = GetFileSize(filename);
                if (totalLen >= 0)
                {
                    try
                    {
                        sr = new StreamReader(filename);
                        readLen = 0;


                        while ((line = sr.ReadLine()) != null)
                        {
                            readLen += line.Length;
                            // The upload stops at the first line that fails. maxaddr keeps the
                            // largest address reached.
                            enErrorCode result = sendHexLine(address, line, out tmpaddr);
                            if (result != enErrorCode.EC_OK)
                            {
                                sr.Close();
                                return result;
                            }
                            highestAddr = tmpaddr > highestAddr ? tmpaddr : highestAddr; //erst am Ende vom EEPROM wird das Flash beschrieben
                        }

                        sr.Close();
                    }
                    catch (Exception)
                    {
                        maxaddr = 0;
                        return enErrorCode.EC_EXCEPTION;
                    }
                    sr.Dispose();
                }
                else
                    return enErrorCode.EC_INVALID_FILE_FORMAT;
            }
            else
                return enErrorCode.EC_FILE_NOT_FOUND;

            // Set only after every line was sent successfully; it stays 0 on every error path.
            maxaddr = highestAddr;
            return enErrorCode.EC_OK;
        }

        /*
         * startet die Kommunikation zwischen USB und seriellem Bus
         */
        public void Start()
        {
            // Both calls go straight to the communication object, which handles the connection.
            usbComm.Start();
        }

        /*
         * stoppt die Kommunikation zwischen USB und seriellem Bus
         */
        public void Stop()
        {
            usbComm.Stop();
        }



        /*
         * liest einen Parameter 
         *  address   = RS485-Adresse des aktuell angesprochenen Bausteins

                läuft Synchr., d.h. Thread wird so lange suspendiert,
                bis die antwort vom Baustein kommt
                bzw. bis der timeout überschritten wird
         */
        public enP2ErrorCodes RequestParameter(int address, String parameterName, UInt16 arrayIndex, out ParameterInfo parameterInfo)
        {
            // parameterInfo stays null when there is no connection. Otherwise Protocol_2 decides
            // its value.
            parameterInfo = null;


            if (IsConnected == false)
                return enP2ErrorCodes.P2_EC_NO_CONNECTION;

            // Waits for the answer inside Protocol_2, as its header comment says, so the calling
            // thread blocks.
            return protocol_2.RequestParameter(address, parameterName, arrayIndex, out parameterInfo);
        }

        /*
         *  schreibt die parameter vom array pstructs ins flash des Bausteins
         *  Es kann abgefragt werden, ob das Speichern bereits erledigt ist ( _BUSY_FLAG)
         */
        public enP2ErrorCodes StoreParameterToFlash(int address)
        {
            if (IsConnected == false)
                return enP2ErrorCodes.P2_EC_NO_CONNECTION;

            // Only checks the connection and passes the request on to Protocol_2.
            return protocol_2.StoreParameterToFlash(address);
        }

        /*
         * sendet parameter mit angegebenen Parameternamen an den Baustein.
         * der bausteinspeicher im masterbaustein speicher allerdings wird erst ins flash
         * geschrieben, wenn StoreParameterToFlash aufgerufen wird
          */
        public enP2ErrorCodes SendParameter(int address, ParameterInfo pinfo)
        {
            if (IsConnected == false)
                return enP2ErrorCodes.P2_EC_NO_CONNECTION;

            // Only checks the connection and passes the parameter on to Protocol_2.
            return protocol_2.SendParameter(address, pinfo);
        }


        /// <summary>
        /// Board variants by number.
        /// </summary>
        public enum enBoardIdentification
        {
            SmartStep_1K_LP = 0,
            SmartStep_1K_HP = 1,
            SmartStep_BackPack_REV1 = 2,
            SmartStep_BackPack_REV2 = 3
        }

        /// <summary>
        /// SetDirection sends 0x00 for LEFT and 0xff for any other value.
        /// </summary>
        public enum enDirection
        {
            LEFT = 0,
            RIGHT = 1
        }

        /// <summary>
        /// Input and output modes by number.
        /// </summary>
        public enum enIoMode
        {
            IO_DIGITAL_IN = 0,
            IO_ANALOG_IN = 1,
            IO_DIGITAL_OUT = 2,
            IO_EXTSTEP_1 = 3,
            IO_EXTSTEP_2 = 4,
            IO_EXTSTEP_ENABLE = 5
        }

        /// <summary>
        /// Selects the read commands 244 or 245 in ReadRampValues, the write commands 246 or 247 in
        /// WriteRampValues, and which end marker is appended.
        /// </summary>
        public enum enRampSelection
        {
            ACCELERATION_RAMP = 0,
            DECELERATION_RAMP = 1
        }

        /// <summary>
        /// Sent as a byte by SetReferenceDrive and read back from answers by ReadDriveStatus and
        /// ReadSgAndSeValues.
        /// </summary>
        public enum enReferenceDriveMode
        {
            REF_OFF = 0,
            REF_ENDSWITCH = 1,
            REF_STALLGUARD = 2,
            REF_DRIVE_WAY = 3
        }

        /// <summary>
        /// Taken from byte 6 of an answer. DecodeTelegram stores error and response answers in
        /// masterResponse, decodes spontaneous ones and raises debug events for the last kind.
        /// </summary>
        public enum enTelegramType
        {
            TT_ERROR_CODE = 0,
            TT_RESPONSE = 1,
            TT_SPONTANEOUS = 2,
            TT_DEBUG_MSG = 3
        }

        /// <summary>
        /// VM_Control sends the value as its single parameter byte.
        /// </summary>
        public enum enVmControl
        {
            VM_STOP = 0,
            VM_START = 1,
            VM_RESET = 2
        }

    }
}
