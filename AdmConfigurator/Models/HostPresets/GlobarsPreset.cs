/*
 * Preset for this operator's server: one address, ADM on port 20000 and EGTS on port 20001.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа Globars
    /// </summary>
    internal class GlobarsPreset : HostingPresetBase
    {
        /// <summary>
        /// Asking for M2M or WIPS makes CheckProtocolSupport return false and keeps the current
        /// port.
        /// </summary>
        public GlobarsPreset()
            : base(HostingOperator.Globars, "globars.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 },
                    { ProtocolType.EGTS, 20001 }
                })
        {
        }
    }
}
