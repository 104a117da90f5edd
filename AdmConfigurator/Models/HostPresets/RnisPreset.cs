/*
 * Preset for a regional system whose server accepts EGTS only, on port 20001.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Региональная навигационно-информационная система (РНИС): только EGTS
    /// </summary>
    internal class RnisPreset : HostingPresetBase
    {
        /// <summary>
        /// Selecting ADM, M2M or WIPS leaves the port at 20001, and CheckProtocolSupport reports
        /// them as unsupported.
        /// </summary>
        public RnisPreset()
            : base(HostingOperator.Rnis, "rnis.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.EGTS, 20001 }
                })
        {
        }
    }
}
