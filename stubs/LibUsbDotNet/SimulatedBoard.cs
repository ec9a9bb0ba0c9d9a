// Simulated SmartStep board: a device stand-in, no real hardware. It is the only device behind the
// LibUsbDotNet replacement and answers the frames that SmartStepLib (SmartStep, Protocol_2) builds,
// from its own state: motor channels 1..5, board functions on channel 6, parameters on channel 7.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LibUsbDotNet.DeviceNotify;

namespace LibUsbDotNet
{
    public class SimulatedBoard
    {
        public readonly int VendorId = 0x04B4;
        public readonly int ProductId = 0x100A;

        const byte USB_SELF_ADDRESS = 63;
        const byte BOARD_REPLY = 0x20;          // byte 4 of every reply to a board command
        const byte PROTOCOL_2 = 0x07;           // byte 4 of every parameter frame
        const byte TT_ERROR_CODE = 0, TT_RESPONSE = 1, TT_SPONTANEOUS = 2, TT_DEBUG_MSG = 3;
        const byte EC_OK = 0, EC_UNKNOWN_COMMAND = 1, EC_INVALID_PARAMETER = 2, EC_INVALID_CHANNEL = 3,
            EC_INVALID_FILE_FORMAT = 7, EC_CHECKSUM_ERROR = 8, EC_HEXFILE_TOO_LONG = 9;
        const byte DO_TEXT_MSG = 1;             // debug message: text, then a 32-bit value
        const byte REF_OFF = 0, REF_ENDSWITCH = 1;
        // Protocol_2 commands and error codes
        const byte P2_REQUEST_PARAMETER = 6, P2_TRANSFER_PARAMETER = 7, P2_ERROR = 8, P2_STORE_PARA_IN_FLASH = 9;
        const byte P2_NO_ERROR = 0, P2_NOT_FOUND = 1, P2_TYPE_MISMATCH = 2, P2_INDEX_OUT_OF_RANGE = 3;
        const byte DPT_U8 = 0, DPT_U16 = 1, DPT_S32 = 5, DPT_STRING = 6;
        static readonly int[] typeWidth = { 1, 2, 4, 1, 2, 4 };  // value bytes per type, DPT_STRING excluded
        static readonly Reply Ok = Reply.Error(EC_OK);

        #region plugging

        private static SimulatedBoard plugged = new SimulatedBoard();

        /// <summary>
        /// The board on the simulated USB bus (one is plugged in from the start); null while unplugged.
        /// </summary>
        public static SimulatedBoard Plugged
        {
            get { return plugged; }
        }

        public static void Plug(SimulatedBoard board)
        {
            plugged = board;
            DeviceNotifier.Raise(EventType.DeviceArrival);
        }

        public static void Unplug()
        {
            if (plugged != null)
                plugged.Host = null;
            plugged = null;
            DeviceNotifier.Raise(EventType.DeviceRemoveComplete);
        }

        /// <summary>
        /// The open handle that gets the board's frames.
        /// </summary>
        internal UsbDevice Host;

        #endregion

        #region physical state, set by whoever plays the world around the board

        public byte InputBits;                  // input n is bit n-1; input n is also the end switch of channel n
        public bool OverCurrentFuse;
        public bool OverTemp;
        public int TemperatureHalfDegrees = 50;
        public int SupplyVoltageTenths = 240;
        public short[] AnalogInputs = new short[2];
        public readonly byte[] Outputs = new byte[256];     // by output number

        #endregion

        private class Motor
        {
            public int Channel;
            public uint Position;
            public uint Target;
            public uint Encoder;
            public bool Right = true;
            public bool DriverOn = true;
            public ushort Period;
            public bool SpiMode;
            public ushort CoilA, CoilB;
            public byte RefMode;
            public bool Referenced;
            public bool Overdrive;
            public List<ushort>[] Ramps = { new List<ushort>(), new List<ushort>() };  // acceleration, deceleration
        }

        private class Parameter
        {
            public byte Type;
            public byte[][] Values;             // big-endian value bytes (strings with their 0) per index

            public Parameter(byte type, int size, byte[] value)
            {
                Type = type;
                Values = new byte[size][];
                for (int i = 0; i < size; i++)
                    Values[i] = value;
            }
        }

        private struct Reply
        {
            public byte Type;
            public byte[] Data;

            public static Reply Error(byte code)
            {
                return new Reply { Type = TT_ERROR_CODE, Data = new byte[] { code } };
            }

            public static Reply Response(params byte[] data)
            {
                return new Reply { Type = TT_RESPONSE, Data = data };
            }
        }

        private readonly Motor[] motors = new Motor[5];
        private readonly Dictionary<byte, Func<Motor, byte[], Reply>> motorCommands;
        private readonly Dictionary<byte, Func<byte[], Reply>> boardCommands;
        private readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>();
        private readonly Dictionary<ushort, uint> vmVariables = new Dictionary<ushort, uint>();
        private readonly byte[] programMemory = new byte[8192];  // Intel-HEX image: program length (2 bytes BE), 2 spare, program
        private readonly List<byte[]> messages = new List<byte[]>();  // spontaneous frames sent after the reply
        private readonly DateTime poweredOn = DateTime.Now;
        private byte boardType = 2, subVersion = 1;
        private uint serialNumber = 1001;
        private byte vmState;
        private readonly ushort[] driveCurrents = new ushort[3];
        private ushort crcErrors, transactionTimeouts;

        public SimulatedBoard()
        {
            for (int i = 0; i < motors.Length; i++)
                motors[i] = new Motor { Channel = i + 1 };
            for (int i = 0; i < programMemory.Length; i++)
                programMemory[i] = 0xFF;

            parameters["version"] = new Parameter(DPT_STRING, 1, Encoding.ASCII.GetBytes("SmartStep Simulation 1.0\0"));
            parameters["boardaddr"] = new Parameter(DPT_U8, 1, new byte[] { 1 });
            parameters["vmprglen"] = new Parameter(DPT_U16, 1, new byte[] { 0xFF, 0xFF });
            parameters["refoffset"] = new Parameter(DPT_S32, 5, new byte[4]);

            // channel 1..5: command byte -> handler(motor, arguments)
            motorCommands = new Dictionary<byte, Func<Motor, byte[], Reply>>
            {
                { 9, (m, a) => { m.DriverOn = false; return Ok; } },
                { 10, (m, a) => { m.Position = 0; return Ok; } },
                { 11, (m, a) => Reply.Response(Le(m.Position, 3)) },
                { 12, (m, a) => { m.Position = U24(a, 0); return Ok; } },
                { 20, (m, a) => { m.Period = (ushort)U16(a, 0); return Ok; } },
                { 21, (m, a) => { m.Right = a[0] != 0; return Ok; } },
                { 25, (m, a) => Drive(m, m.Right ? m.Position + U24(a, 0) : m.Position - U24(a, 0)) },
                { 26, (m, a) => Drive(m, U32(a, 0)) },
                { 29, (m, a) => Reply.Response((byte)((m.Overdrive ? 0x20 : 0) | (m.Referenced ? 0x04 : 0)), m.RefMode) },
                { 31, (m, a) => { m.RefMode = a[0]; return Ok; } },
                { 33, (m, a) => { m.Overdrive = a[0] != 0; return Ok; } },
                { 42, (m, a) => { m.Encoder = U32(a, 0); return Ok; } },
                { 43, (m, a) => { m.SpiMode = a[0] != 0; return Ok; } },
                { 44, (m, a) => { m.CoilA = (ushort)U16(a, 0); m.CoilB = (ushort)U16(a, 2); return Ok; } },
                { 45, (m, a) => Reply.Response(Le(m.Target, 2)) },
                { 241, (m, a) => { m.DriverOn = true; return Ok; } },
                { 244, (m, a) => ReadRamp(m.Ramps[0], (int)U16(a, 0)) },
                { 245, (m, a) => ReadRamp(m.Ramps[1], (int)U16(a, 0)) },
                { 246, (m, a) => WriteRamp(m.Ramps[0], a) },
                { 247, (m, a) => WriteRamp(m.Ramps[1], a) },
            };

            // channel 6: command byte -> handler(arguments)
            boardCommands = new Dictionary<byte, Func<byte[], Reply>>
            {
                { 1, a => SetOutput(a[0], a[1]) },
                { 2, a => Reply.Response(InputBits, (byte)(OverCurrentFuse ? 1 : 0), (byte)(OverTemp ? 1 : 0)) },
                { 3, a => Reply.Response(Le((uint)TemperatureHalfDegrees, 2)) },
                { 4, a => Reply.Response(Concat(Le((uint)AnalogInputs[0], 2), Le((uint)AnalogInputs[1], 2))) },
                { 6, a => Ok },                                          // DFU start: the simulation has no bootloader
                { 9, a => SetDriveCurrent(a[0], (ushort)U16(a, 1)) },
                { 17, a => Reply.Response(subVersion, boardType) },
                { 34, a => Reply.Response(Le(serialNumber, 4)) },
                { 38, a => a[0] < 1 || a[0] > 5 ? Reply.Error(EC_INVALID_CHANNEL) : StallguardInfo(motors[a[0] - 1]) },
                { 39, a => a[0] > 1 ? Reply.Error(EC_INVALID_CHANNEL) : AdcBuffer(AnalogInputs[a[0]]) },
                { 40, a => MonitoringData() },
                { 41, a => HexLine(a) },
                { 42, a => VmControl(a[0]) },
                { 43, a => ReadVmMem(U16(a, 0), a[2]) },
                { 45, a => { crcErrors = 0; transactionTimeouts = 0; return Ok; } },
                { 46, a => Reply.Response(Concat(Le(0, 2), Le(crcErrors, 2), Le(0, 2), Le(transactionTimeouts, 2))) },
                { 47, a => { uint v; vmVariables.TryGetValue((ushort)U16(a, 0), out v); return Reply.Response(Le(v, 4)); } },
                { 48, a => { vmVariables[(ushort)U16(a, 0)] = U32(a, 2); return Ok; } },
                { 251, a => Ok },                                        // zero offset calibration: nothing to calibrate
                { 252, a => { serialNumber = U32(a, 0); return Ok; } },
                { 253, a => { boardType = a[0]; subVersion = a[1]; return Ok; } },
                { 254, a => ResetSeeprom() },
            };
        }

        /// <summary>
        /// The board's bus address (parameter "boardaddr"); it also answers the USB address 63.
        /// </summary>
        private int BoardAddress
        {
            get { return parameters["boardaddr"].Values[0][0]; }
        }

        /// <summary>
        /// Sends a debug message as the VM's debug output does: text and value.
        /// </summary>
        public void DebugOut(string text, uint value)
        {
            byte[] inner = Concat(new byte[] { BOARD_REPLY, (byte)(2 + text.Length + 4), TT_DEBUG_MSG, DO_TEXT_MSG },
                Encoding.ASCII.GetBytes(text), BitConverter.GetBytes(value));
            Send(Frame((byte)BoardAddress, inner));
        }

        #region frames

        /// <summary>
        /// One OUT transfer from the host: 02 | L | address | sender | channel | ... | crcH crcL.
        /// </summary>
        internal void Receive(UsbDevice from, byte[] frame)
        {
            lock (this)
            {
                Host = from;
                if (frame.Length < 8 || frame[0] != 0x02 || frame[1] + 2 != frame.Length)
                    return;                                             // no frame (e.g. the bootloader sequence)
                if (Crc(frame) != 0)
                {
                    crcErrors++;
                    return;
                }
                byte address = frame[2];
                if (address != USB_SELF_ADDRESS && address != BoardAddress)
                {
                    transactionTimeouts++;                              // no board behind this address: no answer
                    return;
                }

                byte[] reply;
                if (frame[4] == PROTOCOL_2)
                    reply = ParameterFrame(frame[5], Slice(frame, 6, frame.Length - 8));
                else if (frame.Length < 9)
                    return;                                             // no command byte
                else
                {
                    byte cmd = frame[6];
                    Reply r = Execute(frame[4], cmd, Slice(frame, 7, frame.Length - 9));
                    reply = Concat(new byte[] { BOARD_REPLY, (byte)(2 + r.Data.Length), r.Type, cmd }, r.Data);
                }
                if (reply != null)
                    Send(Frame(address, reply));
                foreach (byte[] message in messages)
                    Send(message);
                messages.Clear();
            }
        }

        private Reply Execute(byte channel, byte cmd, byte[] args)
        {
            try
            {
                if (channel >= 1 && channel <= 5)
                {
                    Func<Motor, byte[], Reply> motorCommand;
                    if (motorCommands.TryGetValue(cmd, out motorCommand))
                        return motorCommand(motors[channel - 1], args);
                }
                else if (channel == 6)
                {
                    Func<byte[], Reply> boardCommand;
                    if (boardCommands.TryGetValue(cmd, out boardCommand))
                        return boardCommand(args);
                }
                else
                    return Reply.Error(EC_INVALID_CHANNEL);
                return Reply.Error(EC_UNKNOWN_COMMAND);
            }
            catch (IndexOutOfRangeException)
            {
                return Reply.Error(EC_INVALID_PARAMETER);               // arguments missing
            }
        }

        private void Send(byte[] frame)
        {
            UsbDevice host = Host;
            if (host != null)
                host.Incoming.Add(frame);
        }

        /// <summary>
        /// 02 | L | 3F | sender | inner | crcH crcL, L counting every byte after itself.
        /// </summary>
        private static byte[] Frame(byte sender, byte[] inner)
        {
            byte[] frame = Concat(new byte[] { 0x02, (byte)(inner.Length + 4), USB_SELF_ADDRESS, sender }, inner, new byte[2]);
            ushort crc = Crc(Slice(frame, 0, frame.Length - 2));
            frame[frame.Length - 2] = (byte)(crc >> 8);
            frame[frame.Length - 1] = (byte)crc;
            return frame;
        }

        /// <summary>
        /// CRC-16, polynomial 0x1021, start 0, byte-wise; over a frame with its CRC appended it gives 0.
        /// </summary>
        private static ushort Crc(byte[] data)
        {
            ushort crc = 0;
            foreach (byte b in data)
            {
                crc = (ushort)(((crc << 8) | (crc >> 8)) ^ b);
                crc ^= (ushort)((crc & 0xFF) >> 4);
                int low = crc & 0xFF;
                crc = (ushort)(crc ^ (low << 12) ^ (low << 5));
            }
            return crc;
        }

        #endregion

        #region motor channels

        /// <summary>
        /// Moves the motor at once and reports the channel ready after the reply. With a reference
        /// mode set the drive is a reference run: it ends at 0, unless it looks for the end switch
        /// and that input is open, then it runs the whole way and reports the reference failed.
        /// </summary>
        private Reply Drive(Motor m, uint target)
        {
            m.Target = target;
            bool failed = m.RefMode == REF_ENDSWITCH && (InputBits & (1 << (m.Channel - 1))) == 0;
            if (m.RefMode != REF_OFF && !failed)
                target = 0;
            m.Encoder += target - m.Position;
            m.Position = target;
            if (m.RefMode != REF_OFF)
            {
                m.Referenced = !failed;
                m.RefMode = REF_OFF;
            }
            byte message = (byte)((failed ? 0xF0 : 0x80) + m.Channel);
            messages.Add(Frame((byte)BoardAddress, new byte[] { BOARD_REPLY, 2, TT_SPONTANEOUS, message }));
            return Ok;
        }

        /// <summary>
        /// Up to 64 periods from offset; a shorter page ends the ramp.
        /// </summary>
        private static Reply ReadRamp(List<ushort> ramp, int offset)
        {
            int count = Math.Max(0, Math.Min(64, ramp.Count - offset));
            MemoryStream data = new MemoryStream();
            for (int i = 0; i < count; i++)
                data.Write(Le(ramp[offset + i], 2), 0, 2);
            return Reply.Response(data.ToArray());
        }

        /// <summary>
        /// count | offset (2) | periods (2 each); a block at offset 0 starts a new ramp.
        /// </summary>
        private static Reply WriteRamp(List<ushort> ramp, byte[] a)
        {
            int count = a[0], offset = (int)U16(a, 1);
            if (offset > ramp.Count || offset + count > 800)
                return Reply.Error(EC_INVALID_PARAMETER);
            if (offset == 0)
                ramp.Clear();
            for (int i = 0; i < count; i++)
            {
                ushort period = (ushort)U16(a, 3 + i * 2);
                if (offset + i < ramp.Count)
                    ramp[offset + i] = period;
                else
                    ramp.Add(period);
            }
            return Ok;
        }

        #endregion

        #region board functions

        private Reply SetOutput(byte output, byte value)
        {
            if ((output < 1 || output > 4) && output != 130)
                return Reply.Error(EC_INVALID_PARAMETER);
            Outputs[output] = value;
            return Ok;
        }

        private Reply SetDriveCurrent(byte channel, ushort value)
        {
            if (channel < 1 || channel > 3)
                return Reply.Error(EC_INVALID_CHANNEL);
            driveCurrents[channel - 1] = value;
            return Ok;
        }

        /// <summary>
        /// Status word (flags in bits 0..7, stallguard 10..19, energy 20..24), position, reference
        /// mode, encoder. A motor of the simulation is always at standstill between commands.
        /// </summary>
        private Reply StallguardInfo(Motor m)
        {
            uint status = (1u << 7) | (OverTemp ? 1u << 1 : 0);
            return Reply.Response(Concat(Le(status, 4), Le(m.Position, 4), new byte[] { m.RefMode }, Le(m.Encoder, 4)));
        }

        /// <summary>
        /// 16 samples of the analog input, high byte first.
        /// </summary>
        private static Reply AdcBuffer(short sample)
        {
            byte[] data = new byte[32];
            for (int i = 0; i < data.Length; i += 2)
            {
                data[i] = (byte)(sample >> 8);
                data[i + 1] = (byte)sample;
            }
            return Reply.Response(data);
        }

        /// <summary>
        /// Monitoring record, big-endian: 4 bytes the driver does not read, power-on time [s],
        /// overtemps, peak temperature, max and min voltage, voltage errors, motor drive time (8),
        /// fuse trips (2), overtemp pre-warnings.
        /// The simulation keeps no history, so the counters are 0 and the peaks are today's values.
        /// </summary>
        private Reply MonitoringData()
        {
            uint powerOnTime = (uint)(DateTime.Now - poweredOn).TotalSeconds;
            return Reply.Response(Concat(new byte[4], Be(powerOnTime, 4), Be(0, 4), Be((uint)TemperatureHalfDegrees, 2),
                Be((uint)SupplyVoltageTenths, 2), Be((uint)SupplyVoltageTenths, 2), Be(0, 4), Be(0, 8), Be(0, 2), Be(0, 4)));
        }

        private Reply VmControl(byte mode)
        {
            if (mode > 2)
                return Reply.Error(EC_INVALID_PARAMETER);
            vmState = mode;
            return Ok;
        }

        private Reply ResetSeeprom()
        {
            foreach (Motor m in motors)
            {
                m.SpiMode = false;
                m.Right = true;
                m.RefMode = REF_OFF;
            }
            return Ok;
        }

        /// <summary>
        /// ':' then one Intel HEX record as bytes: length, address (2, high first), type, data,
        /// checksum. Data records go into the program memory.
        /// </summary>
        private Reply HexLine(byte[] a)
        {
            if (a[0] != ':' || a.Length != a[1] + 6)
                return Reply.Error(EC_INVALID_FILE_FORMAT);
            byte sum = 0;
            for (int i = 1; i < a.Length; i++)
                sum += a[i];
            if (sum != 0)
                return Reply.Error(EC_CHECKSUM_ERROR);
            int len = a[1], address = (a[2] << 8) | a[3];
            if (a[4] == 0)
            {
                if (address + len > programMemory.Length)
                    return Reply.Error(EC_HEXFILE_TOO_LONG);
                Array.Copy(a, 5, programMemory, address, len);
                parameters["vmprglen"].Values[0] = Slice(programMemory, 0, 2);
            }
            return Ok;
        }

        private Reply ReadVmMem(uint offset, byte len)
        {
            if (4 + offset + len > programMemory.Length)
                return Reply.Error(EC_INVALID_PARAMETER);
            return Reply.Response(Slice(programMemory, 4 + (int)offset, len));
        }

        #endregion

        #region parameters (Protocol_2)

        /// <summary>
        /// Request: name, 0, index (2) -> transfer: name, 0, array size (2), type, value.
        /// Transfer: name, 0, index (2), type, value -> error code. Store -> error code.
        /// </summary>
        private byte[] ParameterFrame(byte cmd, byte[] payload)
        {
            if (cmd == P2_STORE_PARA_IN_FLASH)
                return P2Error(P2_NO_ERROR);                            // the values are kept anyway
            if (cmd != P2_REQUEST_PARAMETER && cmd != P2_TRANSFER_PARAMETER)
                return null;

            int end = Array.IndexOf(payload, (byte)0);
            if (end < 0 || payload.Length < end + 3)
                return P2Error(P2_NOT_FOUND);
            string name = Encoding.ASCII.GetString(payload, 0, end);
            int index = (payload[end + 1] << 8) | payload[end + 2];
            Parameter p;
            if (!parameters.TryGetValue(name, out p))
                return P2Error(P2_NOT_FOUND);
            if (index >= p.Values.Length)
                return P2Error(P2_INDEX_OUT_OF_RANGE);

            if (cmd == P2_REQUEST_PARAMETER)
                return Concat(new byte[] { PROTOCOL_2, P2_TRANSFER_PARAMETER }, Slice(payload, 0, end + 1),
                    Be((uint)p.Values.Length, 2), new byte[] { p.Type }, p.Values[index]);

            int pos = end + 4;
            if (payload.Length < pos || payload[pos - 1] != p.Type)
                return P2Error(P2_TYPE_MISMATCH);
            int width = p.Type == DPT_STRING ? Array.IndexOf(payload, (byte)0, pos) + 1 - pos : typeWidth[p.Type];
            if (width <= 0 || payload.Length - pos < width)
                return P2Error(P2_TYPE_MISMATCH);               // value missing or cut short
            p.Values[index] = Slice(payload, pos, width);
            return P2Error(P2_NO_ERROR);
        }

        private static byte[] P2Error(byte code)
        {
            return new byte[] { PROTOCOL_2, P2_ERROR, code };
        }

        #endregion

        #region bytes

        private static uint U16(byte[] a, int i)
        {
            return (uint)(a[i] | (a[i + 1] << 8));
        }

        private static uint U24(byte[] a, int i)
        {
            return U16(a, i) | ((uint)a[i + 2] << 16);
        }

        private static uint U32(byte[] a, int i)
        {
            return U24(a, i) | ((uint)a[i + 3] << 24);
        }

        private static byte[] Le(ulong value, int count)
        {
            byte[] b = new byte[count];
            for (int i = 0; i < count; i++)
                b[i] = (byte)(value >> (8 * i));
            return b;
        }

        private static byte[] Be(ulong value, int count)
        {
            byte[] b = Le(value, count);
            Array.Reverse(b);
            return b;
        }

        private static byte[] Slice(byte[] a, int start, int count)
        {
            byte[] b = new byte[count];
            Array.Copy(a, start, b, 0, count);
            return b;
        }

        private static byte[] Concat(params byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();
            foreach (byte[] part in parts)
                ms.Write(part, 0, part.Length);
            return ms.ToArray();
        }

        #endregion
    }
}
