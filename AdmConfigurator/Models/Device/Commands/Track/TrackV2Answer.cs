/*
 * Second-format TRACK answer: shared settings plus one entry per speed mode. The list is stored as
 * given and is null when only common settings were echoed.
 */
using System;
using System.Collections.Generic;

namespace AdmConfigurator.Models.Device.Commands.Track
{
	internal class TrackV2Answer : TrackAnswerBase
	{
		//Item1: Angle, Item2: Crosstrack, Item3: speedModeIndex
		public List<Tuple<int, int, int>> SpeedModeSettings { get; }

		public TrackV2Answer(int minimalMoveSpeed, int distance, int acceleration, List<Tuple<int, int, int>> speedModeSettings) : base(minimalMoveSpeed, distance, acceleration)
		{
			SpeedModeSettings = speedModeSettings;
		}
	}
}
