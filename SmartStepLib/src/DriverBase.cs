/*
 * Base transport whose virtual Open, Close and Write do nothing and return enErrorCode.EC_OK
 * unless a subclass overrides them.
 */
namespace SmartStepLib
{
    class DriverBase
    {
        public virtual enErrorCode Open(string communicationParameter)
        {
            return enErrorCode.EC_OK;
        }

        public virtual enErrorCode Close()
        {
            return enErrorCode.EC_OK;
        }

        public virtual enErrorCode Write(byte[] data)
        {
            return enErrorCode.EC_OK;
        }
    }
}
