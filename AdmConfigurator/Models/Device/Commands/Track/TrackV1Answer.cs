/*
 * First-format TRACK answer, which adds the axis angle to the shared settings.
 */
namespace AdmConfigurator.Models.Device.Commands.Track
{
	internal class TrackV1Answer : TrackAnswerBase
	{
		public int Angle { get; }

		public TrackV1Answer(int minimalMoveSpeed, int angle, int distance, int acceleration) : base(minimalMoveSpeed, distance, acceleration)
		{
			Angle = angle;
		}
	}
}
