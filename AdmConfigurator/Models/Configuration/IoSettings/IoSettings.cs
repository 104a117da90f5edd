/*
 * Holds a device's I/O configuration: pulse input modes, analog input settings, output states and
 * a one-wire state. The constructor builds action sets once, and PrepareRead, PrepareWriteChanges
 * and PrepareConfigList choose which of them to queue based on the device's feature map. The
 * queued sets then call the private read, write and prepare methods with a command processor or a
 * list of config strings. ReadOutputsAsync and SetExternalCommand depend on _isMultipleOutputsV2,
 * which is set only in PrepareRead, so PrepareRead should run before them.
 */
using System.Collections.Generic;
using System.Linq;
// ReSharper disable CheckNamespace

using System.Threading.Tasks;
// ReSharper disable CheckNamespace

namespace AdmConfigurator.Models.Configuration.IoSettings
{
    using Device;
    using Device.Commands;
    using Device.Commands.Core;
    using Device.Commands.Outputs;
    using Device.Commands.OneWire;
    using Device.Features;

    class IoSettings : ConfigurationSettingsGroupBase, IIoSettings
    {
        public List<PulseInputMode> PulseInputModes { get; set; }
        public List<IAnalogInputSettings> AnalogInputs { get; set; }
        public List<bool> OutputsStates { get; set; }
        public int IbuttonState { get; set; }
        /// <summary>
        /// Set to true by PrepareRead when the device reports the multiple-outputs feature and
        /// never set back to false here; it selects the OutputCommand format for reading and
        /// parsing outputs.
        /// </summary>
        private bool _isMultipleOutputsV2;

        /// <summary>
        /// A verifiable set that combines writing, reading, building a config line and an equality
        /// check for pulse inputs.
        /// </summary>
        private readonly IConfigurationActionSet _pulseInputsActionSet;
        private readonly IConfigurationActionSet _outputsActionSet;
        private readonly IConfigurationActionSet _iButtonActionSet;
        /// <summary>
        /// Only builds output lines for an external config through PrepareOutputCommandAsync;
        /// outputs are never written to the device directly here.
        /// </summary>
        private readonly IConfigurationActionSet _outputsReadAndWriteConfigActionSet;

        #region IIOSettings

        /// <summary>
        /// The getter treats null and an empty list alike. Setting true clears an existing list but
        /// leaves null as null, and setting false does nothing.
        /// </summary>
        public bool IsPulseInputModesEmpty
        {
            get { return PulseInputModes == null || PulseInputModes.Count == 0; }
            set
            {
                if (value)
                {
                    PulseInputModes?.Clear();
                }
            }
        }

        public bool IsAnalogInputsEmpty
        {
            get { return AnalogInputs == null || AnalogInputs.Count == 0; }
            set
            {
                if (value)
                {
                    AnalogInputs?.Clear();
                }
            }
        }

        public bool IsOutputsStatesEmpty
        {
            get { return OutputsStates == null || OutputsStates.Count == 0; }
            set
            {
                if (value)
                {
                    OutputsStates?.Clear();
                }
            }
        }

        /// <summary>
        /// Zero counts as "empty", so a read state of 0 is indistinguishable from no state.
        /// </summary>
        public bool IsIbuttonStateEmpty
        {
            get { return IbuttonState == 0; }
            set
            {
                if (value)
                {
                    IbuttonState = 0;
                }
            }
        }

        #endregion

        public IoSettings()
        {
            // Starting with null lists makes PrepareWriteChanges, PrepareImpulseCommandAsync and
            // SetExternalCommand skip pulse inputs until they are read or assigned.
            PulseInputModes = null;
            OutputsStates = null;
            IbuttonState = 0;
            AnalogInputs = new List<IAnalogInputSettings>();
            SettingsGroupName = ConfigurationSettingGroupNames.PulseInputsSettingsGroupName;

            _pulseInputsActionSet = CreateVerifiableActionSet<IoSettings>(WritePulseInputsAsync, ReadPulseInputsAsync, 
                PrepareImpulseCommandAsync, CheckPulseInputsEquality);
            _outputsActionSet = CreateReadActionSet(ReadOutputsAsync);
            _iButtonActionSet = CreateReadActionSet(ReadIbuttonAsync);
            _outputsReadAndWriteConfigActionSet = CreateWriteToExternConfigActionSet(PrepareOutputCommandAsync);
        }

        /// <summary>
        /// Rebuilds the list with one entry per analog input, indexed from zero; a count of 3
        /// yields indices 0, 1 and 2.
        /// </summary>
        private void InitializeAnalogInputs(IFeatureMap featureMap)
        {
            AnalogInputs.Clear();
            for (var i = 0; i < featureMap.AnalogInputsCount; i++)
            {
                AnalogInputs.Add(new AnalogInputSettings(i));
            }
        }

        public override void InitializeAfterLoadingFromFile(IFeatureMap featureMap, IConfiguration deviceConfiguration)
        {
            // The base initialization is also inside this check, so it runs only when the loaded
            // file supplied no analog inputs.
            if (AnalogInputs.Count == 0)
            {
                InitializeAnalogInputs(featureMap);
                base.InitializeAfterLoadingFromFile(featureMap, deviceConfiguration);
            }
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // Analog settings are recreated on every read, which discards any previous entries
            // before the base class queues its own sets.
            InitializeAnalogInputs(featureMap);
            base.PrepareRead(actionSetList, featureMap);
            
            if (featureMap.PulseInputsCount > 0)
            {
                actionSetList.Add(_pulseInputsActionSet);
            }
            if (featureMap.OutputsCount > 0)
            {
                actionSetList.Add(_outputsActionSet);
            }
            // Recorded here for later use by ReadOutputsAsync and SetExternalCommand, which are
            // not called from this method.
            if (featureMap.HasFeature(FeatureType.MultipleOutputsV2Feature))
            {
                _isMultipleOutputsV2 = true;
            }
            if (featureMap.HasFeature(FeatureType.OneWire))
            {
                actionSetList.Add(_iButtonActionSet);
            }
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            // Pulse inputs are considered only when their modes are known and the device has pulse
            // inputs; the other group is passed on for the change check.
            if (PulseInputModes != null && featureMap.PulseInputsCount > 0)
            {
                AddActionSetIfHasChanges(_pulseInputsActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
        }

        private async Task WritePulseInputsAsync(ICommandProcessor commandProcessor)
        {
            // Sends the whole current list of modes in a single command.
            var impulseCommand = new ImpulseCommand(PulseInputModes);
            await commandProcessor.SendAndReceiveAnswerAsync(impulseCommand);
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // Entries are queued in this order: pulse inputs, outputs, then whatever the base
            // class adds.
            if (featureMap.HasFeature(FeatureType.PulseInputs))
            {
                actionSetList.Add(_pulseInputsActionSet);
            }
            if (featureMap.HasFeature(FeatureType.OutputControl))
            {
                actionSetList.Add(_outputsReadAndWriteConfigActionSet);
            }
            base.PrepareConfigList(actionSetList, featureMap);
        }

        /// <summary>
        /// Runs synchronously despite its name and appends the command's text form, not a device
        /// exchange.
        /// </summary>
        private void PrepareImpulseCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            if (PulseInputModes != null)
            {
                ImpulseCommand impulseCommand = new ImpulseCommand(PulseInputModes);
                ConfigList.Add(impulseCommand.CommandData);
            }
        }

        private void PrepareOutputCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            if (OutputsStates == null || OutputsStates.Count == 0)
            {
                return;
            }
            bool supportIndex = featureMap.HasFeature(FeatureType.OutputCommandIndexSupport);
            // With index support, one command is emitted per output, up to the smaller of the
            // device count and the list length; 4 outputs and 2 states give commands for indices 0
            // and 1. Without it, only the first state is emitted, with index 0.
            if(supportIndex)
            {
                for (int index = 0; index < featureMap.OutputsCount && index < OutputsStates.Count; index++)
                {
                    OutputCommand outputCommand = new OutputCommand(index, OutputsStates[index], supportIndex);
                    ConfigList.Add(outputCommand.CommandData);
                }
            }
            else
            {
                int index = 0;
                OutputCommand outputCommand = new OutputCommand(index, OutputsStates[index], supportIndex);
                ConfigList.Add(outputCommand.CommandData);
            }
        }

        private async Task ReadPulseInputsAsync(ICommandProcessor commandProcessor)
        {
            // The parameterless command is used for reading, and its answer replaces the whole
            // list.
            var impulseCommand = new ImpulseCommand();
            PulseInputModes = await commandProcessor.SendAndReceiveAnswerAsync(impulseCommand);
        }

        private async Task ReadOutputsAsync(ICommandProcessor commandProcessor)
        {
            // The flag chosen in PrepareRead decides which output command variant is sent.
            var outputCommand = new OutputCommand(_isMultipleOutputsV2);
            OutputsStates = await commandProcessor.SendAndReceiveAnswerAsync(outputCommand);
        }

        private async Task ReadIbuttonAsync(ICommandProcessor commandProcessor)
        {
            var iButtonCommand = new iButtonCommand();
            IbuttonState = await commandProcessor.SendAndReceiveAnswerAsync(iButtonCommand);
        }

        private bool CheckPulseInputsEquality(IIoSettings otherIoSettings)
        {
            // Returns false when the other group has no pulse modes; otherwise compares the lists
            // element by element, in order.
            return otherIoSettings.PulseInputModes != null &&
                   PulseInputModes.SequenceEqual(otherIoSettings.PulseInputModes);
        }

        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            // The command name is taken as the first token of the current command text, split on
            // space or comma. A matching external command that differs from the current text is
            // parsed, and the result is stored in the other configuration; identical text leaves
            // it unchanged.
            if (PulseInputModes != null)
            {
                ImpulseCommand impulseCommand = new ImpulseCommand(PulseInputModes);
                string[] TempadmCommandName = impulseCommand.CommandData.Split(' ',',');
                if (command.StartsWith(TempadmCommandName[0]))
                {
                    if (!impulseCommand.CommandData.Equals(command))
                    {
                        List<PulseInputMode> externalPulseInputModes = impulseCommand.ProcessExternalCommand(command);
                        otherConfiguration.IoSettings.PulseInputModes = externalPulseInputModes;
                    }
                }
            }

            // Outputs are checked whatever state OutputsStates is in, using the command format
            // chosen by the multiple-outputs flag.
            OutputCommand outputCommand = new OutputCommand(_isMultipleOutputsV2);
            string[] tempadmCommandName = outputCommand.CommandData.Split(' ', ',');
            if (command.StartsWith(tempadmCommandName[0]))
            {
                if (!outputCommand.CommandData.Equals(command))
                {
                    List<bool> externalOutputsStates = outputCommand.ProcessExternalCommand(command);
                    otherConfiguration.IoSettings.OutputsStates = externalOutputsStates;
                }
            }
            // The base class then gets the same command, after both checks here.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
