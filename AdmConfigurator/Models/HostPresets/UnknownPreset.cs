namespace AdmConfigurator.Models.HostPresets
{
    using System.Collections.Generic;
    using AdmConfigurator.Models.HostPresets.Core;

    /// <summary>
    /// Сервер, заданный пользователем: адрес и порт вводятся вручную, принимается любой протокол
    /// </summary>
    internal class UnknownPreset : HostingPresetBase
    {
        /// <summary>
        /// All four protocols are listed so any of them can be selected. The address and port then
        /// come from the user.
        /// </summary>
        public UnknownPreset()
            : base(HostingOperator.Unknown, "", new Dictionary<ProtocolType, int>
                {
                    { ProtocolType.ADM, 0 },
                    { ProtocolType.EGTS, 0 },
                    { ProtocolType.M2M, 0 },
                    { ProtocolType.WIPS, 0 }
                })
        {
        }
    }
}
