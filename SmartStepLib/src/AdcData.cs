namespace SmartStepLib
{
    /// <summary>
    /// Holds raw bytes rather than 16-bit values, so the reader must pair bytes and pick the byte
    /// order.
    /// </summary>
    public class AdcData
    {
        //was uint16, but multiple answers are concatenated as bytes
        public byte[] data = new byte[512];
    }
}
