using System.Collections.Generic;

using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.TrackSettings {
  /// <summary>
  /// Данные об отправке трэков и телеметрии
  /// </summary>
  [ProtoContract]
  [ProtoInclude(107, typeof(TrackSettings))]
  internal interface ITrackSettings {
    /// <summary>
    /// Минимальную скорость движения, далее считается стоянкой
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    int MinimalMoveSpeed { get; set; }

    /// <summary>
    /// Минимальное абсолютное отклонение от первоначального курса трека
    /// </summary>
    [ProtoMember(2, IsRequired = true)]
    int Angle { get; set; }

    /// <summary>
    /// Минимальное расстояние по линии, соединящей конечные точки ранее проложенного трека
    /// </summary>
    [ProtoMember(3, IsRequired = true)]
    int Distance { get; set; }

    /// <summary>
    /// Максимальное ускорение модуля
    /// </summary>
    [ProtoMember(4, IsRequired = true)]
    int Acceleration { get; set; }

    /// <summary>
    /// Минимальный период записи телеметрии и трэков во время движения
    /// </summary>
    [ProtoMember(5, IsRequired = true)]
    int MovePeriod { get; set; }

    /// <summary>
    /// Минимальный период записи телеметрии и трэков во время стоянки
    /// </summary>
    [ProtoMember(6, IsRequired = true)]
    int StayPeriod { get; set; }

    /// <summary>
    /// Параметры категории "Статичность"
    /// </summary>
    [ProtoMember(7, IsRequired = true)]
    IStaticSettings StaticSettings { get; set; }

    /// <summary>
    /// Настройки по скоростям
    /// </summary>
    [ProtoMember(8, IsRequired = true, OverwriteList = true)]
    List<ITrackV2SpeedModeSettings> SpeedModeSettingsList { get; set; }

    /// <summary>
    /// Факт поставленного чекбокса "Не менять"
    /// </summary>
    [ProtoMember(9, IsRequired = true)]
    bool IsSpeedModeSettingsListEmpty { get; set; }
  }
}
