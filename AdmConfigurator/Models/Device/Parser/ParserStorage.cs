/*
 * Keeps one parser per packet format: a BoundaryParser for the sync answer format and a
 * LengthParser for the CAN bus format. Each is created once and handed out again on every lookup.
 * Initialize gives every stored parser the same connection, and GetParser throws
 * NotSupportedException for any other format.
 */
using System;
using System.Collections.Generic;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Core;

namespace AdmConfigurator.Models.Device.Parser
{
	internal class ParserStorage : IParserStorage
	{
		private readonly Dictionary<PacketFormat, IParser> _parsers;

		public ParserStorage()
		{
			_parsers = new Dictionary<PacketFormat, IParser>();
			var boundaryParser = new BoundaryParser();
			_parsers.Add(PacketFormat.SyncAnswerFormat, boundaryParser);
			var lengthAsMarkerParser = new LengthParser();
			_parsers.Add(PacketFormat.CanBusAnswerFormat, lengthAsMarkerParser);
		}

		public void Initialize(IConnection deviceConnection)
		{
			foreach (var parser in _parsers.Values)
			{
				parser.Initialize(deviceConnection);
			}
		}

		public IParser GetParser(PacketFormat packetFormat)
		{
			IParser result;
			if (!_parsers.TryGetValue(packetFormat, out result))
			{
				throw new NotSupportedException($"Неизвестный тип формата ответа команды: {packetFormat}");
			}
			return result;
		}
	}
}
