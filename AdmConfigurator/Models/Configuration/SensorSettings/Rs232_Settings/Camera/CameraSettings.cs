/*
 * Holds a device's camera settings: the camera on/off flag, the photo upload flag, the photo save
 * period and the three photo-series values. The constructor binds each value group to an action
 * set that can read it from the device, write it back, add its command text to a config list and
 * compare it with another ICameraSettings. PrepareRead, PrepareWriteChanges and PrepareConfigList
 * add some of these four sets to a caller's list, chosen by the device feature map.
 * SetExternalCommand works out which camera command an incoming string is from its first token,
 * then stores the parsed values in another configuration's camera settings.
 */
namespace AdmConfigurator.Models.Configuration.SensorSettings.Rs232_Settings.Camera
{
	using AdmConfigurator.Models.Device.Commands.Camera;
	using AdmConfigurator.Models.Device.Commands.Core;
	using AdmConfigurator.Models.Device.Features;
	using System;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	/// <summary>
	/// Implementing ICameraSettings lets the equality delegates below compare this instance with
	/// another configuration's camera group through the same interface.
	/// </summary>
	internal class CameraSettings : ConfigurationSettingsGroupBase, ICameraSettings
	{
		#region Constructors

		public CameraSettings()
		{
			SettingsGroupName = ConfigurationSettingGroupNames.CameraSettingsGroupName;

			// Every set gets its delegates in the same order: write, read, config-text preparer,
			// equality check; swapping two of them would bind the wrong operation.
			_cameraEnabledActionSet = this.CreateVerifiableActionSet<ICameraSettings>(WriteCameraEnabledAsync,
																					  ReadCameraEnabledAsync,
																					  PrepareCameraEnabledCommandAsync,
																					  CheckCameraEnabledEquality);
			_photoUploadEnabledActionSet = this.CreateVerifiableActionSet<ICameraSettings>(WritePhotoUploadEnabledAsync,
																						   ReadPhotoUploadEnabledAsync,
																						   PreparePhotoUploadEnableCommandAsync,
																						   CheckPhotoUploadEnabledEquality);
			_photoSavePeriodActionSet = this.CreateVerifiableActionSet<ICameraSettings>(WritePhotoSavePeriodAsync,
																						ReadPhotoSavePeriodAsync,
																						PreparePhotoSavePeriodCommandAsync,
																						CheckPhotoSavePeriodEquality);
			_photoSeriesSettingsActionSet = this.CreateVerifiableActionSet<ICameraSettings>(WritePhotoSeriesSettingsAsync,
																							ReadPhotoSeriesSettingsAsync,
																							PreparePhotoSeriesSettingsCommandAsync,
																							CheckPhotoSeriesSettingsEquality);
		}

		#endregion

		#region Methodes

		/// <summary>
		/// The camera-enabled set is read only when the device lacks CameraAutoEnable, upload and
		/// save period are always added, and the photo series only with CameraEventPhotoSeries, so
		/// the list order is enabled, upload, period, series.
		/// </summary>
		public override void PrepareRead(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
		{
			if (!featureMap.HasFeature(FeatureType.CameraAutoEnable))
			{
				actionSetList.Add(_cameraEnabledActionSet);
			}
			actionSetList.Add(_photoUploadEnabledActionSet);
			actionSetList.Add(_photoSavePeriodActionSet);
			if (featureMap.HasFeature(FeatureType.CameraEventPhotoSeries))
			{
				actionSetList.Add(_photoSeriesSettingsActionSet);
			}
		}

		/// <summary>
		/// Uses the same feature rules as PrepareRead, but passes each set with the other group to
		/// AddActionSetIfHasChanges, which decides whether that set is added to the list.
		/// </summary>
		public override void PrepareWriteChanges(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap, IConfigurationSettingsGroup otherConfigurationSettingsGroup)
		{
			if (!featureMap.HasFeature(FeatureType.CameraAutoEnable))
			{
				AddActionSetIfHasChanges(_cameraEnabledActionSet, actionSetList, otherConfigurationSettingsGroup);
			}
			AddActionSetIfHasChanges(_photoUploadEnabledActionSet, actionSetList, otherConfigurationSettingsGroup);
			AddActionSetIfHasChanges(_photoSavePeriodActionSet, actionSetList, otherConfigurationSettingsGroup);
			if (featureMap.HasFeature(FeatureType.CameraEventPhotoSeries))
			{
				AddActionSetIfHasChanges(_photoSeriesSettingsActionSet, actionSetList, otherConfigurationSettingsGroup);
			}
		}

		#endregion

		#region PhotoUploadEnabled

		private readonly IConfigurationActionSet _photoUploadEnabledActionSet;

		public bool IsPhotoUploadEnabled { get; set; }

		/// <summary>
		///     Зачитать признак загрузки фотографий на сервер
		/// </summary>
		/// <param name="commandProcessor">Command processor</param>
		/// <returns></returns>
		private async Task ReadPhotoUploadEnabledAsync(ICommandProcessor commandProcessor)
		{
			var photoUploadEnabledCommand = new CameraUploadCommand();
			// The command built without an argument is the one sent when reading; the device
			// answer replaces the current property value.
			IsPhotoUploadEnabled = await commandProcessor.SendAndReceiveAnswerAsync<bool>(photoUploadEnabledCommand);
		}

		/// <summary>
		/// Each equality delegate compares only the values of its own group, so a change elsewhere
		/// in the camera settings does not affect it.
		/// </summary>
		private bool CheckPhotoUploadEnabledEquality(ICameraSettings otherCameraSettings)
		{
			return IsPhotoUploadEnabled == otherCameraSettings.IsPhotoUploadEnabled;
		}

		/// <summary>
		///     Записать признак загрузки фотографий на сервер
		/// </summary>
		/// <param name="commandProcessor">Command processor</param>
		/// <returns></returns>
		private async Task WritePhotoUploadEnabledAsync(ICommandProcessor commandProcessor)
		{
			var photoUploadEnabledCommand = new CameraUploadCommand(IsPhotoUploadEnabled);
			// The answer is awaited but discarded; the write only has to complete.
			await commandProcessor.SendAndReceiveAnswerAsync<bool>(photoUploadEnabledCommand);
		}

		#endregion

		#region PhotoSavePeriod

		private readonly IConfigurationActionSet _photoSavePeriodActionSet;

		public uint PhotoSavePeriod { get; set; }

		private async Task ReadPhotoSavePeriodAsync(ICommandProcessor commandProcessor)
		{
			var photoSavePeriodCommand = new CameraSavePeriodCommand();
			// The period is carried as uint on both the read and write paths, so the answer type
			// must stay in step with the command.
			PhotoSavePeriod = await commandProcessor.SendAndReceiveAnswerAsync<uint>(photoSavePeriodCommand);
		}

		private bool CheckPhotoSavePeriodEquality(ICameraSettings otherCameraSettings)
		{
			return PhotoSavePeriod == otherCameraSettings.PhotoSavePeriod;
		}

		private async Task WritePhotoSavePeriodAsync(ICommandProcessor commandProcessor)
		{
			var photoSavePeriodCommand = new CameraSavePeriodCommand(PhotoSavePeriod);
			await commandProcessor.SendAndReceiveAnswerAsync<uint>(photoSavePeriodCommand);
		}

		#endregion

		#region PhotoSeriesSettings

		private readonly IConfigurationActionSet _photoSeriesSettingsActionSet;

		public byte PhotoSeriesAlarmInputIndex { get; set; }

		public byte PhotoSeriesShootCount { get; set; }

		public uint PhotoSeriesShootPeriod { get; set; }

		private async Task ReadPhotoSeriesSettingsAsync(ICommandProcessor commandProcessor)
		{
			var photoSeriesSettingsCommand = new CameraEventCommand();
			// The answer is a tuple ordered alarm input index, shoot count, shoot period, and
			// Item1 to Item3 map onto the three properties in that order.
			var parameterInfo = await commandProcessor.SendAndReceiveAnswerAsync<Tuple<byte, byte, uint>>(photoSeriesSettingsCommand);
			PhotoSeriesAlarmInputIndex = parameterInfo.Item1;
			PhotoSeriesShootCount = parameterInfo.Item2;
			PhotoSeriesShootPeriod = parameterInfo.Item3;
		}

		private bool CheckPhotoSeriesSettingsEquality(ICameraSettings otherCameraSettings)
		{
			// All three values must match for the group to count as equal: shoot counts of 3 and 5
			// make the whole set differ, even if the index and period agree.
			return PhotoSeriesAlarmInputIndex == otherCameraSettings.PhotoSeriesAlarmInputIndex &&
				   PhotoSeriesShootCount == otherCameraSettings.PhotoSeriesShootCount &&
				   PhotoSeriesShootPeriod == otherCameraSettings.PhotoSeriesShootPeriod;
		}

		private async Task WritePhotoSeriesSettingsAsync(ICommandProcessor commandProcessor)
		{
			var photoSeriesSettingsCommand = new CameraEventCommand(PhotoSeriesAlarmInputIndex,
																	PhotoSeriesShootCount,
																	PhotoSeriesShootPeriod);
			// The write sends all three values in one command, so one series value cannot be
			// written without the other two.
			await commandProcessor.SendAndReceiveAnswerAsync<Tuple<byte, byte, uint>>(photoSeriesSettingsCommand);
		}

		#endregion

		#region CameraEnabled

		/// <summary>
		///     Включение\выключение камеры
		/// </summary>
		public bool IsCameraEnabled { get; set; }

		private readonly IConfigurationActionSet _cameraEnabledActionSet;

		private async Task ReadCameraEnabledAsync(ICommandProcessor commandProcessor)
		{
			var cameraEnabledCommand = new CameraEnabledCommand();
			// Read only when the camera-enabled set is in the list, which PrepareRead does only
			// without CameraAutoEnable.
			IsCameraEnabled = await commandProcessor.SendAndReceiveAnswerAsync<bool>(cameraEnabledCommand);
		}

		private bool CheckCameraEnabledEquality(ICameraSettings otherCameraSettings)
		{
			return IsCameraEnabled == otherCameraSettings.IsCameraEnabled;
		}

		private async Task WriteCameraEnabledAsync(ICommandProcessor commandProcessor)
		{
			var cameraEnabledCommand = new CameraEnabledCommand(IsCameraEnabled);
			await commandProcessor.SendAndReceiveAnswerAsync<bool>(cameraEnabledCommand);
		}

		#endregion

		#region PrepareConfigList

		/// <summary>
		/// With CameraAutoEnable all four sets are added, the photo series included even without
		/// CameraEventPhotoSeries. Without it, this override adds no camera set and only the base
		/// call runs.
		/// </summary>
		public override void PrepareConfigList(List<IConfigurationActionSet> actionSetList, IFeatureMap featureMap)
		{
			if (featureMap.HasFeature(FeatureType.CameraAutoEnable))
			{
				actionSetList.Add(_cameraEnabledActionSet);
				actionSetList.Add(_photoUploadEnabledActionSet);
				actionSetList.Add(_photoSavePeriodActionSet);
				actionSetList.Add(_photoSeriesSettingsActionSet);
			}
			base.PrepareConfigList(actionSetList, featureMap);
		}

		/// <summary>
		/// Each preparer builds the same command as the matching write method and appends its
		/// CommandData text. The feature map is not used, and despite the Async suffix they run
		/// synchronously.
		/// </summary>
		private void PreparePhotoUploadEnableCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
		{
			var photoUploadEnabledCommand = new CameraUploadCommand(IsPhotoUploadEnabled);
			ConfigList.Add(photoUploadEnabledCommand.CommandData);
		}

		private void PreparePhotoSavePeriodCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
		{
			var photoSavePeriodCommand = new CameraSavePeriodCommand(PhotoSavePeriod);
			ConfigList.Add(photoSavePeriodCommand.CommandData);
		}

		private void PreparePhotoSeriesSettingsCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
		{
			var photoSeriesSettingsCommand = new CameraEventCommand(PhotoSeriesAlarmInputIndex,
																	PhotoSeriesShootCount,
																	PhotoSeriesShootPeriod);
			ConfigList.Add(photoSeriesSettingsCommand.CommandData);
		}

		private void PrepareCameraEnabledCommandAsync(List<string> ConfigList, IFeatureMap featureMap)
		{
			var cameraEnabledCommand = new CameraEnabledCommand(IsCameraEnabled);
			ConfigList.Add(cameraEnabledCommand.CommandData);
		}

		/// <summary>
		///     Внешняя установка команды (для автоматизаии)
		/// </summary>
		/// <param name="actionSetList">Action set list</param>
		/// <param name="featureMap">Feature map</param>
		/// <param name="command">Command</param>
		/// <param name="otherConfiguration">Other configuration</param>
		public override void SetExternalCommand(List<IConfigurationActionSet> actionSetList,
												IFeatureMap featureMap,
												string command,
												IConfiguration otherConfiguration)
		{
			// Commands built from the current values serve twice: the first token of their
			// CommandData names the command, and exact equality with the incoming string shows the
			// value is unchanged.
			var photoUploadEnabledCommand = new CameraUploadCommand(IsPhotoUploadEnabled);
			var photoSavePeriodCommand = new CameraSavePeriodCommand(PhotoSavePeriod);
			var photoSeriesSettingsCommand = new CameraEventCommand(PhotoSeriesAlarmInputIndex,
																	PhotoSeriesShootCount,
																	PhotoSeriesShootPeriod);
			var cameraEnabledCommand = new CameraEnabledCommand(IsCameraEnabled);

			// Splitting on space and comma leaves the text before the first separator in element
			// 0, which is the prefix tested below.
			var photoUploadEnabledArray = photoUploadEnabledCommand.CommandData.Split(' ', ',');
			var photoSavePeriodArray = photoSavePeriodCommand.CommandData.Split(' ', ',');
			var photoSeriesSettingsArray = photoSeriesSettingsCommand.CommandData.Split(' ', ',');
			var cameraEnabledArray = cameraEnabledCommand.CommandData.Split(' ', ',');

			// Only the first branch whose prefix matches runs, because StartsWith is a prefix
			// test. If one command name were a prefix of another, the earlier branch would win, so
			// the order of branches matters.
			if (command.StartsWith(photoUploadEnabledArray[0]))
			{
				// A string identical to the current command text is skipped: nothing is parsed or
				// written.
				if (!Equals(photoUploadEnabledCommand.CommandData, command))
				{
					var isPhotoUploadEnabled = photoUploadEnabledCommand.ProcessExternalCommand(command);
					// The parsed value goes to the other configuration's camera settings, not to
					// this instance, whose properties stay as they were.
					otherConfiguration.SensorSettings.Rs232_CommonSettings.CameraSettings.IsPhotoUploadEnabled =
						isPhotoUploadEnabled;
				}
			}
			else if (command.StartsWith(photoSavePeriodArray[0]))
			{
				if (!Equals(photoSavePeriodCommand.CommandData, command))
				{
					var photoSavePeriod = photoSavePeriodCommand.ProcessExternalCommand(command);
					otherConfiguration.SensorSettings.Rs232_CommonSettings.CameraSettings.PhotoSavePeriod = photoSavePeriod;
				}
			}
			else if (command.StartsWith(photoSeriesSettingsArray[0]))
			{
				if (!Equals(photoSeriesSettingsCommand.CommandData, command))
				{
					// The tuple items map as in ReadPhotoSeriesSettingsAsync: index, count,
					// period.
					var photoSeriesSettingsParams = photoSeriesSettingsCommand.ProcessExternalCommand(command);
					otherConfiguration.SensorSettings.Rs232_CommonSettings.CameraSettings.PhotoSeriesAlarmInputIndex =
						photoSeriesSettingsParams.Item1;
					otherConfiguration.SensorSettings.Rs232_CommonSettings.CameraSettings.PhotoSeriesShootCount =
						photoSeriesSettingsParams.Item2;
					otherConfiguration.SensorSettings.Rs232_CommonSettings.CameraSettings.PhotoSeriesShootPeriod =
						photoSeriesSettingsParams.Item3;
				}
			}
			else if (command.StartsWith(cameraEnabledArray[0]))
			{
				if (!Equals(cameraEnabledCommand.CommandData, command))
				{
					var isCameraEnabled = cameraEnabledCommand.ProcessExternalCommand(command);
					otherConfiguration.SensorSettings.Rs232_CommonSettings.CameraSettings.IsCameraEnabled = isCameraEnabled;
				}
			}
			// The base handler runs after the branches on every call, whether or not a camera
			// command matched.
			base.SetExternalCommand(actionSetList, featureMap, command, otherConfiguration);
		}

		#endregion
	}
}
