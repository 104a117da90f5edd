/*
 * Contracts for a unit of work on one settings group: reading it from a device, writing it,
 * emitting it into an external text config, and verifying it. The three delegates match the
 * signatures of ReadAsync, WriteAsync and WriteToExternConfig, so those methods can be passed as
 * these delegates.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration
{
    internal delegate Task ReadActionDelegate(ICommandProcessor commandProcessor);

    internal delegate Task WriteActionDelegate(ICommandProcessor commandProcessor);
    
    internal delegate void WriteToExternConfigDelegate(List<string> configList, IFeatureMap featureMap);

    //Может показаться, что такое разделение неудобно, но оно необходимо для возможности работы с настройками в различных которых могут не поддерживаться устройствами

    internal interface IConfigurationActionSet
    {
        string SettingsGroupName { get; set; }

        IConfigurationSettingsGroup TargetConfigurationSettingsGroup { get; }

        Task ReadAsync(ICommandProcessor commandProcessor);

        Task WriteAsync(ICommandProcessor commandProcessor);

        void WriteToExternConfig(List<string> configList, IFeatureMap featureMap);

        /// <summary>
        /// Verify is asynchronous and receives the command processor, while CheckDataEquality
        /// compares against the other group with no device access.
        /// </summary>
        Task<bool> Verify(ICommandProcessor commandProcessor, IConfigurationSettingsGroup otherConfigurationSettingsGroup);

        bool CheckDataEquality(IConfigurationSettingsGroup otherConfigurationSettingsGroup);
    }
}
