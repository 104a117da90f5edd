/*
 * Read-only track settings shared by both TRACK answer formats, set once by derived answers'
 * constructors.
 */
namespace AdmConfigurator.Models.Device.Commands.Track
{
	internal abstract class TrackAnswerBase
	{
		public int MinimalMoveSpeed { get; }
		public int Distance { get; }
		public int Acceleration { get; }

		protected TrackAnswerBase(int minimalMoveSpeed, int distance, int acceleration)
		{
			MinimalMoveSpeed = minimalMoveSpeed;
			Distance = distance;
			Acceleration = acceleration;
		}
	}
}
