/*
 * Pairs a sensor index with its last temperature and maps that reading to a status, where two
 * reserved temperature values mark missing data or a sensor not yet polled.
 */
namespace AdmConfigurator.Models.Device.Commands.OneWire
{
    internal class OwTempSensorInfo
    {
        public const float OwTempNoData = -300f;
        public const float OwTempNotPolledYet = -301f;

        private float _temperature;

        public static OwSensorStatus GetOwStatusByTemperature(float temperature)
        {
            // Uses exact float comparison against the sentinels: -300 gives TempNoData, -301 gives
            // NotPolledYet, and any other value, including NaN, gives Ok.
            var tempNoData = temperature.CompareTo(OwTempNoData) == 0;
            var notPolledYet = temperature.CompareTo(OwTempNotPolledYet) == 0;
            if (!tempNoData && !notPolledYet)
            {
                return OwSensorStatus.Ok;
            }
            if (notPolledYet)
            {
                return OwSensorStatus.NotPolledYet;
            }

            return OwSensorStatus.TempNoData;
        }

        /// <summary>
        /// Recomputed from the current Temperature on every read, so setting Temperature updates
        /// it.
        /// </summary>
        public OwSensorStatus IsTempValid
        {
            get { return GetOwStatusByTemperature(_temperature); }
        }


        public float Temperature
        {
            get { return _temperature; }
            set { _temperature = value; }
        }

        public uint Index { get; }

        public OwTempSensorInfo(uint index, float temperature)
        {
            Index = index;
            Temperature = temperature;
        }
    }
}
