/*
 * Preset for an ADM-only server at one address on port 20000.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа Ruhavik
    /// </summary>
    internal class RuhavikPreset : HostingPresetBase
    {
        /// <summary>
        /// No other protocol has an entry, so the port stays 20000 and CheckProtocolSupport returns
        /// false for the rest.
        /// </summary>
        public RuhavikPreset()
            : base(HostingOperator.Ruhavik, "ruhavik.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 }
                })
        {
        }
    }
}
