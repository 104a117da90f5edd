/*
 * Shows the connection status of one server slot in the monitoring view. UpdateState with host
 * settings compares the new address, port and protocol with the copy held in _hostSettings. A
 * blank address marks the slot not configured, and any change resets the progress and disconnects
 * the slot. UpdateState with a tuple feeds GSM progress from the device. The GsmCurrentState
 * setter derives ServerState from it unless the slot is not configured. The same update also
 * builds the tooltip from the error part of the tuple through the enum description converter.
 */
using System;

using GalaSoft.MvvmLight.Messaging;

using Peldevio.Localization.Properties;
using Peldevio.UI.Converters;

using AdmConfigurator.Models;
using AdmConfigurator.Models.Configuration.ServerSettings.HostSettings;
using AdmConfigurator.Models.Device;

namespace AdmConfigurator.ViewModels.Monitoring
{
	internal class MonitoringServerViewModel: ViewModelBase
	{
		#region Fields

		private int _index;

		private ProtocolType _protocolType;
		private ServerState _serverState;
		private GsmStateProgress _gsmCurrentState;
		private string _gsmStateToolTip;
		private bool _supportGsmStateMonitoring;

		private readonly EnumDescriptionTypeConverter _enumToDescriptionConverter;
		/// <summary>
		/// Last host settings seen by UpdateState, kept only to detect a change of address, port or
		/// protocol.
		/// </summary>
		private readonly IHostSettings _hostSettings;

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
		public ProtocolType ProtocolType
		{
			get { return _protocolType; }
			set
			{
				if (value == _protocolType)
					return;
				_protocolType = value;
				RaisePropertyChanged("ProtocolType");
			}
		}
		public ServerState ServerState
		{
			get { return _serverState; }
			set
			{
				if (value == _serverState)
					return;
				_serverState = value;
				RaisePropertyChanged("ServerState");
			}
		}
		public GsmStateProgress GsmCurrentState
		{
			get { return _gsmCurrentState; }
			set
			{
				// Runs before the equality check, so ServerState is derived again even when the
				// progress value repeats. Only DataPacketSendingOk counts as connected; a slot
				// that is NotConfigured keeps that state.
				if (ServerState != ServerState.NotConfigured)
				{
					ServerState = value == GsmStateProgress.DataPacketSendingOk
						? ServerState.Connected
						: ServerState.Disconnected;
				}

				if (value == _gsmCurrentState)
					return;

				_gsmCurrentState = value;
				RaisePropertyChanged("GsmCurrentState");
			}
		}
		public string GsmStateToolTip
		{
			get { return _gsmStateToolTip; }
			set
			{
				if (value == _gsmStateToolTip)
					return;
				_gsmStateToolTip = value;
				RaisePropertyChanged("GsmStateToolTip");
			}
		}
		public bool SupportGsmStateMonitoring
		{
			get { return _supportGsmStateMonitoring; }
			set
			{
				if (value == _supportGsmStateMonitoring)
					return;
				_supportGsmStateMonitoring = value;
				RaisePropertyChanged("SupportGsmStateMonitoring");
			}
		}

		#endregion

		#region Constructors

		public MonitoringServerViewModel(int serverIndex, EnumDescriptionTypeConverter enumToDescriptionConverter, bool supportGsmStateMonitoring)
		{
			_enumToDescriptionConverter = enumToDescriptionConverter;
			Index = serverIndex;

			_hostSettings = new HostSettings(serverIndex);
			SupportGsmStateMonitoring = supportGsmStateMonitoring;
		}

		#endregion

		#region Public Methods

		public void UpdateState(IHostSettings newHostSettings)
		{
			if (newHostSettings == null)
				return;

			ProtocolType = newHostSettings.ProtocolType;

			// A null or whitespace address takes the else branch, which marks the slot as not
			// configured.
			if (!string.IsNullOrWhiteSpace(newHostSettings.Address))
			{
				if (ServerState == ServerState.NotConfigured ||
					_hostSettings.Address != newHostSettings.Address ||
					_hostSettings.Port != newHostSettings.Port ||
					_hostSettings.ProtocolType != newHostSettings.ProtocolType)
				{
					// Order matters here. With ServerState still NotConfigured, this setter leaves
					// it alone, and the next line sets Disconnected. When it was Connected, the
					// setter already gives Disconnected, so the result is the same.
					GsmCurrentState = GsmStateProgress.NotStarted;
					ServerState = ServerState.Disconnected;
				}
			}
			else
			{
				// This setter may first derive Disconnected. The next line then sets
				// NotConfigured, which is the final state.
				GsmCurrentState = GsmStateProgress.TcpClientNotConfigured;
				ServerState = ServerState.NotConfigured;
			}

			// Copied after the comparison, so the next call compares against these values.
			_hostSettings.Address = newHostSettings.Address;
			_hostSettings.Port = newHostSettings.Port;
			_hostSettings.ProtocolType = newHostSettings.ProtocolType;
		}

		public void UpdateState(Tuple<GsmStateError, GsmStateProgress> stateTuple)
		{
			// Goes through the GsmCurrentState setter, so ServerState may change as well.
			GsmCurrentState = stateTuple.Item2;
			var progress = stateTuple.Item1;

			// The as cast gives null when the converter returns no string. The tooltip then ends
			// with an empty pair of quotes.
			string progressDescription = _enumToDescriptionConverter.ConvertTo(progress, typeof(string)) as string;
			GsmStateToolTip = string.Format(Resources.Monitoring_Communication_GsmState_ToolTip_Header + ": \"" + progressDescription + "\"");
		}

		#endregion
	}
}
