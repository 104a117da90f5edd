/*
 * Reads or writes the STATIC enable flag. The setter sends 0 or 1. The answer is reduced to its
 * first decimal digit, which becomes the boolean result.
 */
using System;
using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Core.Text;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Static
{
	// STATIC команда возвращает/устанавливает статус разрешения датчика стоянки [personal_tracker_only].
	// По умолчанию датчик стоянки выключен. После включения нужно рестартовать ADM
	internal class PersonalTrackerStaticCommand : TextCommand<bool>
	{
		private const string CommandName = "STATIC";

		/// <summary>
		/// Matches the first digit anywhere in the answer, so "STATIC 1" yields "1"; an answer with
		/// no digit throws.
		/// </summary>
		private static readonly Regex AnswerRegex = new Regex(@"\d");

		public PersonalTrackerStaticCommand()
		{
			CommandData = CommandName;
		}

		public PersonalTrackerStaticCommand(bool isStaticEnabled)
		{
			CommandData = $"{CommandName} {Convert.ToInt32(isStaticEnabled)}";
		}

		protected override bool ProcessAnswerInternal(string answer)
		{
			var match = AnswerRegex.Match(answer);
			if (!match.Success)
				throw new CommandAnswerParsingException(CommandData);

			var staticIsEnabledString = match.Value;
			ValidateParamString(staticIsEnabledString, "staticEnabled");

			// Any non-zero digit maps to true, and "0" maps to false.
			return Convert.ToBoolean(int.Parse(staticIsEnabledString));
		}
	}
}
