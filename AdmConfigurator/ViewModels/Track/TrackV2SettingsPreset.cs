using System.Linq;
using AdmConfigurator.Models.Configuration.TrackSettings;

namespace AdmConfigurator.ViewModels.Track
{
    /// <summary>
    /// Предустановка настроек трека V2: общие параметры и настройки трёх скоростных режимов.
    /// </summary>
    internal class TrackV2SettingsPreset
    {
        /// <summary>
        /// Length of the array built by the parameterless constructor; the other constructor
        /// accepts an array of any length.
        /// </summary>
        private const int SpeedModeCount = 3;

        /// <summary>
        /// Минимальная скорость движения, км/ч.
        /// </summary>
        public int MinSpeed { get; set; }

        /// <summary>
        /// Дистанция, м.
        /// </summary>
        public int Distance { get; set; }

        /// <summary>
        /// Ускорение, км/ч в секунду.
        /// </summary>
        public int Acceleration { get; set; }

        /// <summary>
        /// Настройки скоростных режимов, по индексу режима.
        /// </summary>
        public ITrackV2SpeedModeSettings[] SpeedModeSesttings { get; private set; }

        /// <summary>
        /// Пустая предустановка с нулевыми значениями всех режимов.
        /// </summary>
        public TrackV2SettingsPreset()
            : this(0, 0, 0, Enumerable.Range(0, SpeedModeCount)
                .Select(index => (ITrackV2SpeedModeSettings)new TrackV2SpeedModeSettings(index, 0, 0)).ToArray())
        {
        }

        /// <summary>
        /// Keeps the given array reference, so later changes to its elements show through this
        /// preset.
        /// </summary>
        public TrackV2SettingsPreset(int minSpeed, int distance, int acceleration, ITrackV2SpeedModeSettings[] speedModeSettings)
        {
            MinSpeed = minSpeed;
            Distance = distance;
            Acceleration = acceleration;
            SpeedModeSesttings = speedModeSettings;
        }

        /// <summary>
        /// Совпадают ли все значения предустановок.
        /// </summary>
        public bool Equals(TrackV2SettingsPreset other)
        {
            if (other == null)
            {
                return false;
            }

            // Speed modes are compared pairwise by position, on Angle and Crosstrack only; their
            // indexes are not compared. Differing lengths give false before Zip, which would
            // otherwise stop at the shorter array.
            return MinSpeed == other.MinSpeed
                   && Distance == other.Distance
                   && Acceleration == other.Acceleration
                   && SpeedModeSesttings.Length == other.SpeedModeSesttings.Length
                   && SpeedModeSesttings.Zip(other.SpeedModeSesttings,
                       (mode, otherMode) => mode.Angle == otherMode.Angle && mode.Crosstrack == otherMode.Crosstrack)
                       .All(equal => equal);
        }
    }
}
