/*
 * Preset for the server a device carries from the factory: one address, ADM on port 20000 and EGTS
 * on port 20001.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Сервер, заданный в устройстве с завода
    /// </summary>
    internal class DefaultPreset : HostingPresetBase
    {
        /// <summary>
        /// Update(ProtocolType) finds no port for any other protocol and leaves the path as it is.
        /// </summary>
        public DefaultPreset()
            : base(HostingOperator.Default, "default.vendor.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 },
                    { ProtocolType.EGTS, 20001 }
                })
        {
        }
    }
}
