/*
 * Groups the host and protocol settings of one server by its index. Protocol settings exist only
 * for server 0, and all other servers get null.
 */
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;
using Peldevio.Localization;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.ServerSettings
{
    class ServerSettings : ConfigurationSettingsGroupBase, IServerSettings, IIndexedConfigurationSettingsGroup
    {
        public int ServerIndex { get; set; }

        public HostSettings.IHostSettings HostSettings { get; set; }
        [FeatureRequirement(FeatureType.ProtocolConfiguration)]
        public ProtocolSettings.IProtocolSettings ProtocolSettings { get; set; }

        public int ElementIndex => ServerIndex;

        /// <summary>
        /// A call with no arguments binds to this overload rather than to the one with an optional
        /// parameter, so both sub-settings stay null.
        /// </summary>
        public ServerSettings() { }

        public ServerSettings(int serverIndex = 0)
        {
            ServerIndex = serverIndex;

      HostSettings = new HostSettings.HostSettings(ServerIndex);
      ProtocolSettings = ConstructProtocolSettingsForAllServers(serverIndex);
    }

    /// <summary>
    /// For example, index 0 yields a new instance, while index 1 yields null.
    /// </summary>
    private static ProtocolSettings.ProtocolSettings ConstructProtocolSettingsForAllServers(int serverIndex)
    {
      return serverIndex > 0 ? null : new ProtocolSettings.ProtocolSettings();
    }
  }
}
