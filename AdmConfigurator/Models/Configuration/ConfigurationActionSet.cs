using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration
{
    /// <summary>
    /// This class wraps a concrete method, encapsulated in a delegate, with some kind of logic, and provides an unified interface to access that method.
    /// Instances of this clas are put inside a list of ConfigurationActionSet, and are then processed by different parts of this software.
    /// This class can be used directly for instance with WriteAction delegate that point to WriteValuesToDevice().
    /// This is used when it is not known in advance the logic for getting the data from the source, or the logic for putting the data to the target.
    /// </summary>
    internal class ConfigurationActionSet : IConfigurationActionSet
    {
        /// <summary>
        /// Will contain a method with WriteValuesToDevice().
        /// </summary>
        private readonly WriteActionDelegate _writeAction;

        /// <summary>
        /// Will contain a method with ReadValuesFromDevice(ICommandProcessor commandProcessor).
        /// </summary>
        private readonly ReadActionDelegate _readAction;

        /// <summary>
        /// Will contain a method with WriteValuesToExternConfig().
        /// </summary>
        private readonly WriteToExternConfigDelegate _writeToExternConfig;

        /// <summary>
        /// This property contains the name of the group of settings to which this ConfigurationActionSet belongs to.
        /// The settings group name is set to this ConfigurationActionSet object via the call to the protected ConfigurationActionSet constructor.
        /// This way we have many ConfigurationActionSet objects belonging to a single group of settings.
        /// </summary>
        public string SettingsGroupName { get; set; }

        /// <summary>
        /// Set from the Target of whichever delegate the constructor received, which is the
        /// instance a method delegate was bound to. It stays null when the delegate is null, when
        /// the method is static, or when that instance is not an IConfigurationSettingsGroup, such
        /// as the closure object of a lambda.
        /// </summary>
        public IConfigurationSettingsGroup TargetConfigurationSettingsGroup { get; protected set; }

        /// <summary>
        /// This constructor is used to set the settings group name value, for use by other constructors.
        /// </summary>
        /// <param name="settingsGroupName">The name of the settings group to which this ConfigurationActionSet belongs to.</param>
        protected ConfigurationActionSet(string settingsGroupName)
        {
            SettingsGroupName = settingsGroupName;
        }

        /// <summary>
        /// Creates a ConfigurationActionSet instance that sets the WriteAction delegate properly and the settings group name value.
        /// </summary>
        /// <param name="writeAction">Will contain a method with WriteValuesToDevice().</param>
        /// <param name="settingsGroupName">The name of the settings group to which this ConfigurationActionSet belongs to.</param>
        public ConfigurationActionSet(WriteActionDelegate writeAction, string settingsGroupName)
            : this(settingsGroupName)
        {
            // Each public constructor fills only one of the three delegates. The other two stay
            // null, so their matching methods do nothing on this instance.
            _writeAction = writeAction;

            if (writeAction != null)
            {
                TargetConfigurationSettingsGroup = _writeAction.Target as IConfigurationSettingsGroup;
            }
        }

        /// <summary>
        /// Creates a ConfigurationActionSet instance that sets the ReadAction delegate properly and the settings group name value.
        /// </summary>
        /// <param name="readAction">Will contain a method with ReadValuesFromDevice(ICommandProcessor commandProcessor).</param>
        /// <param name="settingsGroupName">The name of the settings group to which this ConfigurationActionSet belongs to.</param>
        public ConfigurationActionSet(ReadActionDelegate readAction, string settingsGroupName)
            : this(settingsGroupName)
        {
            _readAction = readAction;

            if (_readAction != null)
            {
                TargetConfigurationSettingsGroup = _readAction.Target as IConfigurationSettingsGroup;
            }
        }

        /// <summary>
        /// Creates a ConfigurationActionSet instance that sets the WriteToExternConfig delegate properly and the settings group name value.
        /// </summary>
        /// <param name="writeToExternConfig">Will contain a method with WriteValuesToExternConfig().</param>
        /// <param name="settingsGroupName">The name of the settings group to which this ConfigurationActionSet belongs to.</param>
        public ConfigurationActionSet(WriteToExternConfigDelegate writeToExternConfig, string settingsGroupName)
            : this(settingsGroupName)
        {
            _writeToExternConfig = writeToExternConfig;

            if (_writeToExternConfig != null)
            {
                TargetConfigurationSettingsGroup = _writeToExternConfig.Target as IConfigurationSettingsGroup;
            };
        }
        
        /// <summary>
        /// Only performes a READ command on the device. It calls the method encapsulated in the ReadActionDelegate delegate.
        /// Can be overridden in derived classes to perform multiple CMD instead of just one if defined in the ReadActionDelegate.
        /// </summary>
        /// <remarks>
        /// In this class this method invokes the delegate method only if the delegate is not null.
        /// </remarks>
        /// <param name="commandProcessor">Will be passed to the CMD processing method.</param>
        public virtual async Task ReadAsync(ICommandProcessor commandProcessor)
        {
            // A null delegate makes the read a completed no-op rather than an error.
            if (_readAction != null)
            {
                await _readAction(commandProcessor);
            }
        }

        /// <summary>
        /// Only performs an WRITE OF EXT COMMANDS command, that is, stores the ext commands that are used when configuring the device
        /// with all the settings in this group. It calls the method encapsulated in the WriteToExternConfig delegate.
        /// Can be overridden in derived classes to perform multiple WRITE OF EXT COMMANDS instead of just one if defined in the WriteToExternConfig delegate.
        /// </summary>
        /// <remarks>
        /// In this class this method invokes the delegate method only if the delegate is not null.
        /// </remarks>
        /// <param name="configList">The list of ext commands to which new ext commands need to be added.</param>
        /// <param name="featureMap">The featureMap that will be used for checking if the device has some feature essential for this logic.</param>
        public virtual void WriteToExternConfig(List<string> configList, IFeatureMap featureMap)
        {
            if (_writeToExternConfig != null)
            {
                _writeToExternConfig(configList, featureMap);
            }
        }

        /// <summary>
        /// Only performes a WRITE command to device. It calls the method encapsulated in the WriteActionDelegate delegate.
        /// </summary>
        /// <remarks>
        /// In this class this method invokes the delegate method only if the delegate is not null.
        /// </remarks>
        /// <param name="commandProcessor">Will be passed to the CMD processing method.</param>
        public async Task WriteAsync(ICommandProcessor commandProcessor)
        {
            // Unlike ReadAsync and WriteToExternConfig this method is not virtual, so derived sets
            // cannot change how the write delegate is run.
            if (_writeAction != null)
            {
                await _writeAction(commandProcessor);
            }
        }

        /// <summary>
        /// The base version always reports true; only derived sets that override it give a real
        /// verification result.
        /// </summary>
        public virtual Task<bool> Verify(ICommandProcessor commandProcessor, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            return Task.Run(() => true);
        } 
        
        /// <summary>
        /// Always true here, so AddActionSetIfHasChanges never adds a plain ConfigurationActionSet;
        /// only sets that override this can report a difference.
        /// </summary>
        public virtual bool CheckDataEquality(IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            return true;
        }
    }
}
