using System;
using System.Windows.Forms;

namespace DiagramLib
{
    #region Enumerations

    /// <summary>
    /// Enumeration of mathematic and logic operation
    /// </summary>
    public enum enMathLogicOperators
    {
        /// <summary>
        /// Members take the default values 0, 1, 2 and up in declaration order, so inserting or
        /// reordering shifts every later value stored or compared as a number.
        /// </summary>
        Addition,
        Subtration,
        Multiplikation,
        Division,

        /// <summary>
        /// The bitwise operators follow the four arithmetic ones, so AND is 4 and Shift_Right is 8.
        /// </summary>
        AND,
        OR,
        EXOR,

        Shift_Left,
        Shift_Right,
    }

    /// <summary>
    /// Enumeration of decision comparison operators
    /// </summary>
    public enum enDecisionOperator
    {
        /// <summary>
        /// EQUAL is 0, the default value, so a newly created decision compares for equality until
        /// set.
        /// </summary>
        EQUAL,
        NOT_EQUAL,
        LOWER,
        HIGHER,
        LOWER_OR_EQUAL,
        HIGHER_OR_EQUAL
    }

    /// <summary>
    /// Enumeration of decision source item type
    /// </summary>
    public enum enDecisionSoureItemType
    {
        GLOBAL_VAR,
        INPUT,
        SYSTEM_STATE
    }

    /// <summary>
    /// Enumeration of messageboxe icons
    /// </summary>
    public enum enMessageIcon
    {
        None,
        Warning,
        Error,
        Success
    }

    /// <summary>
    /// Variable type enumeration
    /// </summary>
    public enum enVariableType
    {
        /// <summary>
        /// BOOL is 0 and UNSIGNED_32 is 2; adding a type means adding its member after the existing
        /// ones to keep these values.
        /// </summary>
        BOOL,
        BYTE,
        UNSIGNED_32,
    }

    /// <summary>
    /// Enumeration for number type
    /// </summary>
    public enum enNumberType
    {
        NtUnsigned,
        NtSigned
    }

    /// <summary>
    /// Enumeration of direction
    /// </summary>
    public enum enDirection
    {
        Left,
        Right
    }

    /// <summary>
    /// Enumeration for reference mode
    /// </summary>
    public enum enReferenceMode
    {
        /// <summary>
        /// None is 0, so a default value means no reference mode is chosen.
        /// </summary>
        None,
        Initiator,
        Stallguard,
        MechanicStop
    }

    /// <summary>
    /// Enumeration for system and drive state
    /// </summary>
    public enum enSystemAndDriveState
    {
        REFERENCE_MOVE_OK,
        DRIVE_READY,
        COUNTER_INTERN,
        COUNTER_EXTERN
    }
    public enum enOperationFunction
    {
        ofReadDigInput, 
        ofSetDigOutput, 
        ofReadAnalogInput
    }

    /// <summary>
    /// Enumeration for digital inputs
    /// </summary>
    public enum enDigitalInput
    {
        /// <summary>
        /// INPUT_1 has the value 0, so the input number is the value plus one.
        /// </summary>
        INPUT_1,
        INPUT_2,
        INPUT_3,
        INPUT_4,
        INPUT_5,
        INPUT_6,
        INPUT_7,
        INPUT_8
    }

    /// <summary>
    /// Enumeration for time timers
    /// </summary>
    public enum enTimers
    {
        /// <summary>
        /// TIMER_1 has the value 0, so the timer number is the value plus one.
        /// </summary>
        TIMER_1,
        TIMER_2,
        TIMER_3,
        TIMER_4
    }

    /// <summary>
    /// Enumeration for panel width side
    /// </summary>
    public enum enPathWidthSide
    {
        All,
        Left,
        Right,
    }

    /// <summary>
    /// Enumeraion of loop mode type
    /// </summary>
    public enum enLoopMode
    {
        INFINITE,
        NUMBER_LOOPS,
        CONDITION
    }

    /// <summary>
    /// Enumeraion of loop test position
    /// </summary>
    public enum enLoopTestPosition
    {
        HEAD,
        TAIL
    }

    /// <summary>
    /// Flags for dialog boxes of variable choosing which allows the restriction of shown entities
    /// </summary>
    [Flags]
    public enum enDialogChooseEditVarViews
    {
        /// <summary>
        /// ALL is 0, so testing it with HasFlag is always true; compare for equality instead. The
        /// other members are single bits and can be combined, for example VARS | TIMERS gives 0x09.
        /// </summary>
        ALL = 0,
        VARS = 0x01,
        INPUTS = 0x02,
        CONSTANTS = 0x04,
        TIMERS = 0x08,
        STATES = 0x10
    }

    /// <summary>
    /// Connection point type
    /// </summary>
    public enum enConnectionPointType
    {
        CPT_INPUT,
        CPT_OUTPUT
    }

    /// <summary>
    /// Connection point position
    /// </summary>
    public enum enConnectionPointPosition
    {
        TOP,
        LEFT,
        RIGHT,
        BOTTOM
    }

    #endregion Enumerations
}
