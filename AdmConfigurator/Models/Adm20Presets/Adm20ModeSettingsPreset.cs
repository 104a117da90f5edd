using AdmConfigurator.Models.Configuration.SensorSettings.Adm20;

namespace AdmConfigurator.Models.Adm20Presets
{
  /// <summary>
  /// A preset pairs a short and a detailed description with one set of mode settings. All three
  /// properties can be freely reassigned.
  /// </summary>
  internal class Adm20ModeSettingsPreset: IAdm20ModeSettingsPreset
  {
    /// <summary>
    /// Краткое описание
    /// </summary>
    public string ShortDescription { get; set; }

    /// <summary>
    /// Подробное описание
    /// </summary>
    public string DetailedDescription { get; set; }

    /// <summary>
    /// Настройки режимов
    /// </summary>
    public IAdm20ModeSettings ModeSettings { get; set; }
  }
}
