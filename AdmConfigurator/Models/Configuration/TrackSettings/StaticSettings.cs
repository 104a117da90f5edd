/*
 * Holds a device's static-detection parameters and turns them into device commands. These are an
 * input index with its active state, a speed threshold, a maximum acceleration threshold, a
 * three-part acceleration setting and a personal tracker on/off state. The constructor bundles
 * each parameter group with its write, read, prepare-text and compare methods into an action set.
 * PrepareRead, PrepareWriteChanges and PrepareConfigList use the device's feature map to pick
 * which of those sets apply and append them to the caller's list. Read methods fill the properties
 * from device answers, write methods send them back, and prepare methods add command text to a
 * configuration list. SetExternalCommand decodes an incoming command line into another
 * configuration's static settings.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.Static;
using AdmConfigurator.Models.Device.Features;
using ProtoBuf;

namespace AdmConfigurator.Models.Configuration.TrackSettings
{
  [ProtoContract]
  internal class StaticSettings : ConfigurationSettingsGroupBase, IStaticSettings
  {
    /// <summary>
    /// Each action set is created once in the constructor and reused afterwards, so the same set
    /// object is what every Prepare method adds to its list.
    /// </summary>
    private readonly IConfigurationActionSet _inputStaticActionSet;
    private readonly IConfigurationActionSet _speedStaticActionSet;
    private readonly IConfigurationActionSet _maxAccelerationThresholdActionSet;
    private readonly IConfigurationActionSet _acceleationStaticV2ActionSet;
    private readonly IConfigurationActionSet _personalTrackerStaticActionSet;

    #region Parameter

    /// <summary>
    /// The input index and its active state travel together: one InputStaticCommand reads and
    /// writes both, and they are compared as a pair for changes.
    /// </summary>
    public int InjectionInputIndex { get; set; }
    public bool ActiveStaticInputState { get; set; }

    /// <summary>
    /// Only selected when the device lacks SpeedStatic and has AccelerationStaticV1.
    /// </summary>
    public int MaxAccelerationThreshold { get; set; }

    public int SpeedStaticThreshold { get; set; }

    /// <summary>
    /// These three values form one AccelStaticCommand. An enter time of 255 marks the setting as
    /// deactivated, and the equality check then looks only at the enter time.
    /// </summary>
    public int StaticEnterTimeSec { get; set; }
    public int StaticExitAccThreshold { get; set; }
    public int StaticExitAccTime { get; set; }


    /// <summary>
    /// The only parameter handled when the device has both PersonalTrackerStaticSettings and
    /// DeepStaticV1Supported; every other set is skipped then.
    /// </summary>
    public bool PersonalTrackerStaticState { get; set; }

    #endregion

    public StaticSettings()
    {
      SettingsGroupName = ConfigurationSettingGroupNames.TrackSettingsGroupName;
      // Each set ties together the four methods for one parameter group, so reading, writing,
      // exporting and change detection stay in step for that group.
      _inputStaticActionSet = CreateVerifiableActionSet<IStaticSettings>(WriteInputStaticAsync, ReadInputStaticAsync, PrepareInputStaticCommandAsync, CheckInputStaticEquality);
      _speedStaticActionSet = CreateVerifiableActionSet<IStaticSettings>(WriteSpeedStaticAsync, ReadSpeedStaticAsync, PrepareSpeedStaticCommandAsync, CheckSpeedStaticEquality);
      _maxAccelerationThresholdActionSet = CreateVerifiableActionSet<IStaticSettings>(WriteMaxAccelerationThresholdAsync, ReadMaxAccelerationThresholdAsync, PrepareMaxAccelerationCommandAsync, CheckMaxAccelerationThresholdEquality);
      _acceleationStaticV2ActionSet = CreateVerifiableActionSet<IStaticSettings>(WriteAccelerationV2ThresholdAsync, ReadAccelerationV2Async, PrepareAccelStaticCommandAsync, CheckAccelerationV2Equality);
      _personalTrackerStaticActionSet = CreateVerifiableActionSet<IStaticSettings>(WritePersonalTrackerStaticAsync, ReadPersonalTrackerStaticAsync, PreparePersonalTrackerStaticCommandAsync, CheckPersonalTrackerStaticEquality);
    }

    /// <summary>
    /// The personal tracker with deep static support wins outright, and nothing else is read.
    /// Otherwise, auto tracker, personal tracker V2 and hybrid-mode devices get the input set
    /// unless they are personal tracker V2, plus at most one threshold set. A device with none of
    /// these features gets no set. For example, an auto tracker with SpeedStatic and
    /// AccelerationStaticV2 receives the input and speed sets only.
    /// </summary>
    public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
    {
      if (featureMap.HasFeature(FeatureType.PersonalTrackerStaticSettings) && featureMap.HasFeature(FeatureType.DeepStaticV1Supported))
      {
        actionSetList.Add(_personalTrackerStaticActionSet);
      }
      else if (featureMap.HasFeature(FeatureType.AutoTrackerSeries) || featureMap.HasFeature(FeatureType.PersonalTrackerV2Series) || featureMap.HasFeature(FeatureType.FunctioningModeHybrid))
      {
        //model has input index preset
        if (!featureMap.HasFeature(FeatureType.PersonalTrackerV2Series))
          actionSetList.Add(_inputStaticActionSet);
        // Speed is preferred over acceleration V1, which is preferred over acceleration V2, so a
        // device reporting several of them gets only the first.
        if (featureMap.HasFeature(FeatureType.SpeedStatic))
          actionSetList.Add(_speedStaticActionSet);
        else if (featureMap.HasFeature(FeatureType.AccelerationStaticV1))
          actionSetList.Add(_maxAccelerationThresholdActionSet);
        else if (featureMap.HasFeature(FeatureType.AccelerationStaticV2))
          actionSetList.Add(_acceleationStaticV2ActionSet);
      }
    }

    /// <summary>
    /// Selection follows the personal tracker, auto tracker and personal tracker V2 branches of
    /// PrepareRead. Each set is added only through AddActionSetIfHasChanges, which receives the
    /// other settings group to compare against.
    /// </summary>
    public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
    {
      if (featureMap.HasFeature(FeatureType.PersonalTrackerStaticSettings) && featureMap.HasFeature(FeatureType.DeepStaticV1Supported))
      {
        AddActionSetIfHasChanges(_personalTrackerStaticActionSet, actionSetList, otherConfigurationSettingsGroup);
      }
      else if (featureMap.HasFeature(FeatureType.AutoTrackerSeries) || featureMap.HasFeature(FeatureType.PersonalTrackerV2Series))
      {
        //model has input index preset
        if (!featureMap.HasFeature(FeatureType.PersonalTrackerV2Series))
          AddActionSetIfHasChanges(_inputStaticActionSet, actionSetList, otherConfigurationSettingsGroup);
        if (featureMap.HasFeature(FeatureType.SpeedStatic))
          AddActionSetIfHasChanges(_speedStaticActionSet, actionSetList, otherConfigurationSettingsGroup);
        else if (featureMap.HasFeature(FeatureType.AccelerationStaticV1))
          AddActionSetIfHasChanges(_maxAccelerationThresholdActionSet, actionSetList, otherConfigurationSettingsGroup);
        else if (featureMap.HasFeature(FeatureType.AccelerationStaticV2))
          AddActionSetIfHasChanges(_acceleationStaticV2ActionSet, actionSetList, otherConfigurationSettingsGroup);
      }
    }

    #region read

    /// <summary>
    /// A null answer leaves both properties unchanged. Otherwise the tuple's first item becomes the
    /// index and the second the active state.
    /// </summary>
    private async Task ReadInputStaticAsync(ICommandProcessor commandprocessor)
    {
      InputStaticCommand inputstaticcommand = new InputStaticCommand();
      var result = await commandprocessor.SendAndReceiveAnswerAsync<Tuple<int, bool>>(inputstaticcommand);
      if (result != null)
      {
        InjectionInputIndex = result.Item1;
        ActiveStaticInputState = result.Item2;
      }
    }

    /// <summary>
    /// Unlike the tuple reads, the int answer is assigned directly with no null check.
    /// </summary>
    private async Task ReadSpeedStaticAsync(ICommandProcessor commandProcessor)
    {
      SpeedStaticCommand readspeedstatic = new SpeedStaticCommand();
      SpeedStaticThreshold = await commandProcessor.SendAndReceiveAnswerAsync<int>(readspeedstatic);
    }

    private async Task ReadMaxAccelerationThresholdAsync(ICommandProcessor commandProcessor)
    {
      MaxAccelerationCommand readMaxAcc = new MaxAccelerationCommand();
      MaxAccelerationThreshold = await commandProcessor.SendAndReceiveAnswerAsync<int>(readMaxAcc);
    }

    /// <summary>
    /// Tuple items map in order to enter time, exit acceleration threshold and exit acceleration
    /// time; a null answer keeps the previous values.
    /// </summary>
    private async Task ReadAccelerationV2Async(ICommandProcessor commandprocessor)
    {
      AccelStaticCommand accelstatic = new AccelStaticCommand();
      var result = await commandprocessor.SendAndReceiveAnswerAsync<Tuple<int, int, int>>(accelstatic);
      if (result != null)
      {
        StaticEnterTimeSec = result.Item1;
        StaticExitAccThreshold = result.Item2;
        StaticExitAccTime = result.Item3;
      }
    }

    private async Task ReadPersonalTrackerStaticAsync(ICommandProcessor commandProcessor)
    {
      PersonalTrackerStaticCommand personalTrackerStaticActive = new PersonalTrackerStaticCommand();
      PersonalTrackerStaticState = await commandProcessor.SendAndReceiveAnswerAsync<bool>(personalTrackerStaticActive);
    }

    #endregion

    #region write

    /// <summary>
    /// Sends the current values as a set command. The answer is awaited but discarded, so the
    /// properties are not refreshed from it.
    /// </summary>
    private async Task WriteInputStaticAsync(ICommandProcessor commandProcessor)
    {
      InputStaticCommand inputstaticcommand = new InputStaticCommand(InjectionInputIndex, ActiveStaticInputState);
      await commandProcessor.SendAndReceiveAnswerAsync<Tuple<int, bool>>(inputstaticcommand);
    }

    private async Task WriteSpeedStaticAsync(ICommandProcessor commandProcessor)
    {
      SpeedStaticCommand writespeedstatic = new SpeedStaticCommand(SpeedStaticThreshold);
      await commandProcessor.SendAndReceiveAnswerAsync<int>(writespeedstatic);
    }

    private async Task WriteMaxAccelerationThresholdAsync(ICommandProcessor commandProcessor)
    {
      var maxAccCommand = new MaxAccelerationCommand(MaxAccelerationThreshold);
      await commandProcessor.SendAndReceiveAnswerAsync<int>(maxAccCommand);
    }

    private async Task WriteAccelerationV2ThresholdAsync(ICommandProcessor commandProcessor)
    {
      // All three values are sent even when the enter time is 255.
      var writeAccelStatic = new AccelStaticCommand(StaticEnterTimeSec,StaticExitAccThreshold,StaticExitAccTime);
      await commandProcessor.SendAndReceiveAnswerAsync<Tuple<int,int,int>>(writeAccelStatic);
    }

    private async Task WritePersonalTrackerStaticAsync(ICommandProcessor commandProcessor)
    {
      PersonalTrackerStaticCommand personalTrackerStaticActive = new PersonalTrackerStaticCommand(PersonalTrackerStaticState);
      await commandProcessor.SendAndReceiveAnswerAsync<bool>(personalTrackerStaticActive);
    }

    #endregion

    #region Check Equality

    /// <summary>
    /// Returns true when nothing changed; both input fields must match.
    /// </summary>
    private bool CheckInputStaticEquality(IStaticSettings otherConfigurationMember)
    {
      return InjectionInputIndex == otherConfigurationMember.InjectionInputIndex && ActiveStaticInputState == otherConfigurationMember.ActiveStaticInputState;
    }

    private bool CheckSpeedStaticEquality(IStaticSettings otherConfigurationMember)
    {
      return SpeedStaticThreshold == otherConfigurationMember.SpeedStaticThreshold;
    }

    private bool CheckMaxAccelerationThresholdEquality(IStaticSettings otherConfigurationMember)
    {
      return MaxAccelerationThreshold == otherConfigurationMember.MaxAccelerationThreshold;
    }

    private bool CheckAccelerationV2Equality(IStaticSettings otherConfigurationMember)
    {
      // With enter time 255 the exit values are ignored: 255/10/5 against 255/20/5 counts as
      // equal, while 30/10/5 against 30/20/5 does not. The test keys on this object's enter time
      // alone. So if this is 40 and the other is 255, the full comparison runs and fails on the
      // enter time.
      if (StaticEnterTimeSec == 255)
        return StaticEnterTimeSec == otherConfigurationMember.StaticEnterTimeSec;
      else
        return StaticEnterTimeSec == otherConfigurationMember.StaticEnterTimeSec && StaticExitAccThreshold == otherConfigurationMember.StaticExitAccThreshold && StaticExitAccTime == otherConfigurationMember.StaticExitAccTime;
    }

    private bool CheckPersonalTrackerStaticEquality(IStaticSettings otherConfigMember)
    {
      return PersonalTrackerStaticState == otherConfigMember.PersonalTrackerStaticState;
    }
    #endregion




    #region Prepare extern Commands

    /// <summary>
    /// Uses the same selection as PrepareWriteChanges but adds the sets unconditionally. The base
    /// class then appends its own sets after these.
    /// </summary>
    public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
    {
      if (featureMap.HasFeature(FeatureType.PersonalTrackerStaticSettings) && featureMap.HasFeature(FeatureType.DeepStaticV1Supported))
      {
        actionSetList.Add(_personalTrackerStaticActionSet);
      }
      else if (featureMap.HasFeature(FeatureType.AutoTrackerSeries) || featureMap.HasFeature(FeatureType.PersonalTrackerV2Series))
      {
        //model has input index preset
        if (!featureMap.HasFeature(FeatureType.PersonalTrackerV2Series))
          actionSetList.Add(_inputStaticActionSet);
        if (featureMap.HasFeature(FeatureType.SpeedStatic))
          actionSetList.Add(_speedStaticActionSet);
        else if (featureMap.HasFeature(FeatureType.AccelerationStaticV1))
          actionSetList.Add(_maxAccelerationThresholdActionSet);
        else if (featureMap.HasFeature(FeatureType.AccelerationStaticV2))
          actionSetList.Add(_acceleationStaticV2ActionSet);
      }
      base.PrepareConfigList(actionSetList, featureMap);
    }

    /// <summary>
    /// Builds the set command from the current values and appends only its text, so the list holds
    /// command lines rather than action sets.
    /// </summary>
    private void PrepareInputStaticCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
    {
      InputStaticCommand inputstaticcommand = new InputStaticCommand(InjectionInputIndex, ActiveStaticInputState);
      ConfigList.Add(inputstaticcommand.CommandData);
    }

    private void PrepareSpeedStaticCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
    {
      SpeedStaticCommand speedstaticcommand = new SpeedStaticCommand(SpeedStaticThreshold);
      ConfigList.Add(speedstaticcommand.CommandData);
    }

    private void PrepareMaxAccelerationCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
    {
      var maxAccCommand = new MaxAccelerationCommand(MaxAccelerationThreshold);
      ConfigList.Add(maxAccCommand.CommandData);
    }

    private void PrepareAccelStaticCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
    {
      AccelStaticCommand accelstaticcommand = new AccelStaticCommand(StaticEnterTimeSec, StaticExitAccThreshold, StaticExitAccTime);
      ConfigList.Add(accelstaticcommand.CommandData);
    }

    private void PreparePersonalTrackerStaticCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
    {
      var personalTrackerStaticCommand = new PersonalTrackerStaticCommand(PersonalTrackerStaticState);
      ConfigList.Add(personalTrackerStaticCommand.CommandData);
    }

    /// <summary>
    /// The incoming text is matched against the leading token of each command built from this
    /// object's current values. Because of the else-if chain, the first prefix that matches decides
    /// the branch and at most one branch runs. Decoded values go to otherConfiguration's static
    /// settings, never to this object. Text identical to the current command is ignored, except for
    /// the acceleration command with enter time 255.
    /// </summary>
    public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, string command, IConfiguration otherConfiguration)
    {
      var inputStaticCommand = new InputStaticCommand(InjectionInputIndex, ActiveStaticInputState);
      var speedStaticCommand = new SpeedStaticCommand(SpeedStaticThreshold);
      var maxAccelCommand = new MaxAccelerationCommand(MaxAccelerationThreshold);
      var accelStaticCommand = new AccelStaticCommand(StaticEnterTimeSec, StaticExitAccThreshold, StaticExitAccTime);
      // Built from the same values as accelStaticCommand and used only in the deactivated branch.
      var accelStaticCommandV2 = new AccelStaticCommand(StaticEnterTimeSec, StaticExitAccThreshold, StaticExitAccTime);
      var personalTrackerStaticCommand = new PersonalTrackerStaticCommand(PersonalTrackerStaticState);

      // Index 0 of each split is the text before the first space or comma, and it serves as that
      // command's prefix for matching.
      string[] InputStaticSplit =inputStaticCommand.CommandData.Split(new char[] { ' ', ',' });
      string[] speedStaticSplit = speedStaticCommand.CommandData.Split(new char[] { ' ', ',' });
      string[] maxAccelCommandSplit = maxAccelCommand.CommandData.Split(new char[] { ' ', ',' });
      string[] accelStaticSplit = accelStaticCommand.CommandData.Split(new char[] { ' ', ',' });
      string[] personalTrackerStaticSplit = personalTrackerStaticCommand.CommandData.Split(new char[] { ' ', ',' });

      // Only consulted in the acceleration branch, where index 1 is read as the enter time.
      string[] commandSplit = command.Split(new char[] { ' ', ',' });
      if (command.StartsWith(InputStaticSplit[0]))
      {
        // When the text equals this object's own command, the other configuration keeps its
        // current values.
        if (!inputStaticCommand.CommandData.Equals(command))
        {
          var result = inputStaticCommand.ProcessExternalCommand(command);
          otherConfiguration.TrackSettings.StaticSettings.InjectionInputIndex = result.Item1;
          otherConfiguration.TrackSettings.StaticSettings.ActiveStaticInputState = result.Item2;
        }
      }
      else if (command.StartsWith(speedStaticSplit[0]))
      {
        if (!speedStaticCommand.CommandData.Equals(command))
        {
          var result = speedStaticCommand.ProcessExternalCommand(command);
          otherConfiguration.TrackSettings.StaticSettings.SpeedStaticThreshold = result;
        }
      }
      else if (command.StartsWith(maxAccelCommandSplit[0])) //maximum acceleration
      {
        if (!maxAccelCommand.CommandData.Equals(command))
        {
          var result = maxAccelCommand.ProcessExternalCommand(command);
          otherConfiguration.TrackSettings.StaticSettings.MaxAccelerationThreshold = result;
        }
      }
      else if (command.StartsWith(accelStaticSplit[0]))
      {
        // Int32.Parse throws if the command has no second token or that token is not an integer.
        // For 255 the text is decoded even when it equals the current command. The enter time is
        // then set to 255 directly, while the exit values come from the decoded result.
        if (Int32.Parse(commandSplit[1]) == 255) //deactivated
        {
          var result = accelStaticCommandV2.ProcessExternalCommand(command);
          otherConfiguration.TrackSettings.StaticSettings.StaticEnterTimeSec = 255;
          otherConfiguration.TrackSettings.StaticSettings.StaticExitAccThreshold = result.Item2;
          otherConfiguration.TrackSettings.StaticSettings.StaticExitAccTime = result.Item3;
        }
        else
        {
          // Outside the 255 case, an exact match with the current command again leaves the other
          // configuration unchanged.
          if (!accelStaticCommand.CommandData.Equals(command))
          {
            var result = accelStaticCommand.ProcessExternalCommand(command);
            otherConfiguration.TrackSettings.StaticSettings.StaticEnterTimeSec = result.Item1;
            otherConfiguration.TrackSettings.StaticSettings.StaticExitAccThreshold = result.Item2;
            otherConfiguration.TrackSettings.StaticSettings.StaticExitAccTime = result.Item3;
          }
        }
      }
      else if (command.StartsWith(personalTrackerStaticSplit[0]))
      {
        if (!personalTrackerStaticCommand.CommandData.Equals(command))
        {
          var result = personalTrackerStaticCommand.ProcessExternalCommand(command);
          otherConfiguration.TrackSettings.StaticSettings.PersonalTrackerStaticState = result;
        }
      }
      // The base class sees every command, whether or not a branch above handled it.
      base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
    }
    #endregion
  }
}
