using System;

namespace SmartStepLib
{
    /// <summary>
    /// the error counter contain the number of errors occured while communicate via rs485 interface to the drivea
    /// </summary>
    public class RS485_ErrorCounter
    {
        /// <summary>
        /// 16-bit counters wrap back to zero after 65535, so a small value may hide many errors.
        /// </summary>
        public UInt16 TxBufferAllocation;
        public UInt16 CRC;
        public UInt16 RxOverrun;
        public UInt16 TransactionTimeout;
    }
}
