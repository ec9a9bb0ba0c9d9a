namespace SmartStepLib
{
    /// <summary>
    /// Plain holder for one received answer; rxFlag is never set here, callers set and clear it.
    /// </summary>
    public class MasterResponse
    {
        /// <summary>
        /// could be uesd to check if an response was receivede within a protocol
        /// </summary>
        public bool rxFlag;
        public byte request_command;
        public SmartStep.enTelegramType telegramType;
        /// <summary>
        /// Number of valid bytes in data; anything past len is leftover content.
        /// </summary>
        public int len;
        //contains the response (with command_info not removed)
        public byte[] data = new byte[512];
    }
}
