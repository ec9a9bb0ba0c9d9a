/*
 * Drives the SmartStep API against SimulatedBoard, which is plugged in before SmartStep is created
 * and started, so each test begins with a connected board at bus address 1. Connection changes are
 * collected in a plain list; channel-ready, reference-failed and debug-message events go into
 * blocking collections that Next reads with a one-second wait, so events raised after a call has
 * returned can be awaited. Each test calls the public methods, checks the returned error code and
 * compares results with values set on or read from the board object. Dispose stops SmartStep after
 * every test.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using LibUsbDotNet;
using Xunit;

namespace SmartStepLib.Tests
{
    /// <summary>
    /// SmartStep as a caller uses it (new SmartStep, Start, calls, Stop) against the simulated board
    /// behind the LibUsbDotNet replacement; each test plugs in a fresh board (bus address 1).
    /// </summary>
    public class SmartStepTests : IDisposable
    {
        /// <summary>
        /// The bus address the simulated board answers on; a valid address with no board behind it,
        /// such as 5, times out.
        /// </summary>
        const int ADDR = 1;
        readonly SimulatedBoard board = new SimulatedBoard();
        readonly SmartStep smartStep;
        /// <summary>
        /// Connection-state events in arrival order; a null entry marks a disconnect, as the unplug
        /// check shows.
        /// </summary>
        readonly List<USBDeviceInfo> connections = new List<USBDeviceInfo>();
        /// <summary>
        /// BlockingCollection lets a test wait for an event raised after the call that caused it
        /// has returned.
        /// </summary>
        readonly BlockingCollection<int> ready = new BlockingCollection<int>();
        readonly BlockingCollection<int> referenceFailed = new BlockingCollection<int>();
        readonly BlockingCollection<DebugOutMessage> debugMessages = new BlockingCollection<DebugOutMessage>();

        public SmartStepTests()
        {
            // The board is plugged in before SmartStep starts, so the first connection event is
            // already in the list when a test begins.
            SimulatedBoard.Plug(board);
            smartStep = new SmartStep();
            smartStep.OnConnectionStateChanged += info => connections.Add(info);
            smartStep.OnChannelReady += channel => ready.Add(channel);
            smartStep.OnReferenceFailed += channel => referenceFailed.Add(channel);
            smartStep.OnDebugMessage += message => debugMessages.Add(message);
            smartStep.Start();
        }

        public void Dispose()
        {
            // Stop also runs after tests that already stopped SmartStep themselves, as the
            // connection test does.
            smartStep.Stop();
        }

        static T Next<T>(BlockingCollection<T> events)
        {
            T item;
            // TryTake waits at most 1000 ms, so a missing event fails the test instead of blocking
            // it forever.
            Assert.True(events.TryTake(out item, 1000), "event expected");
            return item;
        }

        [Fact]
        public void Connection_ReportsDeviceInfoFollowsPluggingAndStopCloses()
        {
            USBDeviceInfo info = Assert.Single(connections);
            Assert.Equal("SmartStep Simulation 1.0 (SN:1001)", info.DeviceName);
            Assert.Equal(ADDR, info.BoardAddress);
            Assert.True(smartStep.IsConnected);
            Assert.Equal(enBoardIdent.BACKPACK_1K, smartStep.BoardID.BoardIdent);
            Assert.Equal(info.DeviceName, smartStep.GetDeviceInfo().DeviceName);

            // The device object is kept before unplugging so that its IsOpen can still be checked
            // once the connection is gone.
            UsbDevice device = smartStep.GetUsbCommObject().MyUsbDevice;
            SimulatedBoard.Unplug();
            // Unplugging adds a null second entry; plugging the same board back adds a third entry
            // with the same device name.
            Assert.Null(connections[1]);
            Assert.False(smartStep.IsConnected);
            Assert.False(device.IsOpen);
            SimulatedBoard.Plug(board);
            Assert.Equal(info.DeviceName, connections[2].DeviceName);

            smartStep.Stop();
            uint position;
            // After Stop a request fails with EC_WRITE_ERROR, while a SmartStep that was never
            // started reports EC_NO_CONNECTION, as the error test shows.
            Assert.Equal(enErrorCode.EC_WRITE_ERROR, smartStep.GetPosition(ADDR, 1, out position));
        }

        [Fact]
        public void Motion_DrivesMoveThePositionAndReportTheirChannelReady()
        {
            uint position;
            // a fresh channel is not moving, so its first drive goes out with its direction
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetPosition(ADDR, 3, 1000));
            // From position 1000, a left drive of 300 gives 700; the right drive of 1000 below
            // then gives 1700.
            Assert.Equal(enErrorCode.EC_OK, smartStep.DriveRelative(ADDR, 3, SmartStep.enDirection.LEFT, 300));
            // Each drive ends by raising OnChannelReady with its channel number, and the test
            // waits for it before reading the position.
            Assert.Equal(3, Next(ready));
            Assert.True(smartStep.IsReady(ADDR, 3));
            Assert.Equal(enErrorCode.EC_OK, smartStep.GetPosition(ADDR, 3, out position));
            Assert.Equal(700u, position);
            // ready again, so the new direction goes out first
            Assert.Equal(enErrorCode.EC_OK, smartStep.DriveRelative(ADDR, 3, SmartStep.enDirection.RIGHT, 1000));
            Assert.Equal(3, Next(ready));
            smartStep.GetPosition(ADDR, 3, out position);
            Assert.Equal(1700u, position);

            Assert.Equal(enErrorCode.EC_OK, smartStep.DriveAbsolute(ADDR, 2, 5000));
            Assert.Equal(2, Next(ready));
            // The overload without a direction adds to the position: 5000 plus 25 gives 5025.
            Assert.Equal(enErrorCode.EC_OK, smartStep.DriveRelative(ADDR, 2, 25));
            Assert.Equal(2, Next(ready));
            smartStep.GetPosition(ADDR, 2, out position);
            Assert.Equal(5025u, position);
            // SetPosition overwrites the counter without a drive, and ResetPosition sets it to 0.
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetPosition(ADDR, 2, 42));
            smartStep.GetPosition(ADDR, 2, out position);
            Assert.Equal(42u, position);
            Assert.Equal(enErrorCode.EC_OK, smartStep.ResetPosition(ADDR, 2));
            smartStep.GetPosition(ADDR, 2, out position);
            Assert.Equal(0u, position);

            // These setters are checked only for EC_OK; the board state they produce is not
            // examined.
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetDriveFrequency(ADDR, 2, 1000));
            Assert.Equal(enErrorCode.EC_OK, smartStep.DisableDriver(ADDR, 2));
            Assert.Equal(enErrorCode.EC_OK, smartStep.EnableDriver(ADDR, 2));
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetSpiMode(ADDR, 2, true));
            Assert.Equal(enErrorCode.EC_OK, smartStep.WriteCoilValues(ADDR, 2, 100, 200));
        }

        [Fact]
        public void Status_ReadsDriveStateReferenceRunAndEncoder()
        {
            DriveStatus status;
            // Overdrive and the end-switch reference mode, set beforehand, show up in the status,
            // and the channel is not yet referenced.
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetOverdrive(ADDR, 4, true));
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetReferenceDrive(ADDR, 4, SmartStep.enReferenceDriveMode.REF_ENDSWITCH));
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadDriveStatus(ADDR, 4, out status));
            Assert.True(status.prefix_overdrive);
            Assert.False(status.is_referenced);
            Assert.Equal(SmartStep.enReferenceDriveMode.REF_ENDSWITCH, status.ref_drive_mode);

            // end switch (input 4) open: the reference run fails
            smartStep.DriveRelative(ADDR, 4, 100);
            // The failed reference run is reported through OnReferenceFailed with channel 4, and
            // ReferenceDriveFailed stays true afterwards.
            Assert.Equal(4, Next(referenceFailed));
            Assert.True(smartStep.ReferenceDriveFailed(ADDR, 4));

            // 0x08 is the fourth input bit, which closes input 4. After the reference mode is set
            // again, the absolute drive succeeds, raises ready and leaves the channel referenced.
            board.InputBits = 0x08;
            smartStep.SetReferenceDrive(ADDR, 4, SmartStep.enReferenceDriveMode.REF_ENDSWITCH);
            smartStep.DriveAbsolute(ADDR, 4, 500);
            Assert.Equal(4, Next(ready));
            Assert.False(smartStep.ReferenceDriveFailed(ADDR, 4));
            smartStep.ReadDriveStatus(ADDR, 4, out status);
            Assert.True(status.is_referenced);

            StallguardCoolstepInfo info;
            UInt16 vector;
            // The 77 written by SetEncoderValue comes back as QDec in the stallguard info, with
            // the motor at standstill.
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetEncoderValue(ADDR, 4, 77));
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadSgAndSeValues(ADDR, 4, out info));
            Assert.Equal(0u, info.Position);
            Assert.Equal(77u, info.QDec);
            Assert.True(info.StandStill);
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadVectorA(ADDR, 4, out vector));
            Assert.Equal(500, vector);
        }

        [Fact]
        public void Board_ReadsAndWritesIdentityAndMonitoring()
        {
            BoardIdentification id;
            uint serial;
            float temperature;
            MonitoringData monitoring;
            // After writing revision 3 with sub-version 7, the board reads back as BACKPACKFLEXIO
            // with SubVersion 7.
            Assert.Equal(enErrorCode.EC_OK, smartStep.WriteBoardRevision(ADDR, 3, 7));
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadBoardVersion(ADDR, out id));
            Assert.Equal(enBoardIdent.BACKPACKFLEXIO, id.BoardIdent);
            Assert.Equal(7, id.SubVersion);
            Assert.Equal(enErrorCode.EC_OK, smartStep.WriteSN(ADDR, 4711, 0x87654321));
            // This second WriteSN call is rejected as an invalid parameter, and the serial number
            // read back stays 4711 from the accepted call.
            Assert.Equal(enErrorCode.EC_INVALID_PARAMETER, smartStep.WriteSN(ADDR, 1, 0));
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadSerialNumber(ADDR, out serial));
            Assert.Equal(4711u, serial);

            board.TemperatureHalfDegrees = 51;
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadTemperature(ADDR, out temperature));
            // The board counts temperature in half degrees, so 51 reads as 25.5.
            Assert.Equal(25.5f, temperature);
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadMonitoringData(ADDR, out monitoring));
            // Monitoring returns the simulated board's own figures: a peak temperature of 25 and a
            // maximum voltage of 24.
            Assert.Equal(25f, monitoring.peak_temp);
            Assert.Equal(24f, monitoring.max_voltage);

            Assert.Equal(enErrorCode.EC_OK, smartStep.SetTempDriveCurrent(ADDR, 1, 1500));
            Assert.Equal(enErrorCode.EC_OK, smartStep.CalZeroOffset(ADDR));
            Assert.Equal(enErrorCode.EC_OK, smartStep.ResetSeepromData(ADDR));
            Assert.Equal(enErrorCode.EC_OK, smartStep.RunDfuBootloader(ADDR));
        }

        [Fact]
        public void Io_SetsOutputsAndReadsInputsAndAnalogValues()
        {
            // A bool output is stored as 1, and output 130 takes a byte value that is stored
            // whole.
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetOutput(ADDR, 2, true));
            Assert.Equal(1, board.Outputs[2]);
            Assert.Equal(enErrorCode.EC_OK, smartStep.SetOutput(ADDR, 130, (byte)0x5A));
            Assert.Equal(0x5A, board.Outputs[130]);

            Inputs inputs;
            // 0x81 sets the lowest and highest bits of the input byte, which read back as Input_1
            // and Input_8.
            board.InputBits = 0x81;
            board.OverTemp = true;
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadInput(ADDR, out inputs));
            Assert.True(inputs.Input_1 && inputs.Input_8 && inputs.OverTemp);
            Assert.False(inputs.Input_2 || inputs.OverCurrentFuse);

            // The caller supplies the array, sized 2 for the board's two analog values, and
            // ReadAnalogValues fills it through ref.
            int[] analog = new int[2];
            Int16[] buffer;
            board.AnalogInputs = new short[] { 1234, -5 };
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadAnalogValues(ADDR, ref analog));
            Assert.Equal(new[] { 1234, -5 }, analog);
            // ADC buffer 1 holds 16 samples, each equal to AnalogInputs[1], -5.
            Assert.Equal(enErrorCode.EC_OK, smartStep.GetAdcBuffer(ADDR, 1, out buffer));
            Assert.Equal(16, buffer.Length);
            Assert.All(buffer, sample => Assert.Equal(-5, sample));
        }

        [Fact]
        public void Ramps_ReadBackWhatWasWrittenWithEndMark()
        {
            int[] frequencies = { 1000, 1500, 2500, 3000, 5000 };
            ArrayList acceleration = new ArrayList();
            for (int i = 0; i < 100; i++)
                acceleration.Add((double)frequencies[i % 5]);
            ArrayList deceleration = new ArrayList { 5000.0, 1000.0 };
            ArrayList read;

            Assert.Equal(enErrorCode.EC_OK, smartStep.WriteRampValues(ADDR, 2, SmartStep.enRampSelection.ACCELERATION_RAMP, acceleration));
            Assert.Equal(enErrorCode.EC_OK, smartStep.WriteRampValues(ADDR, 2, SmartStep.enRampSelection.DECELERATION_RAMP, deceleration));
            // 100 values cycle through the five frequencies, and WriteRampValues appends an end
            // token to the caller's list, making 101 entries.
            Assert.Equal(101, acceleration.Count);

            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadRampValues(ADDR, 2, SmartStep.enRampSelection.ACCELERATION_RAMP, out read));
            // The acceleration ramp reads back whole, DRIVE_TOKEN included, while the deceleration
            // ramp ends with STOP_TOKEN instead.
            Assert.Equal(acceleration.ToArray(), read.ToArray());
            Assert.Equal((double)SmartStep.DRIVE_TOKEN, read[100]);
            smartStep.ReadRampValues(ADDR, 2, SmartStep.enRampSelection.DECELERATION_RAMP, out read);
            Assert.Equal(new object[] { 5000.0, 1000.0, (double)SmartStep.STOP_TOKEN }, read.ToArray());
        }

        [Fact]
        public void Vm_VariablesAndHexFileRoundTrip()
        {
            uint value;
            Assert.Equal(enErrorCode.EC_OK, smartStep.WriteVmVariable(ADDR, 0x20, 0xDEADBEEF));
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadVmVariable(ADDR, 0x20, out value));
            // A 32-bit VM variable at index 0x20 reads back exactly as written.
            Assert.Equal(0xDEADBEEF, value);

            string dir = Path.Combine(Path.GetTempPath(), "SmartStepTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // program length 20 (0x0014) and two spare bytes in front of the program bytes 01..14
                string[] hex = { ":10000000001400000102030405060708090A0B0C8E", ":080010000D0E0F101112131464", ":00000001FF" };
                File.WriteAllLines(Path.Combine(dir, "in.hex"), hex);
                int maxaddr;
                byte[] memory;

                // Storing the program as a hex file before any program has been sent fails with
                // EC_FILE_NOT_FOUND.
                Assert.Equal(enErrorCode.EC_FILE_NOT_FOUND, smartStep.ReadVmProgramAndStoreAsHexFile(ADDR, Path.Combine(dir, "empty.hex")));
                Assert.Equal(enErrorCode.EC_OK, smartStep.SendHexFile(ADDR, Path.Combine(dir, "in.hex"), out maxaddr));
                Assert.Equal(0x18, maxaddr);
                // Four bytes read from VM address 0 are the program bytes 1 to 4, so VM memory
                // starts with the program and not with the length or spare bytes.
                Assert.Equal(enErrorCode.EC_OK, smartStep.ReadVmMem(ADDR, 0, 4, out memory));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, memory);
                Assert.Equal(enErrorCode.EC_OK, smartStep.ReadVmProgramAndStoreAsHexFile(ADDR, Path.Combine(dir, "out.hex")));
                // Reading the program back writes a hex file identical line for line to the one
                // sent, end record included.
                Assert.Equal(hex, File.ReadAllLines(Path.Combine(dir, "out.hex")));

                // program length 0x2000, more than the memory holds, then a record with a wrong checksum
                File.WriteAllLines(Path.Combine(dir, "bad.hex"), new[] { ":0400000020000000DC", ":0100040001FF" });
                // The record with the wrong checksum makes SendHexFile fail with
                // EC_CHECKSUM_ERROR.
                Assert.Equal(enErrorCode.EC_CHECKSUM_ERROR, smartStep.SendHexFile(ADDR, Path.Combine(dir, "bad.hex"), out maxaddr));
                // With the oversized program length in place, reading the program back is refused
                // with EC_INVALID_PARAMETER.
                Assert.Equal(enErrorCode.EC_INVALID_PARAMETER, smartStep.ReadVmProgramAndStoreAsHexFile(ADDR, Path.Combine(dir, "out.hex")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }

            Assert.Equal(enErrorCode.EC_OK, smartStep.VM_Control(ADDR, SmartStep.enVmControl.VM_START));
        }

        [Fact]
        public void Parameters_SendAndRequestByType()
        {
            ParameterInfo parameter;
            Assert.Equal(enP2ErrorCodes.P2_EC_NO_ERROR, smartStep.RequestParameter(ADDR, "version", 0, out parameter));
            Assert.Equal("SmartStep Simulation 1.0", parameter.value);

            // refoffset is an array of 5 entries. Element 2 is written as a signed 32-bit value
            // and reads back with its value and array size.
            Assert.Equal(enP2ErrorCodes.P2_EC_NO_ERROR, smartStep.SendParameter(ADDR, new ParameterInfo("refoffset[2]", enParameterType.DPT_S32, 2, -123456)));
            Assert.Equal(enP2ErrorCodes.P2_EC_NO_ERROR, smartStep.RequestParameter(ADDR, "refoffset[2]", 2, out parameter));
            Assert.Equal(-123456, parameter.value);
            Assert.Equal(5, parameter.arraySize);
            // Index 5 lies past the last of the 5 entries, so it is out of range.
            Assert.Equal(enP2ErrorCodes.P2_EC_PARAMETER_INDEX_OUT_OF_RANGE, smartStep.RequestParameter(ADDR, "refoffset", 5, out parameter));
            Assert.Equal(enP2ErrorCodes.P2_EC_PARMETER_NOT_FOUND, smartStep.RequestParameter(ADDR, "nosuch", 0, out parameter));
            // boardaddr accepts only its own type: 16-bit values, unsigned or signed, are refused,
            // and the unsigned 8-bit value below is taken.
            Assert.Equal(enP2ErrorCodes.P2_EC_PARAMETER_TYPE_MISMATCH, smartStep.SendParameter(ADDR, new ParameterInfo("boardaddr", enParameterType.DPT_U16, 0, (ushort)2)));
            Assert.Equal(enP2ErrorCodes.P2_EC_PARAMETER_TYPE_MISMATCH, smartStep.SendParameter(ADDR, new ParameterInfo("boardaddr", enParameterType.DPT_S16, 0, (short)-2)));

            // a new bus address: the board answers there from now on
            Assert.Equal(enP2ErrorCodes.P2_EC_NO_ERROR, smartStep.SendParameter(ADDR, new ParameterInfo("boardaddr", enParameterType.DPT_U8, 0, (byte)2)));
            // The board now answers at address 2, so the flash store and the read-back both go to
            // 2 instead of ADDR.
            Assert.Equal(enP2ErrorCodes.P2_EC_NO_ERROR, smartStep.StoreParameterToFlash(2));
            Assert.Equal(enP2ErrorCodes.P2_EC_NO_ERROR, smartStep.RequestParameter(2, "boardaddr", 0, out parameter));
            Assert.Equal((byte)2, parameter.value);
        }

        [Fact]
        public void DebugMessage_CarriesTextAndValue()
        {
            // The simulated board sends a text debug message with a value, and SmartStep passes it
            // on through OnDebugMessage.
            board.DebugOut("Zaehler", 42);
            DebugOutMessage message = Next(debugMessages);
            Assert.Equal(enDebugOutType.DO_TEXT_MSG, message.DebugOutType);
            Assert.Equal("Zaehler", message.Text);
            Assert.Equal(42u, message.Value);
        }

        [Fact]
        public void Errors_InvalidArgumentsNoAnswerUnknownCommandAndNoConnection()
        {
            uint position;
            ParameterInfo parameter;
            RS485_ErrorCounter counter;
            // Channels 6 and 0 and board addresses 33 and 0 are rejected with their own error
            // codes.
            Assert.Equal(enErrorCode.EC_INVALID_CHANNEL, smartStep.GetPosition(ADDR, 6, out position));
            Assert.Equal(enErrorCode.EC_INVALID_CHANNEL, smartStep.DriveRelative(ADDR, 0, SmartStep.enDirection.RIGHT, 10));
            Assert.Equal(enErrorCode.EC_INVALID_BOARD_ADDRESS, smartStep.GetPosition(33, 1, out position));
            Assert.Equal(enErrorCode.EC_INVALID_BOARD_ADDRESS, smartStep.WriteVmVariable(0, 1, 1));

            // no board at address 5: the board behind USB counts the unanswered transactions
            Assert.Equal(enErrorCode.EC_TIMEOUT, smartStep.GetPosition(5, 1, out position));
            Assert.Equal(enP2ErrorCodes.P2_EC_TIMEOUT, smartStep.RequestParameter(5, "version", 0, out parameter));
            Assert.Equal(enErrorCode.EC_OK, smartStep.ReadRs485ErrorCounter(ADDR, out counter));
            // Both unanswered requests are counted, the plain command and the parameter request,
            // giving 2; clearing the counter sets it back to 0.
            Assert.Equal(2, counter.TransactionTimeout);
            Assert.Equal(enErrorCode.EC_OK, smartStep.ClearRs485ErrorCounter(ADDR));
            smartStep.ReadRs485ErrorCounter(ADDR, out counter);
            Assert.Equal(0, counter.TransactionTimeout);

            // A raw command stream that the board does not know is answered with
            // EC_UNKNOWN_COMMAND.
            Assert.Equal(enErrorCode.EC_UNKNOWN_COMMAND, smartStep.WriteAndWaitForErrorcode(ADDR, new MemoryStream(new byte[] { 6, 1, 99 })));

            SmartStep notStarted = new SmartStep();
            try
            {
                // A SmartStep that was never started reports EC_NO_CONNECTION for plain commands,
                // VM access and parameter requests alike.
                Assert.Equal(enErrorCode.EC_NO_CONNECTION, notStarted.GetPosition(ADDR, 1, out position));
                Assert.Equal(enErrorCode.EC_NO_CONNECTION, notStarted.WriteVmVariable(ADDR, 1, 1));
                Assert.Equal(enP2ErrorCodes.P2_EC_NO_CONNECTION, notStarted.RequestParameter(ADDR, "version", 0, out parameter));
            }
            finally
            {
                // Stop runs in finally on the never-started instance and must return without
                // throwing.
                notStarted.Stop();
            }
        }
    }
}
