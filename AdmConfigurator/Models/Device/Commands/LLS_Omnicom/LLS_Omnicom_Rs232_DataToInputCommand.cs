/*
 * Builds the LLSTOIN command, as a query or with an input index and sensor address, and turns the
 * device reply into an LLS_Omnicom_Rs232_DataToInputAnswer. Parsing first looks for an address and
 * input pair, then for a not-connected message, and throws CommandAnswerParsingException when
 * neither appears.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.LLS_Omnicom
{
    internal class LLS_Omnicom_Rs232_DataToInputCommand : TextCommand<LLS_Omnicom_Rs232_DataToInputAnswer>
    {
        /// <summary>
        /// Takes the number after LLS as the address and the number after a later INPUT as the
        /// input, so "LLS 5 ... INPUT 2" gives address 5 and input 2.
        /// </summary>
        private readonly Regex _llsToInDataAnswerRegex = new Regex("LLS\\s+(?<address>\\d+).*INPUT\\s+(?<input>\\d+)");
        private readonly Regex _llsToInNotConnectedMessageRegex = new Regex("LLS\\s*NOT\\s*CONNECTED");

        public LLS_Omnicom_Rs232_DataToInputCommand()
        {
            CommandData = "LLSTOIN";
        }

        public LLS_Omnicom_Rs232_DataToInputCommand(byte replacedInputIndex, byte sensorAddress)
        {
            // The index goes first, so (2, 5) sends "LLSTOIN 2,5", while the reply lists the
            // address before the input.
            CommandData = $"LLSTOIN {replacedInputIndex},{sensorAddress}";
        }

        protected override LLS_Omnicom_Rs232_DataToInputAnswer ProcessAnswerInternal(string answer)
        {
            Match match = _llsToInDataAnswerRegex.Match(answer);
            if (!match.Success)
            {
                // This is checked only after the data pattern fails, so a reply that contains both
                // forms is read as data.
                match = _llsToInNotConnectedMessageRegex.Match(answer);
                if (!match.Success)
                {
                    throw new CommandAnswerParsingException(CommandData);
                }
                else
                {
                    return new LLS_Omnicom_Rs232_DataToInputAnswer(255, 0); //применяет ответ в ViewModel ( проверка адреса и вывод сообщения "НЕ ПОДКЛЮЧЕНО"); 255-обычный ответ; 0 - нет подключения
                }
            }

            string sensorAddressStr = match.Groups["address"].Value;
            if (string.IsNullOrWhiteSpace(sensorAddressStr))
            {
                throw new CommandAnswerParsingException(CommandData, "address");
            }

            string replacedInputStr = match.Groups["input"].Value;
            if (string.IsNullOrWhiteSpace(replacedInputStr))
            {
                throw new CommandAnswerParsingException(CommandData, "replaced input");
            }

            // Byte.Parse throws OverflowException for values above 255, for example a reply of
            // "LLS 300".
            return new LLS_Omnicom_Rs232_DataToInputAnswer(replacedInputIndex: Byte.Parse(replacedInputStr), address: Byte.Parse(sensorAddressStr));
        }
    }
}
