/*
 * Holds the four beacon timing intervals.
 */
namespace AdmConfigurator.Models.Device.Commands.BeaconMode
{
    internal class BeaconTimeSettings
    {
        /// <summary>
        /// Must equal the number of interval properties, because BeaconTimeCommand rejects answers
        /// without exactly this many numbers.
        /// </summary>
        public const int TotalSettingsCount = 4;

        public uint MinActivityTime
        {
            get;
            set;
        }

        public uint MaxActivityTime
        {
            get;
            set;
        }

        public uint SuccessSleepTime
        {
            get;
            set;
        }

        public uint ErrorSleepTime
        {
            get;
            set;
        }
    }
}
