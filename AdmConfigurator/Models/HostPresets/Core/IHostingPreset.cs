/*
 * Gives a hosting operator and server path settings, refreshed through Update overloads for device
 * type, protocol and culture. It also checks whether a protocol is supported.
 */
namespace AdmConfigurator.Models.HostPresets.Core
{
    using System.Globalization;

    interface IHostingPreset
    {
        HostingOperator HostingOperator { get; }
        ServerPathSettings ServerPathSettings { get; }

        void Update(DeviceType deviceType);
        void Update(ProtocolType protocolType);
        void Update(CultureInfo culture);
        bool CheckProtocolSupport(ProtocolType protocolType);
    }
}
