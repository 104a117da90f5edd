/*
 * Server preset that accepts ADM on port 20000 and WIPS on port 20002, but not EGTS.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа Wialon
    /// </summary>
    internal class WialonPreset : HostingPresetBase
    {
        /// <summary>
        /// Choosing WIPS moves the shared path to port 20002; choosing EGTS or M2M keeps the
        /// previous port.
        /// </summary>
        public WialonPreset()
            : base(HostingOperator.Wialon, "wialon.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 },
                    { ProtocolType.WIPS, 20002 }
                })
        {
        }
    }
}
