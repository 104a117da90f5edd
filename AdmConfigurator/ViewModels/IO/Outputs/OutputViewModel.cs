/*
 * Drives one device output from the UI and keeps both configuration copies in step with it. A
 * write to State during construction, or while a device call is running, only stores the value and
 * raises a change. At any other time it starts SetOutputState and leaves the field alone.
 * SetOutputState shows a progress dialog, asks the device to switch the output and takes the state
 * the device reports. On a match it writes that state into both configurations and raises State;
 * on a mismatch it shows an error dialog.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

using GalaSoft.MvvmLight.Messaging;

using MahApps.Metro.Controls.Dialogs;

using Peldevio.Localization.Properties;

using AdmConfigurator.Models.Configuration;
using AdmConfigurator.Models.Configuration.IoSettings;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Device;
using AdmConfigurator.MVVM.Dialogs;

namespace AdmConfigurator.ViewModels.IO.Outputs
{
	internal class OutputViewModel: ViewModelBase
	{
		#region Fields

		private int _index;
		private bool _state;
		/// <summary>
		/// Selects what a State write does. When false, the value is stored directly; when true,
		/// the value is sent to the device.
		/// </summary>
		private bool _isVMReadyForUserInteraction;

		private readonly IDeviceService _deviceService;
		private readonly IMetroDialogManager _dialogManager;

		#endregion

		#region Properties

		public int Index
		{
			get { return _index; }
			set
			{
				if (value == _index)
					return;
				_index = value;
				RaisePropertyChanged("Index");
			}
		}

		public bool State
		{
			get { return _state; }
			set
			{
				if (value == _state)
					return;

				// In this branch _state is not assigned. The bound value changes only once
				// SetOutputState has the device's answer and raises State.
				if (_isVMReadyForUserInteraction)
				{
					SetOutputState(Index, value);
				}
				else
				{
					_state = value;
					RaisePropertyChanged("State");
				}
			}
		}

		#endregion

		#region Constructors

		public OutputViewModel(IDeviceService deviceService, IConfigurationService configurationService,
			IMetroDialogManager dialogManager, int index, bool state)
			: base(configurationService)
		{
			_deviceService = deviceService;
			_dialogManager = dialogManager;

			// Clearing the flag before State is set makes the initial state a plain store. Without
			// it, building the view model would send a command to the device.
			_isVMReadyForUserInteraction = false;
			Index = index;
			State = state;
			_isVMReadyForUserInteraction = true;
		}

		#endregion

		#region Private Members

		private async void SetOutputState(int index, bool newState)
		{
			// Cleared for the whole operation, so State writes made meanwhile are stored locally
			// and start no second device call.
			_isVMReadyForUserInteraction = false;

			var stateString = newState ? Resources.Sensor_Outputs_State_Active : Resources.Sensor_Outputs_State_Inactive;
			var progressDialogController = await _dialogManager.ShowProgressDialogAsync(Resources.Sensor_Outputs_Dialog_Header_Title, string.Format(Resources.Sensor_Outputs_SetOperation_ProgressDialog_Message, stateString, index), false);
			progressDialogController.SetIndeterminate();

			// The field takes the state the device reports, not the requested one. The comparison
			// below uses that difference to tell success from failure.
			_state = await _deviceService.SetOutputStateAsync(index, newState);
			await Task.Delay(100);
			await progressDialogController.CloseSafeAsync();

			// Both configurations are written only when the device confirms the requested state.
			if (_state == newState)
			{
				UpdateConfiguration(ConfigurationService.CurrentConfiguration, index, _state);
				UpdateConfiguration(ConfigurationService.DeviceConfiguration, index, _state); // чтобы потом корректно вычислялось изменение параметров в старом коде (Td)
				RaisePropertyChanged("State");
			}
			else
			{
				await _dialogManager.ShowMessageDialogAsync(Resources.Sensor_Outputs_Dialog_Header_Title, string.Format(Resources.Sensor_Outputs_SetOperation_ErrorDialog_Message, stateString, index), MessageBoxButton.OK);
			}
			// Re-enabled after either outcome, so later user changes reach the device again.
			_isVMReadyForUserInteraction = true;
		}

		/// <summary>
		/// Writes silently skip a configuration with no IoSettings, no OutputsStates list or too
		/// few entries. For example, with 4 entries, outputIndex 4 changes nothing.
		/// </summary>
		private void UpdateConfiguration(IConfiguration configuration, int outputIndex, bool outputState)
		{
			if (configuration?.IoSettings == null)
				return;

			if (configuration.IoSettings.OutputsStates == null || configuration.IoSettings.OutputsStates.Count <= outputIndex)
				return;

			configuration.IoSettings.OutputsStates[outputIndex] = outputState;
		}

		#endregion
	}
}
