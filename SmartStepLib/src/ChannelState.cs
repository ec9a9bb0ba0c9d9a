namespace SmartStepLib
{
    /// <summary>
    /// contains the current state of a given channel
    /// </summary>
    public class ChannelState
    {
        /// <summary>
        /// true if the driver is ready for executing motion commands; a channel that has had no
        /// motion command yet is not moving, so it starts ready
        /// </summary>
        private bool _ready = true;
        /// <summary>
        /// true if last reference procedure was unsuccessfull
        /// </summary>
        private bool _referenceFailed;

        /// <summary>
        /// counter which shows a motors position
        /// </summary>
        private uint _position;

         /// <summary>
         /// Set from outside this class; nothing here checks it against ReferenceFailed, so both
         /// may be true at once.
         /// </summary>
         public bool Ready
         {
             get { return _ready; }
             set { _ready = value; }
         }
         /// <summary>
         /// Holds the outcome of the last reference procedure only; the ready message of a later
         /// run clears it.
         /// </summary>
         public bool ReferenceFailed
         {
             get { return _referenceFailed; }
             set { _referenceFailed = value; }
         }
        /// <summary>
        /// Unsigned counter, so it cannot hold negative positions; wrap-around is left to the
        /// caller.
        /// </summary>
        public uint Position
        {
            get { return _position; }
            set { _position = value; }
        }
    }
}
