/*
 * Preset whose server takes three protocols at one address: ADM on port 20000, EGTS on port 20001
 * and M2M on port 20003.
 */
namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Платформа ГЛОНАСССофт
    /// </summary>
    internal class GlonassSoftPreset : HostingPresetBase
    {
        /// <summary>
        /// WIPS has no entry here, so CheckProtocolSupport rejects it and Update(ProtocolType)
        /// leaves the port unchanged.
        /// </summary>
        public GlonassSoftPreset()
            : base(HostingOperator.GlonassSoft, "glonasssoft.example", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 20000 },
                    { ProtocolType.EGTS, 20001 },
                    { ProtocolType.M2M, 20003 }
                })
        {
        }
    }
}
