/*
 * Preset for an ADM-only server: one address and port 20000.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа Omnicomm
    /// </summary>
    internal class OmnicomPreset : HostingPresetBase
    {
        /// <summary>
        /// EGTS, M2M and WIPS have no entry, so CheckProtocolSupport returns false for them and the
        /// port stays 20000.
        /// </summary>
        public OmnicomPreset()
            : base(HostingOperator.Omnicom, "omnicomm.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 }
                })
        {
        }
    }
}
