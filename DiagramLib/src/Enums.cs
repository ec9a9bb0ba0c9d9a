/*
 * Shared enumerations, a delegate type that returns a device list, and fixed layout sizes in
 * pixels for drawing elements, connectors, comments and states on a grid.
 */
using System.Collections.Generic;


namespace DiagramLib
{
    public enum enAlign { AlignLeft = 0, AlignRight, }
    public enum enBase { BaseDecimal = 0, BaseHex = 1}
    /// <summary>
    /// DialogIoOperations.SetGui switches on these two board values.
    /// </summary>
    public enum enBoardType { SmartStep_BackPack = 0, SmartStep_HPLP = 1 }
    public delegate List<SmartStepDeviceInfo> delegateGetDevices();

    public enum enCompileMode { Release=0, Debug=1, FPGA=2 }

    public static class GraphConstants 
    { 
        public const int CornerSize = 4;
        public const int GridSize = 15;
        public const int ConnectorSize = 6;
        public const int X_OFFSET = 150;
        public const int ELEMENTSPACING_Y = 20;
        public const int ELEMENTSPACING_X = 40;
        public const int TEXTLABELFRAMETHICKNESS = 0;
        public const int COMMENT_LABEL_WIDTH = 100;
        public const int COMMENT_LABEL_SPACING = 10;
        public const int StateDiameter = 80;
    }
}
