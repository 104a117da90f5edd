/*
 * Splits the bytes read into a buffer into packets whose header gives the payload length. A packet
 * is a signature byte, then a length byte three bytes after it, then that many 7-byte units of
 * payload. ReadAndParseData runs a state machine over the buffer and raises PacketParsed with only
 * the payload bytes, tagged as the CAN bus answer format. When the buffer ends partway through a
 * packet, the state and positions are kept so the next call carries on from there.
 * ResetStateCustom sends everything back to the signature search.
 */
using System;
using AdmConfigurator.Models.Device.Commands.Core;

namespace AdmConfigurator.Models.Device.Parser
{
	internal class LengthParser : ParserBase
	{
		private enum ParserState
		{
			// поиск сигнатуры начала заголовка
			Idle,

			// сигнатура найдена
			SignatureIsFound,

			// размер полезной нагрузки найден
			PayloadSizeIsFound,

			// скачиваем остаток пакета
			DownloadingPayload
		}

		private ParserState _parserState;
		private const int HeaderSize = 4;
		private const int SignatureSize = 1;
		private const byte SignatureByte = 2;
		private const int PayloadLengthPosition = 3;
		private const int CanTagContainerSize = 7;
		private int _payloadSize;
		private int _signaturePosition;
		private int _payloadPosition;

		protected override int MinDataSizeForParse => HeaderSize;

		public LengthParser()
		{
			_parserState = ParserState.Idle;
			_payloadSize = NotSetValue;
			_signaturePosition = NotSetValue;
			_payloadPosition = NotSetValue;
		}

		public override void ReadAndParseData()
		{
			// NotSetValue means no packet is in progress, so true is passed only between packets;
			// false is passed while a packet found earlier is still incomplete.
			var readNewData = _signaturePosition == NotSetValue; // нужны ли новые данные или имеющихся уже недостаточно и нужно дальше их дочитать

			ReadDataToBuffer(readNewData);
			// The loop stops when the tail is used up (MoveToDataEnd sets it to zero) or when no
			// signature is left in the data.
			while (TailSize > 0 && !NotEnoughDataToStartParsing)
			{
				switch (_parserState)
				{
					case ParserState.Idle:
						if (FindSignature())
						{
							_parserState = ParserState.SignatureIsFound;
						}
						else
						{
							NotEnoughDataToStartParsing = true;
						}
						break;
					case ParserState.SignatureIsFound:
						// After the signature, at least three more bytes (HeaderSize 4 minus
						// SignatureSize 1) are needed before the length byte can be read;
						// otherwise parsing waits for the next call.
						if (TailSize < MinDataSizeForParse - SignatureSize)
						{
							MoveToDataEnd();
						}
						else
						{
							_parserState = ParserState.PayloadSizeIsFound;
						}
						break;
					case ParserState.PayloadSizeIsFound:
						// Example: a length byte of 3 gives 3 * 7 = 21 payload bytes.
						_payloadSize = GetPayloadSize();
						// A zero length still raises a packet event, with an empty array, before
						// the parser goes back to looking for a signature.
						if (_payloadSize == 0)
						{
							ProcessEmptyPayload();
							ResetStateCustom();
						}
						else
						{
							MoveToPayloadBegining();
						}
						break;
					case ParserState.DownloadingPayload:
						// Example: payload at position 4, length 14, and 12 bytes buffered gives 8
						// < 14, so the state is kept and parsing waits for more data.
						if (DataSize - _payloadPosition < _payloadSize)
						{
							MoveToDataEnd();
						}
						else
						{
							ProcessPayload();
							ResetStateCustom();
						}
						break;
					default:
						throw new ArgumentOutOfRangeException("Неизвестное состояние длины границ: " + _parserState);
				}
			}
		}

		protected override void ResetStateCustom()
		{
			_parserState = ParserState.Idle;
			_payloadPosition = NotSetValue;
			_payloadSize = NotSetValue;
			_signaturePosition = NotSetValue;
		}

		private bool FindSignature()
		{
			CurrentPosition = FindByte(SignatureByte, DataBuffer, CurrentPosition, DataSize);
			if (CurrentPosition == NotSetValue)
			{
				return false;
			}

			_signaturePosition = CurrentPosition;
			CurrentPosition++;
			TailSize = DataSize - CurrentPosition;
			return true;
		}

		private int GetPayloadSize()
		{
			// The length byte sits at offset 3 from the signature, the last byte of the 4-byte
			// header.
			CurrentPosition = _signaturePosition + PayloadLengthPosition;
			return CalculatePayloadSize(DataBuffer[CurrentPosition]);
		}

		private int CalculatePayloadSize(byte rawPayloadSize)
		{
			return rawPayloadSize * CanTagContainerSize;
		}

		private void MoveToPayloadBegining()
		{
			// Steps past the length byte, so the payload starts right after the header.
			CurrentPosition++;
			_payloadPosition = CurrentPosition;
			_parserState = ParserState.DownloadingPayload;
		}

		private void MoveToDataEnd()
		{
			CurrentPosition = DataSize;
			TailSize = DataSize - CurrentPosition;
		}

		private void ProcessEmptyPayload()
		{
			var payload = ConstructEmptyPayload();
			RaisePacketParsed(new PacketParsedEventArgs(payload, PacketFormat.CanBusAnswerFormat));
			
			// Steps past the length byte, which CurrentPosition still points at from
			// GetPayloadSize.
			CurrentPosition++;
			TailSize = DataSize - CurrentPosition;
		}

		private void ProcessPayload()
		{
			CurrentPosition = _payloadPosition + _payloadSize;
			var payload = ConstructPayload();
			RaisePacketParsed(new PacketParsedEventArgs(payload, PacketFormat.CanBusAnswerFormat));
		}

		private byte[] ConstructEmptyPayload()
		{
			return new byte[0];
		}

		private byte[] ConstructPayload()
		{
			var rawAnswer = new byte[_payloadSize];
			Buffer.BlockCopy(DataBuffer, _payloadPosition, rawAnswer, 0, _payloadSize); // в массив с которым дальше работаем копируем только полезную нагрузку
			return rawAnswer;
		}
	}
}
