/*
 * Operations that every settings group offers: initialization after a file load or during a device
 * read, and preparation of read, write-change, external-config and external-command steps, given a
 * list of action sets. Each call receives the device's feature map.
 */
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration
{
    internal interface IConfigurationSettingsGroup
    {
        void InitializeAfterLoadingFromFile(IFeatureMap featureMap, IConfiguration deviceConfiguration);

        void InitializeDuringReading(IFeatureMap featureMap);

        void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap);

        /// <summary>
        /// Receives the other group to compare against when preparing writes.
        /// </summary>
        void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap,
            IConfigurationSettingsGroup otherConfigurationSettingsGroup);

        void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap);
        void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command,
            IConfiguration otherConfiguration);
    }
}
