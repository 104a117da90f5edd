/*
 * Holds the track group of a device configuration and feeds the configuration machinery three
 * action sets built from its own delegates: one per track command version and one for the period
 * command. Every Prepare override picks the V1 or V2 set by whether the feature map has TrackV2,
 * then appends the period set, so track work comes before period work and base additions come
 * last. Read delegates copy device answers into the properties, write and config-list delegates
 * build commands from them, and equality delegates compare them with another ITrackSettings.
 * SetExternalCommand parses a raw command into another configuration.
 */
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Track;
using AdmConfigurator.Models.Device.Features;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Configuration.TrackSettings
{
    [ProtoContract]
    internal class TrackSettings : ConfigurationSettingsGroupBase, ITrackSettings
    {
        /// <summary>
        /// Number of speed mode entries a V2 answer must carry before the list is replaced; also
        /// the list's initial capacity.
        /// </summary>
        public const int SpeedModeCount = 3;
        /// <summary>
        /// Passed as the first argument of every TrackV2Command this class builds, whether for
        /// writing, for the config list or for comparison in SetExternalCommand.
        /// </summary>
        public const int AllModesIndex = 255;

        public int MinimalMoveSpeed { get; set; }

        public int Angle { get; set; }

        public int Distance { get; set; }

        public int Acceleration { get; set; }

        public int MovePeriod { get; set; }

        public int StayPeriod { get; set; }

        /// <summary>
        /// Настройки этой секции не сохраняются на устройстве, но используются в компараторе конфигурации
        /// </summary>
        public IStaticSettings StaticSettings { get; set; }

        /// <summary>
        /// Filled only by ReadTrackV2Async; none of the write, config-list or equality delegates
        /// here reads it.
        /// </summary>
        [FeatureRequirement(FeatureType.TrackV2)]
        public List<ITrackV2SpeedModeSettings> SpeedModeSettingsList { get; set; }

        /// <summary>
        /// Getter is true for a null or empty list. Setting true clears the list (nothing happens
        /// when it is null); setting false changes nothing, so this setter can only empty the list,
        /// never fill it.
        /// </summary>
        [FeatureRequirement(FeatureType.TrackV2)]
        public bool IsSpeedModeSettingsListEmpty
        {
            get => SpeedModeSettingsList == null || SpeedModeSettingsList.Count == 0;

            set
            {
                if(value)
                {
                    SpeedModeSettingsList?.Clear();
                }
            }
        }

        /// <summary>
        /// Built once in the constructor and reused by every Prepare call, so the same instance is
        /// added each time a list is prepared.
        /// </summary>
        readonly IConfigurationActionSet _trackV1ActionSet;
        readonly IConfigurationActionSet _trackV2ActionSet;
        readonly IConfigurationActionSet _periodActionSet;

        public TrackSettings()
        {
            StaticSettings = new StaticSettings();
            SettingsGroupName = ConfigurationSettingGroupNames.TrackSettingsGroupName;
            // Each set receives its write, read, config-list and equality delegates in that order,
            // with equality checked against an ITrackSettings.
            _trackV1ActionSet = CreateVerifiableActionSet<ITrackSettings>(WriteTrackV1Async, ReadTrackV1Async, PrepareTrackV1CommandAsync, CheckTrackV1Equality);
            _trackV2ActionSet = CreateVerifiableActionSet<ITrackSettings>(WriteTrackV2Async, ReadTrackV2Async, PrepareTrackV2CommandAsync, CheckTrackV2Equality);
            _periodActionSet = CreateVerifiableActionSet<ITrackSettings>(WritePeriodAsync, ReadPeriodAsync, PreparePeriodCommandAsync, CheckPeriodEquality);
            // Starts empty with room for SpeedModeCount entries, so IsSpeedModeSettingsListEmpty
            // stays true until a V2 read brings a full set.
            SpeedModeSettingsList = new List<ITrackV2SpeedModeSettings>(SpeedModeCount);
        }

        public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            // Exactly one track set is added, chosen by the TrackV2 feature, followed by the
            // period set and then whatever the base adds.
            if(featureMap.HasFeature(FeatureType.TrackV2))
            {
                actionSetList.Add(_trackV2ActionSet);
            }
            else
            {
                actionSetList.Add(_trackV1ActionSet);
            }
            actionSetList.Add(_periodActionSet);

            base.PrepareRead(actionSetList, featureMap);
        }

        public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
        {
            if(featureMap.HasFeature(FeatureType.TrackV2))
            {   //TrackV2
                // The version choice matches PrepareRead, but each set goes through
                // AddActionSetIfHasChanges together with the other group, which decides whether it
                // is added.
                AddActionSetIfHasChanges(_trackV2ActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
            else
            {   //TrackV1
                AddActionSetIfHasChanges(_trackV1ActionSet, actionSetList, otherConfigurationSettingsGroup);
            }
            AddActionSetIfHasChanges(_periodActionSet, actionSetList, otherConfigurationSettingsGroup);

            base.PrepareWriteChanges(actionSetList, featureMap, otherConfigurationSettingsGroup);
        }

        async Task ReadTrackV1Async(ICommandProcessor commandProcessor)
        {
            var v1Cmd = new TrackV1Command();
            var v1Answer = await commandProcessor.SendAndReceiveAnswerAsync<TrackV1Answer>(v1Cmd);
            // A null answer leaves all four properties at their previous values.
            if(v1Answer != null)
            {
                MinimalMoveSpeed = v1Answer.MinimalMoveSpeed;
                Angle = v1Answer.Angle;
                Distance = v1Answer.Distance;
                Acceleration = v1Answer.Acceleration;
            }
        }

        async Task ReadTrackV2Async(ICommandProcessor commandprocessor)
        {
            var v2Cmd = new TrackV2Command();
            var v2Answer = await commandprocessor.SendAndReceiveAnswerAsync<TrackV2Answer>(v2Cmd);
            // V2 answers carry no angle, so Angle keeps whatever it held before.
            if(v2Answer != null)
            {
                MinimalMoveSpeed = v2Answer.MinimalMoveSpeed;
                Distance = v2Answer.Distance;
                Acceleration = v2Answer.Acceleration;

                // The list is replaced only when exactly SpeedModeCount entries arrive: an answer
                // with 2 entries, or none, leaves the previous list intact instead of partly
                // overwritten.
                if(v2Answer.SpeedModeSettings != null
                    && v2Answer.SpeedModeSettings.Count == SpeedModeCount)
                {
                    SpeedModeSettingsList.Clear();

                    for(var i = 0; i < SpeedModeCount; i++)
                    {
                        var mode = v2Answer.SpeedModeSettings[i].Item1;
                        var onRepeatDistance = v2Answer.SpeedModeSettings[i].Item2;

                        // Entry i becomes a settings object with index i, the tuple's first item
                        // as mode and its second as the repeat distance.
                        SpeedModeSettingsList.Add(new TrackV2SpeedModeSettings(i, mode, onRepeatDistance));
                    }
                }
            }
        }

        async Task ReadPeriodAsync(ICommandProcessor commandProcessor)
        {
            var cmd = new PeriodCommand();
            var answer = await commandProcessor.SendAndReceiveAnswerAsync<PeriodAnswer>(cmd);
            if(answer != null)
            {
                MovePeriod = answer.MovePeriod;
                StayPeriod = answer.StayPeriod;
            }
        }

        /// <summary>
        /// Sends all four V1 values in one command; in this class Angle reaches the device only
        /// through this V1 path.
        /// </summary>
        async Task WriteTrackV1Async(ICommandProcessor commandProcessor)
        {
            var trackV1Cmd = new TrackV1Command(MinimalMoveSpeed, Angle, Distance, Acceleration);
            var trackV1Answer = await commandProcessor.SendAndReceiveAnswerAsync<TrackV1Answer>(trackV1Cmd);
        }

        async Task WriteTrackV2Async(ICommandProcessor commandProcessor)
        {
            // MinimalMoveSpeed, Distance and Acceleration go out with AllModesIndex; Angle and
            // SpeedModeSettingsList are not part of the V2 write.
            var trackV2Cmd = new TrackV2Command(AllModesIndex, MinimalMoveSpeed, Distance, Acceleration);
            var trackV2Answer = await commandProcessor.SendAndReceiveAnswerAsync<TrackV2Answer>(trackV2Cmd);
        }

        /// <summary>
        /// Runs on either track version, since the period set is added whether or not TrackV2 is
        /// present.
        /// </summary>
        async Task WritePeriodAsync(ICommandProcessor commandProcessor)
        {
            var periodCmd = new PeriodCommand(MovePeriod, StayPeriod);
            var periodAns = await commandProcessor.SendAndReceiveAnswerAsync<PeriodAnswer>(periodCmd);
        }

        #region Data Equality Check

        bool CheckTrackV1Equality(ITrackSettings deviceTrackSettings)
        {
            return (MinimalMoveSpeed == deviceTrackSettings.MinimalMoveSpeed && Angle == deviceTrackSettings.Angle &&
                    Distance == deviceTrackSettings.Distance && Acceleration == deviceTrackSettings.Acceleration);
        }

        /// <summary>
        /// Ignores Angle and the speed mode list, matching what WriteTrackV2Async sends, so two
        /// settings that differ only there compare as equal.
        /// </summary>
        bool CheckTrackV2Equality(ITrackSettings deviceTrackV2Settings)
        {
            return MinimalMoveSpeed == deviceTrackV2Settings.MinimalMoveSpeed &&
                Distance == deviceTrackV2Settings.Distance && Acceleration == deviceTrackV2Settings.Acceleration;
        }

        bool CheckPeriodEquality(ITrackSettings deviceTrackSettings)
        {
            return MovePeriod == deviceTrackSettings.MovePeriod && StayPeriod == deviceTrackSettings.StayPeriod;
        }
        #endregion

        /// <summary>
        /// Adds the same sets in the same order as PrepareRead; their config-list delegates are the
        /// Prepare...CommandAsync methods below, which append command text to a string list.
        /// </summary>
        public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
        {
            if(featureMap.HasFeature(FeatureType.TrackV2))
            {
                actionSetList.Add(_trackV2ActionSet);
            }
            else
            {
                actionSetList.Add(_trackV1ActionSet);
            }
            actionSetList.Add(_periodActionSet);

            base.PrepareConfigList(actionSetList, featureMap);
        }

        void PrepareTrackV1CommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            // Rechecks the feature itself, so this delegate appends nothing when TrackV2 is
            // present; PrepareTrackV2CommandAsync mirrors this with the opposite test.
            if(!featureMap.HasFeature(FeatureType.TrackV2))
            {
                var trackCommand = new TrackV1Command(MinimalMoveSpeed,
                    Angle,
                    Distance,
                    Acceleration);
                ConfigList.Add(trackCommand.CommandData);
            }

        }

        void PrepareTrackV2CommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            if(featureMap.HasFeature(FeatureType.TrackV2))
            {
                var trackCommand = new TrackV2Command(AllModesIndex,
                    MinimalMoveSpeed,
                    Distance,
                    Acceleration);
                ConfigList.Add(trackCommand.CommandData);
            }
        }

        void PreparePeriodCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
        {
            // Appended with no feature check, on either track version.
            var periodCommand = new PeriodCommand(MovePeriod, StayPeriod);
            ConfigList.Add(periodCommand.CommandData);
        }

        /// <summary>
        /// Compares a raw command with this object's own values but applies what it parses to
        /// otherConfiguration.TrackSettings, leaving this instance unchanged.
        /// </summary>
        public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
        {
            var currTrackV1Cmd = new TrackV1Command(MinimalMoveSpeed,
                   Angle,
                   Distance,
                   Acceleration);
            var currTrackV2Cmd = new TrackV2Command(AllModesIndex,
                MinimalMoveSpeed,
                Distance,
                Acceleration);
            var currPeriodCmd = new PeriodCommand(MovePeriod, StayPeriod);

            // The text before the first space or comma of each current command serves as its name
            // prefix, used to recognise which kind of command came in.
            var cmdTrackV1CmdSpl = currTrackV1Cmd.CommandData.Split(new char[] { ' ', ',' });
            var cmdTrackV2CmdSpl = currTrackV2Cmd.CommandData.Split(new char[] { ' ', ',' });
            var cmdCurrPeriodCmdSpl = currPeriodCmd.CommandData.Split(new char[] { ' ', ',' });

            if(featureMap.HasFeature(FeatureType.TrackV2))
            {
                // A command is handled only if it starts with the V2 prefix and differs from the
                // text this object would send itself; an identical command changes nothing.
                if(command.StartsWith(cmdTrackV2CmdSpl[0])
                && !currTrackV2Cmd.CommandData.Equals(command))
                {
                    var answer = currTrackV2Cmd.ProcessExternalCommand(command);
                    if(answer != null)
                    {
                        // применение внешней v1
                        if(answer.SpeedModeSettings == null)
                        {
                            // When the parsed answer has no speed mode list, the three values are
                            // copied as they are, zeros included.
                            otherConfiguration.TrackSettings.MinimalMoveSpeed = answer.MinimalMoveSpeed;
                            otherConfiguration.TrackSettings.Distance = answer.Distance;
                            otherConfiguration.TrackSettings.Acceleration = answer.Acceleration;
                        }

                        // применение внешней v2
                        if(answer.SpeedModeSettings != null
                            && answer.Acceleration != 0
                            && answer.Distance != 0
                            && answer.MinimalMoveSpeed != 0)
                        {
                            // With a speed mode list present, values are copied only if
                            // Acceleration, Distance and MinimalMoveSpeed are all non-zero; an
                            // answer with Acceleration 0, for example, leaves the other
                            // configuration untouched.
                            otherConfiguration.TrackSettings.MinimalMoveSpeed = answer.MinimalMoveSpeed;
                            otherConfiguration.TrackSettings.Distance = answer.Distance;
                            otherConfiguration.TrackSettings.Acceleration = answer.Acceleration;

                        }
                    }
                }
            }
            else if(command.StartsWith(cmdTrackV1CmdSpl[0]) && !currTrackV1Cmd.CommandData.Equals(command))
            {
                // Without TrackV2 only the V1 prefix is tried, and all four values, Angle
                // included, are copied to the other configuration.
                var respons = currTrackV1Cmd.ProcessExternalCommand(command);
                otherConfiguration.TrackSettings.MinimalMoveSpeed = respons.MinimalMoveSpeed;
                otherConfiguration.TrackSettings.Angle = respons.Angle;
                otherConfiguration.TrackSettings.Distance = respons.Distance;
                otherConfiguration.TrackSettings.Acceleration = respons.Acceleration;
            }

            // Checked on every call whatever the TrackV2 feature, with the same
            // prefix-and-difference rule as the track commands.
            if(command.StartsWith(cmdCurrPeriodCmdSpl[0]) && !currPeriodCmd.CommandData.Equals(command))
            {

                var respons = currPeriodCmd.ProcessExternalCommand(command);
                otherConfiguration.TrackSettings.MovePeriod = respons.MovePeriod;
                otherConfiguration.TrackSettings.StayPeriod = respons.StayPeriod;
            }

            // The base receives the command after the track and period handling, whether or not
            // either of them matched.
            base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
        }
    }
}
