/*
 * Server preset for one hosting operator: a single address, ADM on port 20000 and EGTS on port
 * 20001.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа Axenta
    /// </summary>
    internal class AxentaPreset : HostingPresetBase
    {
        /// <summary>
        /// Any other protocol has no entry, so Update(ProtocolType) leaves the current port
        /// unchanged.
        /// </summary>
        public AxentaPreset()
            : base(HostingOperator.Axenta, "axenta.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 },
                    { ProtocolType.EGTS, 20001 }
                })
        {
        }
    }
}
