namespace AdmConfigurator.Models.SimSettings
{
    /// <summary>
    /// Предустановленные настройки точки доступа для некоторых операторов
    /// </summary>
    internal static class ApnOperatorPresets
    {
        /// <summary>
        /// Предустановленные настройки APN для известных операторов связи
        /// </summary>
        public static readonly ApnSettings[] Presets = {
            new ApnSettings(CelullarOperator.Unknown, string.Empty, string.Empty, string.Empty),
            new ApnSettings(CelullarOperator.Beeline, "m2m.beeline.ru", "beeline", "beeline"),
            new ApnSettings(CelullarOperator.Mts, "internet.mts.ru", "mts", "mts"),
            new ApnSettings(CelullarOperator.Megafon, "internet", "gdata", "gdata"),
            new ApnSettings(CelullarOperator.Tele2, "internet.tele2.ru", string.Empty, string.Empty),
            new ApnSettings(CelullarOperator.M2M_Express, "internet.emt.ee", string.Empty, string.Empty)
        };
    }
}
