namespace SmartStepLib
{
    /// <summary>
    /// contains information of the driver status
    /// </summary>
    public class DriveStatus
    {
        /// <summary>
        /// true if motor is on stop overdrive (special driving mode)
        /// </summary>
        public bool prefix_overdrive;
        /// <summary>
        /// true if motor is braking
        /// </summary>
        public bool break_bit;
        /// <summary>
        /// true if motor is on stop since emergency stop
        /// </summary>
        public bool prefix_emergency_stop;
        /// <summary>
        /// true if motor is referenced
        /// </summary>
        public bool is_referenced;
        /// <summary>
        /// true if motor is busy performing operations - currently not in use
        /// </summary>
        public bool busy1;
        /// <summary>
        /// Shares its enum with StallguardCoolstepInfo.RefDriveMode, so both report the same set of
        /// reference modes.
        /// </summary>
        public SmartStep.enReferenceDriveMode ref_drive_mode;

    }
}
