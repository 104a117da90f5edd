using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Features;

namespace AdmConfigurator.Models.Configuration
{
    /// <summary>
    /// ConfigurationActionSet that offers the possibility to Verify against another ConfigurationActionSet with same concrete type and method for checking data equality. 
    /// </summary>
    /// <typeparam name="TOwner">The type of the object this ConfigurationActionSet belongs to. Same as the settings group with which this ConfigurationActionSet is associated</typeparam>
    internal class ConfigurationVerifiableActionSet<TOwner> : ConfigurationActionSet where TOwner : class
    {
        /// <summary>
        /// Will contain a method with ReadValuesFromDevice().
        /// </summary>
        private readonly ReadActionDelegate _readActionDelegate;

        /// <summary>
        /// Will contain a method with WriteValuesToExternConfig().
        /// </summary>
        private readonly WriteToExternConfigDelegate _writeToExternConfigDelegate;

        /// <summary>
        /// will contain a method that checks for equality between the source data and the target data.
        /// </summary>
        private readonly CheckDataEqualityDelegate<TOwner> _checkDataEqualityDelegate;

        /// <summary>
        /// Creates a new instance that sets all the delegates.
        /// </summary>
        /// <param name="writeAction">The delegate that will encapsulate a method with WriteValuesToDevice().</param>
        /// <param name="readActionDelegate">The delegate that will encapsulate a method with ReadValuesFromDevice(ICommandProcessor commandProcessor).</param>
        /// <param name="writeToExternConfigDelegate">The delegate that will encapsulate a method with WriteValuesToExternConfig().</param>
        /// <param name="checkDataEqualityDelegate">The delegate that will encapsulate a method for checking for equality between the source data and the target data.</param>
        /// <param name="settingsGroupName">The name of the settings group this ConfigurationActionSet will belong to.</param>
        public ConfigurationVerifiableActionSet(WriteActionDelegate writeAction, ReadActionDelegate readActionDelegate, WriteToExternConfigDelegate writeToExternConfigDelegate, CheckDataEqualityDelegate<TOwner> checkDataEqualityDelegate, string settingsGroupName)
            : base(writeAction, settingsGroupName)
        {
            _writeToExternConfigDelegate = writeToExternConfigDelegate;
            _readActionDelegate = readActionDelegate;
            _checkDataEqualityDelegate = checkDataEqualityDelegate;

            // The order of these checks decides the target. Each non-null delegate overwrites the
            // previous assignment, so the equality delegate's target wins over the read
            // delegate's, which wins over the extern-config delegate's. A target that is not an
            // IConfigurationSettingsGroup, or a static method's null target, also overwrites with
            // null.
            if (_writeToExternConfigDelegate != null)
            {
                TargetConfigurationSettingsGroup = _writeToExternConfigDelegate.Target as IConfigurationSettingsGroup;
            }

            if (_readActionDelegate != null)
            {
                TargetConfigurationSettingsGroup = _readActionDelegate.Target as IConfigurationSettingsGroup;
            }

            if (_checkDataEqualityDelegate != null)
            {
                TargetConfigurationSettingsGroup = _checkDataEqualityDelegate.Target as IConfigurationSettingsGroup;
            }
        }

        /// <summary>
        /// Invokes the method that encapsulates ReadValuesFromDevice(ICommandProcessor commandProcessor).
        /// </summary>
        /// <param name="commandProcessor">Will be passed to the ReadValuesFromDevice(ICommandProcessor commandProcessor) method.</param>
        public override async Task ReadAsync(ICommandProcessor commandProcessor)
        {
            // This call has no null check, so it requires that a read delegate was supplied.
            await _readActionDelegate(commandProcessor);
        }

        /// <summary>
        /// Invokes the method that encapsulates the WriteValuesToExternConfig() method.
        /// </summary>
        /// <param name="configList">The list of ext. commands that will be passed to the WriteValuesToExternConfig().</param>
        /// <param name="featureMap">The featurMap that will be passed to the WriteValuesToExternConfig().</param>
        public override void WriteToExternConfig(List<string> configList, IFeatureMap featureMap)
        {
            // This call has no null check, so it requires that an extern-config delegate was
            // supplied.
            _writeToExternConfigDelegate(configList, featureMap);
        }

        /// <summary>
        /// Performs the read action if its delegate is defined, and then checks the data against the given ConfigurationSettingsGroup.
        /// </summary>
        /// <param name="commandProcessor">Will be passed to the ReadValuesFromDevice(ICommandProcessor commandProcessor) method.</param>
        /// <param name="otherConfigurationSettingsGroup">The other ConfigurationSettingsGroup, that needs to be verified, that will be passed to CheckDataEquality.</param>
        /// <returns>Returns the result of CheckDataEquality.</returns>
        public override async Task<bool> Verify(ICommandProcessor commandProcessor, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // The read comes first so that the comparison runs on values just fetched from the
            // device. Without a read delegate, the group's current in-memory values are compared.
            if (_readActionDelegate != null)
            {
                await _readActionDelegate(commandProcessor);
            }
            
            return CheckDataEquality(otherConfigurationSettingsGroup);
        }

        /// <summary>
        /// If the delegate method is not defined return true.
        /// If the delegate is defined and the passed ConfigurationSettingsGroup is not null and can be casted to the concrete type TOwner,
        /// passes the casted ConfigurationSettingsGroup to the delegate method and returns its result,
        /// else return false;
        /// </summary>
        /// <param name="otherConfigurationSettingsGroup">The other settings group to which to compare the settings group which this action set belongs to.</param>
        /// <returns>Depending on delegate definition.</returns>
        public override bool CheckDataEquality(IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            // With no equality check supplied, verification always passes, even for a null or
            // foreign settings group.
            if (_checkDataEqualityDelegate == null)
                return true;

            if (otherConfigurationSettingsGroup != null)
            {
                // The "as" cast yields null when the other group has a different concrete type, so
                // groups of unrelated types never compare equal.
                var settingsGroup = otherConfigurationSettingsGroup as TOwner;
                if (settingsGroup != null)
                {
                    return _checkDataEqualityDelegate(settingsGroup);
                }
            }

            // This is reached for a null group or a type mismatch. Only a defined delegate
            // receiving a TOwner can return true here.
            return false;
        }
    }
}
