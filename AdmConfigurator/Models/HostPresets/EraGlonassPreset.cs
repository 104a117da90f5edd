/*
 * Preset whose server accepts EGTS only, on port 20001.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Система ЭРА-ГЛОНАСС: только EGTS
    /// </summary>
    internal class EraGlonassPreset : HostingPresetBase
    {
        /// <summary>
        /// With a single entry the starting port is 20001, and CheckProtocolSupport is false for
        /// every protocol except EGTS.
        /// </summary>
        public EraGlonassPreset()
            : base(HostingOperator.EraGlonass, "era-glonass.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.EGTS, 20001 }
                })
        {
        }
    }
}
