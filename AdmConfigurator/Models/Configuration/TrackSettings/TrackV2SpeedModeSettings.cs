using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.TrackSettings
{
    /// <summary>
    /// Настройки одного скоростного режима трека (TRACK modeIndex,angle,crosstrack)
    /// </summary>
    [ProtoContract(SkipConstructor = true)]
    internal class TrackV2SpeedModeSettings : ITrackV2SpeedModeSettings
    {
        /// <summary>
        /// Индекс скоростного режима
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Угол поворота
        /// </summary>
        public int Angle { get; set; }

        /// <summary>
        /// Отклонение от прямой
        /// </summary>
        public int Crosstrack { get; set; }

        /// <summary>
        /// Создает настройки скоростного режима
        /// </summary>
        /// <param name="index">Индекс скоростного режима</param>
        /// <param name="angle">Угол поворота</param>
        /// <param name="crosstrack">Отклонение от прямой</param>
        public TrackV2SpeedModeSettings(int index, int angle, int crosstrack)
        {
            // protobuf-net does not run this constructor on deserialization (SkipConstructor), so
            // these assignments apply only to instances created in code.
            Index = index;
            Angle = angle;
            Crosstrack = crosstrack;
        }
    }
}
