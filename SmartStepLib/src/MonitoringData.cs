namespace SmartStepLib
{
    /// <summary>
    /// container for monitoring data of the STEP drivers
    /// </summary>
    public class MonitoringData
    {
        //length 4 unit
        public uint power_on_time;
        //length 4
        public uint number_of_overtemps;
        //length 4
        public float peak_temp;
        //length 4 
        public float max_voltage;
        //length 4
        public float min_voltage;
        //length 4
        public uint number_of_voltage_errors;
        //length 8
        public ulong motor_drive_time;
        //length 2
        public ushort number_of_fuse_trips;
        /// <summary>
        /// Has no length note like the fields above, so it is not part of the listed byte layout.
        /// </summary>
        public uint number_of_overtemp_pw;
    }
}
