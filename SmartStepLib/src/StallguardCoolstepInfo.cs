/*
 * Carries a driver's stallguard and smart-energy values, open-load, ground-short, standstill and
 * temperature flags, plus position, QDec and reference drive mode, as plain public fields with no
 * logic.
 */
namespace SmartStepLib
{
    /// <summary>
    /// Redefinition of SIP-flags contained within the driver_sate_t struct
    /// </summary>
    public class StallguardCoolstepInfo
    {
        public int StallguardValue;
        public int SmartEnergyValue;
        public bool OpenLoadA;
        public bool OpenLoadB;
        public bool GndShortA;
        public bool GndShortB;
        public bool StandStill;
        public bool OverTempPreWarn;
        public bool OverTemp;
        public bool StallGuardStatus;
        public uint Position;
        public uint QDec;
 


        /// <summary>
        /// Uses the same enum type as DriveStatus.ref_drive_mode.
        /// </summary>
        public SmartStep.enReferenceDriveMode RefDriveMode;
    }
}
