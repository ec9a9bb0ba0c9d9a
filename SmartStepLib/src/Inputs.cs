namespace SmartStepLib
{
    /// <summary>
    /// state of the digital inputs and error bits of a board, filled by SmartStep.ReadInput
    /// </summary>
    public class Inputs
    {
        public bool Input_1;
        public bool Input_2;
        public bool Input_3;
        public bool Input_4;
        public bool Input_5;
        public bool Input_6;
        public bool Input_7;
        public bool Input_8;
        /// <summary>
        /// true if the overcurrent fuse has tripped
        /// </summary>
        public bool OverCurrentFuse;
        /// <summary>
        /// true if the board is over temperature
        /// </summary>
        public bool OverTemp;
    }
}
