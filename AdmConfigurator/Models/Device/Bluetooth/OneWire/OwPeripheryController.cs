/*
 * Sends one-wire requests to the device through the command processor and turns its unprompted
 * OWCONFIG answers into the OwSensorsConfigEnd event. Each request method builds a command and
 * returns the processor's typed answer task. The event fires only after Subscribe has attached the
 * handler to a packet processor. UnSubscribe detaches it, and both methods ignore a null
 * processor.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AdmConfigurator.Models.Device.AsyncMessageProcessing;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Commands.OneWire;
using AdmConfigurator.Models.Device.Features;
using AdmConfigurator.Models.Device.Parser;

namespace AdmConfigurator.Models.Device.Bluetooth.OneWire
{
	/// <inheritdoc cref="IOwPeripheryController" />
	internal class OwPeripheryController : IOwPeripheryController, IDataSubscriber<IAsyncPacketProcessor>
	{
		private readonly ICommandProcessor _commandProcessor;
		private readonly IAsyncAnswerPayloadExtractor _asyncAnswerPayloadExtractor;
		private readonly IFeatureMap _featureMap;

		public void Subscribe(IAsyncPacketProcessor asyncPacketProcessor)
		{
			// Subscribing twice adds the handler twice, so each OWCONFIG packet would then raise
			// the event twice.
			if (asyncPacketProcessor != null)
				asyncPacketProcessor.AsyncPacketParsed += OnAsyncPacketParsed;
		}

		public void UnSubscribe(IAsyncPacketProcessor asyncPacketProcessor)
		{
			if (asyncPacketProcessor != null)
				asyncPacketProcessor.AsyncPacketParsed -= OnAsyncPacketParsed;
		}

		protected virtual void RaiseOwSensorsConfigured(OwSensorsConfiguredArgs e)
		{
			OwSensorsConfigEnd?.Invoke(this, e);
		}

		private void OnAsyncPacketParsed(object sender, AsyncAnswerParsedArgs e)
		{
			string name = e.Command;
			string content = e.AnswerContent;

			switch (name)
			{
				// Only OWCONFIG packets are handled; any other command name passes through with no
				// effect.
				case "OWCONFIG":
					// The payload is read as an int and passed unchanged into the event arguments.
					var result = _asyncAnswerPayloadExtractor.ExtractPayload<int>(name, content);
					RaiseOwSensorsConfigured(new OwSensorsConfiguredArgs(result));
					break;
			}
		}

		/// <inheritdoc />
		public Task<List<OwTempSensorInfo>> GetOwSensorsInfoAsync()
		{
			var cmd = new OwtempCommand();
			return _commandProcessor.SendAndReceiveAnswerAsync<List<OwTempSensorInfo>>(cmd);
		}

		/// <inheritdoc/>
		public event System.EventHandler<OwSensorsConfiguredArgs> OwSensorsConfigEnd;

		/// <inheritdoc/>
		public Task<int> StartConfigAsync()
		{
			// The same command type serves both directions: true here, false in StopConfigAsync.
			var cmd = new OwconfigCommand(true);
			return _commandProcessor.SendAndReceiveAnswerAsync<int>(cmd);
		}
		
		/// <inheritdoc/>
		public Task<int> StopConfigAsync()
		{
			var cmd = new OwconfigCommand(false);
			return _commandProcessor.SendAndReceiveAnswerAsync<int>(cmd);
		}

		/// <inheritdoc/>
		public OwPeripheryController(ICommandProcessor commandProcessor, 
			IAsyncAnswerPayloadExtractor asyncAnswerPayloadExtractor,
			IFeatureMap featureMap)
		{
			_commandProcessor = commandProcessor;
			_asyncAnswerPayloadExtractor = asyncAnswerPayloadExtractor;
			_featureMap = featureMap;
		}
	}
}
