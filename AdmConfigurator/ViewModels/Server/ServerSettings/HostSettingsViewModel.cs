/*
 * Edits one server's host settings (address, port and protocol) and keeps a chosen hosting preset
 * in step with them. Load copies an IHostSettings in while _isConfigurationLoading is set, which
 * holds back the enable/disable side effects. It then fits the preset list to the device, picks
 * the preset that matches the address, port and protocol, and rebuilds the protocol list. After
 * that, the commands keep the values in sync: editing the path re-matches a preset, activating a
 * preset copies its path in, and changing the protocol either re-matches or re-applies the preset.
 * Save writes the values back with the address normalized.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration.Service;
using AdmConfigurator.Models.Configuration.ServerSettings.HostSettings;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.HostPresets;
using AdmConfigurator.Models.HostPresets.Core;
using AdmConfigurator.MVVM;
using Peldevio.Localization.Properties;
using ServerPathSettings = AdmConfigurator.Models.HostPresets.Core.ServerPathSettings;

namespace AdmConfigurator.ViewModels.Server.ServerSettings
{
	/// <summary>
	/// Carries the enabled state a server was just switched to.
	/// </summary>
	internal class ServerEnabledStateChangedEventArgs : EventArgs
	{
		public bool NewState { get; }

		public ServerEnabledStateChangedEventArgs(bool newState)
		{
			NewState = newState;
		}
	}

	internal class HostSettingsViewModel : ViewModelBase
	{
		/// <summary>
		/// Raised when IsServerEnabled is set outside Load, with the value that was set.
		/// </summary>
		public event EventHandler<ServerEnabledStateChangedEventArgs> ServerEnabledStateChanged;

		private const ProtocolType DefaultProtocolType = ProtocolType.ADM;
		/// <summary>
		/// Address and port written when a server is switched off; with multi-server support, Load
		/// treats a blank address as a disabled server.
		/// </summary>
		private const string ServerDisabledAddress = "";
		private const int ServerDisabledPort = 0;

		private ObservableCollection<ProtocolType> _availableProtocolTypes;
		private ObservableCollection<IHostingPreset> _hostingPresets;
		private IHostingPreset _selectedHostingPreset;
		private ProtocolType _protocolType;
		private int _serverIndex;
		private bool _supportedMultiServerConfiguration;
		private bool _isServerEnabled;
		private bool _canDisableServer;
		private ICommand _updatePresetByServerPathCommand;
		private ICommand _updatePresetByProtocolCommand;
		private ICommand _activateHostingPresetCommand;

		private readonly ServerPathSettings _serverPathSettings;
		private readonly IFeatureMap _featureMap;
		private readonly IDeviceService _deviceService;

		/// <summary>
		/// Looked up once in the constructor, so FilterHostingPresets can remove and re-add these
		/// same instances across loads.
		/// </summary>
		private readonly IHostingPreset _omnicomPreset;
		private readonly IHostingPreset _pilotPreset;
		private readonly IHostingPreset _rnisPreset;

		/// <summary>
		/// Selection that was current before the latest assignment; ActivateHostingPresetInternal
		/// reads it to skip overwriting the path when Unknown stays Unknown.
		/// </summary>
		private IHostingPreset _previousSelectedHostingPreset;

		/// <summary>
		/// Lets M2M stay offered for a device with the deprecated M2M feature that was loaded with
		/// M2M, even without the ProtocolM2M feature.
		/// </summary>
		private bool _needToShowM2MProtocolForDeprecatedDevice;

		/// <summary>
		/// True only while Load runs, so the IsServerEnabled setter neither clears the path nor
		/// raises ServerEnabledStateChanged.
		/// </summary>
		private bool _isConfigurationLoading;

		public ObservableCollection<ProtocolType> AvailableProtocolTypes
		{
			get => _availableProtocolTypes;
			set
			{
				if (Equals(value, _availableProtocolTypes))
				{
					return;
				}
				_availableProtocolTypes = value;
				RaisePropertyChanged(nameof(AvailableProtocolTypes));
			}
		}

		public ObservableCollection<IHostingPreset> HostingPresets
		{
			get => _hostingPresets;
			set
			{
				if (value == _hostingPresets)
				{
					return;
				}
				_hostingPresets = value;
				RaisePropertyChanged(nameof(HostingPresets));
			}
		}

		public IHostingPreset SelectedHostingPreset
		{
			get => _selectedHostingPreset;
			set
			{
				// The old value is kept on every set, even when the same preset is assigned again.
				_previousSelectedHostingPreset = _selectedHostingPreset;
				_selectedHostingPreset = value;
				RaisePropertyChanged(nameof(SelectedHostingPreset));
			}
		}

		[NotifyConfigurationChanged]
		public string Address
		{
			// Address and Port live in _serverPathSettings, the same object
			// SelectPresetByServerPath compares against preset paths.
			get => _serverPathSettings.Address;
			set
			{
				if (_serverPathSettings.Address == value)
				{
					return;
				}
				_serverPathSettings.Address = value;
				RaisePropertyChanged(nameof(Address));
			}
		}

		[NotifyConfigurationChanged]
		public int Port
		{
			get => _serverPathSettings.Port;
			set
			{
				_serverPathSettings.Port = value;
				RaisePropertyChanged(nameof(Port));
			}
		}

		[NotifyConfigurationChanged]
		public ProtocolType ProtocolType
		{
			get => _protocolType;
			set
			{
				// Presets are updated for the new protocol before the field changes, and this runs
				// even when the value is unchanged.
				UpdatePresets(value);
				_protocolType = value;
				RaisePropertyChanged(nameof(ProtocolType));
			}
		}

		public int ServerIndex
		{
			get => _serverIndex;
			set
			{
				if (value == _serverIndex)
				{
					return;
				}
				_serverIndex = value;
				RaisePropertyChanged(nameof(ServerIndex));
			}
		}

		public bool SupportedMultiServerConfiguration
		{
			get => _supportedMultiServerConfiguration;
			set
			{
				_supportedMultiServerConfiguration = value;
				RaisePropertyChanged(nameof(SupportedMultiServerConfiguration));
			}
		}

		[NotifyConfigurationChanged]
		public bool IsServerEnabled
		{
			get => _isServerEnabled;
			set
			{
				_isServerEnabled = value;
				RaisePropertyChanged(nameof(IsServerEnabled));
				if (!_isConfigurationLoading)
				{
					if (!value)
					{
						// Switching off wipes the path and re-matches a preset, which also
						// rebuilds the protocol list and can reset ProtocolType.
						Address = ServerDisabledAddress;
						Port = ServerDisabledPort;
						UpdatePresetByServerPath();
					}
					RaiseServerEnabledStateChanged(value);
				}
			}
		}

		public bool CanDisableServer
		{
			get => _canDisableServer;
			set
			{
				if (value == _canDisableServer)
				{
					return;
				}

				_canDisableServer = value;
				RaisePropertyChanged(nameof(CanDisableServer));
			}
		}

		public ICommand UpdatePresetByServerPathCommand
		{
			get
			{
				// Each command is created on first access and reused after that.
				return _updatePresetByServerPathCommand ?? (_updatePresetByServerPathCommand = new RelayCommand(o => UpdatePresetByServerPath()));
			}
		}

		public ICommand UpdatePresetByProtocolCommand
		{
			get
			{
				return _updatePresetByProtocolCommand ?? (_updatePresetByProtocolCommand = new RelayCommand(o => UpdatePresetByProtocol()));
			}
		}

		public ICommand ActivateHostingPresetCommand
		{
			get
			{
				return _activateHostingPresetCommand ?? (_activateHostingPresetCommand = new RelayCommand(o => ActivateHostingPreset()));
			}
		}

		public HostSettingsViewModel(int serverIndex, IDeviceService deviceService, IConfigurationService configurationService) : base(configurationService)
		{
			_serverPathSettings = new ServerPathSettings(ServerDisabledAddress, ServerDisabledPort);
			_deviceService = deviceService;
			_featureMap = _deviceService.GetFeatureMap();
			ServerIndex = serverIndex;
			AvailableProtocolTypes = new ObservableCollection<ProtocolType>();
			HostingPresets = CreateHostingPresets();
            // First throws if no preset has that operator; CreateHostingPresets contains one of
            // each, so these lookups succeed.
            _omnicomPreset = HostingPresets.First(preset => preset.HostingOperator == HostingOperator.Omnicom);
            _rnisPreset = HostingPresets.First(preset => preset.HostingOperator == HostingOperator.Rnis);
            _pilotPreset = HostingPresets.First(preset => preset.HostingOperator == HostingOperator.Pilot);
			SupportedMultiServerConfiguration = false;
			_isConfigurationLoading = false;
			CanDisableServer = true;
		}

		public void Load(IHostSettings hostSettings, bool hasMultiServerSupport)
		{
			try
			{
				// Set before anything else; the finally block clears it even on the early return
				// or an exception.
				_isConfigurationLoading = true;
				SupportedMultiServerConfiguration = hasMultiServerSupport;
				if (hostSettings == null)
				{
					// With null settings, only the multi-server flag changes.
					return;
				}

				var deviceType = _deviceService.DeviceIdentification.DeviceType;
				// Order matters: fit presets to the device, set the path, then the protocol (whose
				// setter updates presets for it), and only then match a preset.
				FilterHostingPresets(deviceType);
				UpdatePresets(deviceType);
				Address = hostSettings.Address;
				Port = hostSettings.Port;
				ProtocolType = hostSettings.ProtocolType;
				SelectPresetByServerPath(_serverPathSettings);

				// Right after loading, the state counts as coming from the Unknown preset for the
				// next ActivateHostingPresetInternal call.
				_previousSelectedHostingPreset = GetUnknownPreset();
				_needToShowM2MProtocolForDeprecatedDevice = _featureMap.HasFeature(FeatureType.ProtocolM2MDeprecated) && hostSettings.ProtocolType == ProtocolType.M2M;

				// Can replace the loaded protocol with the preset's default if the loaded one is
				// not offered.
				UpdateAvailableProtocols(SelectedHostingPreset);

				CanDisableServer = true;
				// With multi-server support, a blank address means disabled; otherwise the server
				// is always enabled.
				if (SupportedMultiServerConfiguration)
				{
					IsServerEnabled = !string.IsNullOrWhiteSpace(Address);
				}
				else
				{
					IsServerEnabled = true;
				}
			}
			finally
			{
				_isConfigurationLoading = false;
			}
		}

		public void Save(IHostSettings hostSettings)
		{
			if (hostSettings == null)
			{
				return;
			}

			hostSettings.Address = ConvertToDeviceAddressFormat(Address);
			hostSettings.Port = Port;
			hostSettings.ProtocolType = ProtocolType;
		}

		private string ConvertToDeviceAddressFormat(string address)
		{
			var ret = address;
			if (!string.IsNullOrWhiteSpace(address))
			{
				ret = address.Trim();
				ret = ret.Replace("http://", string.Empty);
				ret = ret.Replace(',', '.');
			}
			return ret;
		}

		private void UpdatePresetByServerPath()
		{
			SelectPresetByServerPath(_serverPathSettings);
			UpdateAvailableProtocols(SelectedHostingPreset);
		}

		private void UpdatePresetByProtocol()
		{
			// An Unknown preset gets re-matched against the path under the new protocol and
			// activated; a named preset has its current port and address copied back in.
			if (SelectedHostingPreset.HostingOperator == HostingOperator.Unknown)
			{
				SelectPresetByServerPath(_serverPathSettings);
				ActivateHostingPreset();
			}
			else
			{
				var preset = SelectedHostingPreset.ServerPathSettings;
				Port = preset.Port;
				Address = preset.Address;
			}
		}

		private void SelectPresetByServerPath(ServerPathSettings servePathSettings)
		{
			IHostingPreset selectedPreset = null;
			// If the device lacks the current protocol, no preset is searched and Unknown is
			// selected.
			if (CheckIsPorotocolSupportedByDevice(ProtocolType))
			{
				// The first preset whose path equals the current one (by ==) and that supports the
				// protocol wins, so list order decides ties.
				selectedPreset = HostingPresets.FirstOrDefault(preset => preset.ServerPathSettings == servePathSettings && preset.CheckProtocolSupport(ProtocolType));
			}
			SelectedHostingPreset = selectedPreset ?? GetUnknownPreset();
		}

		private void SelectPresetByOperator(HostingOperator currentHostingOperator)
		{
			// Leaves the selection as it is when no preset in the list has that operator.
			var preset = HostingPresets.FirstOrDefault(x => x.HostingOperator == currentHostingOperator);
			if (preset != null)
			{
				SelectedHostingPreset = preset;
			}
		}

		private ObservableCollection<IHostingPreset> CreateHostingPresets()
		{
			// Includes the Unknown preset, which GetUnknownPreset and the fallback selection
			// depend on.
			return new ObservableCollection<IHostingPreset>
			{
				new DefaultPreset(),
				new UnknownPreset(),
				new MelrizaPreset(),
				new GlonassSoftPreset(),
				new WialonPreset(),
				new OmnicomPreset(),
				new GlobarsPreset(),
				new RuhavikPreset(),
				new RnisPreset(),
				new EraGlonassPreset(),
				new LiveGpsTracking(),
				new AxentaPreset(),
				new PilotPreset(),
			};
		}

		private void FilterHostingPresets(DeviceType deviceType)
		{
			// Adm50 drops Omnicom; other device types append it again if an earlier Load removed
			// it.
			switch (deviceType)
			{
				case DeviceType.Adm50:
					HostingPresets.Remove(_omnicomPreset);
					break;
				default:
					if (!HostingPresets.Contains(_omnicomPreset))
					{
						HostingPresets.Add(_omnicomPreset);
					}
					break;
			}

            // RNIS is removed when the device lacks EGTS and is not re-added here.
            if (!_featureMap.HasFeature(FeatureType.ProtocolEGTS))
            {
                HostingPresets.Remove(_rnisPreset);
            }
        }

		public void UpdatePresets(DeviceType deviceType)
		{
			foreach (var preset in HostingPresets)
			{
				preset.Update(deviceType);
			}
		}

		/// <summary>
		/// Only presets that support the protocol are updated.
		/// </summary>
		public void UpdatePresets(ProtocolType protocolType)
		{
			foreach (var preset in HostingPresets)
			{
				if (preset.CheckProtocolSupport(protocolType))
				{
					preset.Update(protocolType);
				}
			}
		}

		public void UpdatePresets(CultureInfo culture)
		{
			foreach (var preset in HostingPresets)
			{
				preset.Update(culture);
			}
		}

		private IHostingPreset GetUnknownPreset()
		{
			return HostingPresets.First(preset => preset.HostingOperator == HostingOperator.Unknown);
		}

		/// <summary>
		/// Data-error indexer: only Port is validated; every other column reports no error.
		/// </summary>
		public override string this[string columnName]
		{
			get
			{
				var ret = string.Empty;
				if (columnName == nameof(Port))
				{
					ret = ValidatePort(Port);
				}
				return ret;
			}
		}

		private string ValidatePort(int port)
		{
			// Port 0 passes, which matches the port used for a disabled server.
			const int MinPort = 0;
			const int MaxPort = 65535;
			if (port >= MinPort && port <= MaxPort)
			{
				return string.Empty;
			}

			return Resources.Settings_Server_Hosting_PortValidation_Message;
		}

		private void ActivateHostingPresetInternal()
		{
			// The path is copied unless both previous and current presets are Unknown. So
			// switching from a named preset to Unknown copies Unknown's path, while Unknown
			// followed by Unknown keeps what the user typed.
			var isPreviousPresetUnknown = _previousSelectedHostingPreset != null && _previousSelectedHostingPreset.HostingOperator == HostingOperator.Unknown;
			var isCurrentPresetUnknown = _selectedHostingPreset.HostingOperator == HostingOperator.Unknown;
			if (!isPreviousPresetUnknown || !isCurrentPresetUnknown)
			{
				Address = _selectedHostingPreset.ServerPathSettings.Address;
				Port = _selectedHostingPreset.ServerPathSettings.Port;
			}
		}

		private void ActivateHostingPreset()
		{
			// The protocol list is rebuilt first, so ProtocolType and the presets it updates
			// settle before the path is copied.
			UpdateAvailableProtocols(SelectedHostingPreset);
			ActivateHostingPresetInternal();
		}

		private bool IsPresetSupportsOnlyEgtsProtocol(IHostingPreset preset)
		{
			// RNIS and ERA-GLONASS presets are limited to EGTS, so ADM is left out of their list.
			switch (preset.HostingOperator)
			{
				case HostingOperator.Rnis:
				case HostingOperator.EraGlonass:
					return true;
				default:
					return false;
			}
		}

		private void UpdateAvailableProtocols(IHostingPreset preset)
		{
			// The list is rebuilt from scratch. ADM is offered unless the preset is EGTS-only.
			// EGTS needs the device feature and preset support, M2M needs preset support plus the
			// feature or the deprecated flag, and WIPS needs both.
			AvailableProtocolTypes.Clear();
			if (!IsPresetSupportsOnlyEgtsProtocol(preset))
			{
				AvailableProtocolTypes.Add(ProtocolType.ADM);
			}

            if (_featureMap.HasFeature(FeatureType.ProtocolEGTS) && preset.CheckProtocolSupport(ProtocolType.EGTS))
			{
				AvailableProtocolTypes.Add(ProtocolType.EGTS);
			}

			if (preset.CheckProtocolSupport(ProtocolType.M2M))
			{
				if (_featureMap.HasFeature(FeatureType.ProtocolM2M) || _needToShowM2MProtocolForDeprecatedDevice)
				{
					AvailableProtocolTypes.Add(ProtocolType.M2M);
				}
			}

			if (preset.CheckProtocolSupport(ProtocolType.WIPS) && _featureMap.HasFeature(FeatureType.ProtocolWialonIps))
			{
				AvailableProtocolTypes.Add(ProtocolType.WIPS);
			}
			// Keeps the current protocol if it is still offered, else falls back. For example,
			// selecting RNIS while ADM is set drops ADM from the list, so ProtocolType becomes
			// EGTS.
			var defaultProtocolForPreset = IsPresetSupportsOnlyEgtsProtocol(preset) ? ProtocolType.EGTS : DefaultProtocolType;
			ProtocolType = AvailableProtocolTypes.Contains(_protocolType) ? _protocolType : defaultProtocolForPreset;
		}

		private bool CheckIsPorotocolSupportedByDevice(ProtocolType protocolType)
		{
			// Each of EGTS, M2M and WIPS needs its device feature; ADM always passes.
			if (protocolType == ProtocolType.EGTS && !_featureMap.HasFeature(FeatureType.ProtocolEGTS))
			{
				return false;
			}

			if (protocolType == ProtocolType.M2M && !_featureMap.HasFeature(FeatureType.ProtocolM2M))
			{
				return false;
			}

			return !(protocolType == ProtocolType.WIPS && !_featureMap.HasFeature(FeatureType.ProtocolWialonIps));
		}

		protected virtual void RaiseServerEnabledStateChanged(bool newState)
		{
			// The event is raised only if there are subscribers.
			ServerEnabledStateChanged?.Invoke(this, new ServerEnabledStateChangedEventArgs(newState));
		}
	}

}
