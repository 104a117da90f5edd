namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using System.Globalization;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа производителя: для русского языка - российский сервер, для остальных - международный
    /// </summary>
    internal class MelrizaPreset : HostingPresetBase
    {
        private const string RussianServerAddress = "monitoring.vendor.example";
        private const string InternationalServerAddress = "int.monitoring.vendor.example";

        /// <summary>
        /// Starts on the Russian address. Update then switches the address by language once a
        /// culture is given.
        /// </summary>
        public MelrizaPreset()
            : base(HostingOperator.Melriza, RussianServerAddress, new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 },
                    { ProtocolType.EGTS, 20001 }
                })
        {
        }

        /// <summary>
        /// Обновить под язык: сервер по языку программы
        /// </summary>
        public override void Update(CultureInfo culture)
        {
            // Only the two-letter code "ru" picks the Russian server. Any other language, such as
            // "en", gets the international one. The port is left unchanged.
            ServerPathSettings.Address = culture.TwoLetterISOLanguageName == "ru" ? RussianServerAddress : InternationalServerAddress;
        }
    }
}
