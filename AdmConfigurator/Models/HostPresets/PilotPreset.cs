/*
 * Server preset that accepts ADM on port 20000 and EGTS on port 20001 at one address.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа Pilot
    /// </summary>
    internal class PilotPreset : HostingPresetBase
    {
        /// <summary>
        /// Switching between these two protocols moves the shared ServerPathSettings port; M2M and
        /// WIPS are not accepted.
        /// </summary>
        public PilotPreset()
            : base(HostingOperator.Pilot, "pilot.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 },
                    { ProtocolType.EGTS, 20001 }
                })
        {
        }
    }
}
