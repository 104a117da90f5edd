namespace AdmConfigurator.Models.AnalogInputs
{
  /// <summary>
  /// Конфигурация аналогового входа
  /// </summary>
  internal class AnalogInputConfiguration:IAnalogInputConfiguration
  {
    /// <summary>
    /// Минимально возможное значение аналогового входа
    /// </summary>
    public int Minimum { get; private set; }

    /// <summary>
    /// Максимально возможное значение аналогового входа
    /// </summary>
    public int Maximum { get; private set; }

    /// <summary>
    /// Нейтральная или False граница нижнего значения входа по умолчанию
    /// </summary>
    public int FalseLowerDefaultValue { get; private set; }

    /// <summary>
    /// Нейтральная или False граница верхнего значения входа по умолчанию
    /// </summary>
    public int FalseUpperDefaultValue { get; private set; }

    /// <summary>
    /// True граница нижнего значения входа по умолчанию
    /// </summary>
    public int TrueLowerDefaultValue { get; private set; }

    /// <summary>
    /// True граница верхнего значения входа по умолчанию
    /// </summary>
    public int TrueUpperDefaultValue { get; private set; }

    /// <summary>
    /// Minimum is always 0. The False range starts at Minimum and the True range ends at Maximum,
    /// so only the two inner bounds vary. For example, maximum 6600, falseUpper 2000 and trueLower
    /// 4000 give False 0–2000 and True 4000–6600.
    /// </summary>
    public AnalogInputConfiguration(int maximum, int falseUpperDefaultValue, int trueLowerDefaultValue)
    {
      Minimum = 0;
      Maximum = maximum;

      // Copies Minimum, so this must stay after Minimum is assigned.
      FalseLowerDefaultValue = Minimum;
      FalseUpperDefaultValue = falseUpperDefaultValue;
      TrueLowerDefaultValue = trueLowerDefaultValue;
      // Copies Maximum, so this must stay after Maximum is assigned.
      TrueUpperDefaultValue = Maximum;
    }

  }
}
