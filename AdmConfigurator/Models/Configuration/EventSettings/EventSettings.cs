/*
 * Keeps the device's alarm telephone number list and its low-battery alarm settings, and turns
 * them into device command sequences for reading, writing changes, building a command list, and
 * absorbing externally typed commands. Each kind of work is packaged as a verifiable action set
 * that bundles a device write, a device read, a command-text builder and a comparison. The Prepare
 * methods only add these sets to a caller-supplied list; running them happens elsewhere. The
 * EventList command version flag is shared state: the Prepare methods refresh it from the feature
 * map, and every EventList command built afterwards reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.EventList;
using AdmConfigurator.Models.Device.Features;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.EventSettings
{
    [ProtoContract]
    class EventSettings : ConfigurationSettingsGroupBase, IEventSettings
    {
        public List<string> AlarmTelephoneNumbers { get; set; }

        [FeatureRequirement(FeatureType.PersonalTrackerSeries)]
        public ILowBatteryEventSettings LowBatteryEventSettings { get; set; }


        /// <summary>
        /// Clearing set: sends only the clear command, and is judged unchanged when both this and
        /// the compared group have no numbers.
        /// </summary>
        readonly IConfigurationActionSet _alarmNumbersClearActionSet;
        /// <summary>
        /// Full-list set: clears, then re-adds every number, and is judged unchanged when both
        /// lists hold the same numbers in the same order.
        /// </summary>
        readonly IConfigurationActionSet _alarmNumbersActionSet;
        /// <summary>
        /// Chooses the EventList command version; PrepareConfigList does not refresh it, so there
        /// it keeps its last value, which is false on a new instance.
        /// </summary>
        bool _supportEventListCommandV2;
        public bool IsAlarmTelephoneNumbersEmpty
        {
            get { return AlarmTelephoneNumbers == null || AlarmTelephoneNumbers.Count == 0; }
            // Setting false does nothing; setting true empties an existing list but leaves a null
            // list null.
            set
            {
                if (value)
                {
                    AlarmTelephoneNumbers?.Clear();
                }
            }
        }

        public EventSettings()
        {
            LowBatteryEventSettings = new LowBatteryEventSettings();

            SettingsGroupName = ConfigurationSettingGroupNames.EventSettingsGroupName;
            _alarmNumbersClearActionSet = CreateVerifiableActionSet<IEventSettings>(ClearAlarmPhoneNumbersAsync,
                ReadAlarmPhoneNumbersAsync,
                PrepareClearNumberList,
                CheckAlarmPhoneNumbersEmpty);
            _alarmNumbersActionSet = CreateVerifiableActionSet<IEventSettings>(WriteAlarmPhoneNumbersAsync,
                ReadAlarmPhoneNumbersAsync,
                PrepareEventList,
                CheckAlarmPhoneNumbersEquality);
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // The flag must be set before the action set runs, because ReadAlarmPhoneNumbersAsync
            // builds its show command from it.
            _supportEventListCommandV2 = featureMap.HasFeature(FeatureType.EventListCommandV2);

            actionSetList.Add(_alarmNumbersActionSet);
            base.PrepareRead(actionSetList, featureMap);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);

            // Leaves the number list out of the write when the clearing set's comparison against
            // the other group reports a match.
            if (_alarmNumbersClearActionSet.CheckDataEquality(otherConfigurationSettingsGroup))
            {
                return;
            }
            _supportEventListCommandV2 = featureMap.HasFeature(FeatureType.EventListCommandV2);
            // An empty local list is written as a single clear rather than a diff, because the
            // full-list write would send nothing after its clear.
            if (AlarmTelephoneNumbers == null || AlarmTelephoneNumbers.Count == 0)
            {
                actionSetList.Add(_alarmNumbersClearActionSet);
            }
            else
            {
                AddActionSetIfHasChanges(_alarmNumbersActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
        }

        async Task ClearAlarmPhoneNumbersAsync(ICommandProcessor commandProcessor)
        {
            var command = new EventListClearCommand(_supportEventListCommandV2);
            await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
        }

        async Task WriteAlarmPhoneNumbersAsync(ICommandProcessor commandProcessor)
        {
            // Clearing first makes the device list end up holding exactly the non-blank local
            // entries, in order, rather than appending to old ones.
            await ClearAlarmPhoneNumbersAsync(commandProcessor);
            foreach (var number in AlarmTelephoneNumbers)
            {
                // Blank or whitespace entries are skipped, so ["A", " ", "B"] produces two add
                // commands.
                if (!string.IsNullOrWhiteSpace(number))
                {
                    var command = new EventListAddCommand(number, _supportEventListCommandV2);
                    await commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
                }
            }

        }

        void PrepareClearNumberList(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new EventListClearCommand(_supportEventListCommandV2);
            ConfigList.Add(command.CommandData);
        }

        /// <summary>
        /// Builds only add commands; the clear command comes from PrepareClearNumberList, which
        /// PrepareConfigList queues first.
        /// </summary>
        void PrepareEventList(List<string> ConfigList, IFeatureMap featureMap)
        {
            foreach (var number in AlarmTelephoneNumbers)
            {
                if (!string.IsNullOrWhiteSpace(number))
                {
                    var command = new EventListAddCommand(number, _supportEventListCommandV2);
                    ConfigList.Add(command.CommandData);
                }
            }
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // A non-null list, even an empty one, queues the clear set then the full-list set,
            // giving a clear command followed by one add per number; a null list adds nothing.
            if (AlarmTelephoneNumbers != null)
            {
                actionSetList.Add(_alarmNumbersClearActionSet);
                actionSetList.Add(_alarmNumbersActionSet);
            }
            base.PrepareConfigList(actionSetList, featureMap);
        }

        /// <summary>
        /// This sets settings when external configuration command are sent into device
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            // Changes the other configuration, not this instance; the numbers collected there are
            // what later gets written.
            if (command.StartsWith("EVENTLIST"))
            {
                // Both spellings empty the target list outright; a null list stays null.
                if (Equals(command, "EVENTLISTCLEAR") || Equals(command, "EVENTLIST 255"))
                {
                    if (otherConfiguration.EventSettings.AlarmTelephoneNumbers != null)
                    {
                        otherConfiguration.EventSettings.AlarmTelephoneNumbers.Clear();
                    }
                }
                else
                {
                    // The number is taken as the second token; for "EVENTLIST A,B" the tokens are
                    // "EVENTLIST", "A", "B", so only "A" is used.
                    var numbers = command.Split(new[] { ' ', ',' });
                    var alarmTelephoneNumbers = otherConfiguration.EventSettings.AlarmTelephoneNumbers;

                    if (alarmTelephoneNumbers != null)
                    {

                        // Duplicates are dropped: if the number is already in the list the method
                        // returns without adding it.
                        for (int i = 0; i < alarmTelephoneNumbers.Count; i++)
                        {
                            if (!string.IsNullOrWhiteSpace(alarmTelephoneNumbers[i]) && Equals(alarmTelephoneNumbers[i], numbers[1]))
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        // A missing list is created here and stored back below, so the first added
                        // number also creates the list.
                        alarmTelephoneNumbers = new List<string>();
                    }
                    alarmTelephoneNumbers.Add(numbers[1]);
                    otherConfiguration.EventSettings.AlarmTelephoneNumbers = alarmTelephoneNumbers;
                }
            }

            // A fresh instance with default values handles the battery alarm text and stores the
            // parsed values into the other configuration.
            if (command.StartsWith("BATALARM"))
            {
                LowBatteryEventSettings alarm = new LowBatteryEventSettings();
                alarm.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
            }
        }

        /// <summary>
        /// Reads alarm telephone numbers from device
        /// </summary>
        async Task ReadAlarmPhoneNumbersAsync(ICommandProcessor commandProcessor)
        {
            var command = new EventListShowCommand(_supportEventListCommandV2);
            // The answer replaces the whole list, so any local edits not yet written are lost on a
            // read.
            AlarmTelephoneNumbers = await commandProcessor.SendAndReceiveAnswerAsync<List<string>>(command);
        }


        bool CheckAlarmPhoneNumbersEquality(IEventSettings otherEventSettings)
        {
            // A null list on the other side counts as different; order matters, so ["A","B"] and
            // ["B","A"] are unequal.
            return otherEventSettings.AlarmTelephoneNumbers != null
                   && otherEventSettings.AlarmTelephoneNumbers.SequenceEqual(AlarmTelephoneNumbers);
        }

        bool CheckAlarmPhoneNumbersEmpty(IEventSettings otherEventSettings)
        {
            var numbers = otherEventSettings.AlarmTelephoneNumbers;
            // True only when both sides are null or empty; one empty list against one non-empty
            // list gives false.
            return (AlarmTelephoneNumbers == null || AlarmTelephoneNumbers.Count == 0) &&
                   (numbers == null || numbers.Count == 0);
        }
    }

    /// <summary>
    /// Reads, writes and compares the SMS flag and voltage threshold as one action set built around
    /// the battery alarm command.
    /// </summary>
    class LowBatteryEventSettings : ConfigurationSettingsGroupBase, ILowBatteryEventSettings
    {
        public bool IsSmsSendingEnabled { get; set; }

        public ushort VoltageThreshold { get; set; }

        readonly IConfigurationActionSet _lowBatteryAlarmActionSet;

        public LowBatteryEventSettings()
        {
            SettingsGroupName = ConfigurationSettingGroupNames.EventSettingsGroupName;
            _lowBatteryAlarmActionSet = CreateVerifiableActionSet<ILowBatteryEventSettings>(WriteLowBatteryAlarmAsync,
                ReadLowBatteryAlarmAsync,
                PrepareBatteryAlarmCommandAsync,
                CheckLowBatteryAlarmEquality);
        }

        /// <summary>
        /// Unlike the other Prepare methods here, this one does not call the base implementation.
        /// </summary>
        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            actionSetList.Add(_lowBatteryAlarmActionSet);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
            AddActionSetIfHasChanges(_lowBatteryAlarmActionSet, actionSetList, otherConfigurationSettingsGroup);
        }

        async Task WriteLowBatteryAlarmAsync(ICommandProcessor commandProcessor)
        {
            var command = new BatteryAlarmCommand(IsSmsSendingEnabled, VoltageThreshold);
            // The same command type carries both values when writing and none when reading.
            await commandProcessor.SendAndReceiveAnswerAsync<Tuple<bool, UInt16>>(command);
        }

        async Task ReadLowBatteryAlarmAsync(ICommandProcessor commandProcessor)
        {
            var command = new BatteryAlarmCommand();
            var lowBatteryEventSettings = await commandProcessor.SendAndReceiveAnswerAsync<Tuple<bool, UInt16>>(command);
            // A null answer leaves both current values unchanged.
            if (lowBatteryEventSettings != null)
            {
                IsSmsSendingEnabled = lowBatteryEventSettings.Item1;
                VoltageThreshold = lowBatteryEventSettings.Item2;
            }
        }
        bool CheckLowBatteryAlarmEquality(ILowBatteryEventSettings otherLowBatteryEventSettings)
        {
            return IsSmsSendingEnabled == otherLowBatteryEventSettings.IsSmsSendingEnabled &&
                   VoltageThreshold == otherLowBatteryEventSettings.VoltageThreshold;
        }

        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            base.PrepareConfigList(actionSetList, featureMap);
            // The battery alarm command is put in the command list only for devices reporting the
            // personal tracker series feature.
            if (featureMap.HasFeature(FeatureType.PersonalTrackerSeries))
                actionSetList.Add(_lowBatteryAlarmActionSet);
        }

        void PrepareBatteryAlarmCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            var command = new BatteryAlarmCommand(IsSmsSendingEnabled, VoltageThreshold);
            ConfigList.Add(command.CommandData);
        }

        /// <summary>
        /// This sets settings when external configuration command are sent into device
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList,
            IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            // The command text built from the current values supplies the command keyword used for
            // matching, here the first token split on space or comma.
            var comm = new BatteryAlarmCommand(IsSmsSendingEnabled, VoltageThreshold);
            var cmd = comm.CommandData.Split(new char[] { ' ', ',' });
            // An incoming command identical to the one the current values would produce changes
            // nothing; any other command with the same prefix is parsed.
            if (command.StartsWith(cmd[0]) && !Equals(comm.CommandData, command))
            {
                var values = comm.ProcessExternalCommand(command);
                // The parsed SMS flag and threshold go into the other configuration's low-battery
                // settings, not into this instance.
                otherConfiguration.EventSettings.LowBatteryEventSettings.IsSmsSendingEnabled =
                    values.Item1;
                otherConfiguration.EventSettings.LowBatteryEventSettings.VoltageThreshold = values.Item2;
            }

            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
