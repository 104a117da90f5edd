/*
 * Preset whose server accepts only ADM, on port 20000.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа LiveGPSTracking
    /// </summary>
    internal class LiveGpsTracking : HostingPresetBase
    {
        /// <summary>
        /// A single entry fixes the port at 20000, and CheckProtocolSupport reports every other
        /// protocol as unsupported.
        /// </summary>
        public LiveGpsTracking()
            : base(HostingOperator.LiveGpsTracking, "livegpstracking.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 }
                })
        {
        }
    }
}
