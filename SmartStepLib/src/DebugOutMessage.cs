namespace SmartStepLib
{
    /// <summary>
    /// debug output of a board, passed with SmartStep.OnDebugMessage
    /// </summary>
    public class DebugOutMessage
    {
        public enDebugOutType DebugOutType;
        public string Text;
        public uint Value;
    }
}
