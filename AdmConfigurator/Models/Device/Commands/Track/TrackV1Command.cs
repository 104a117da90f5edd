using System.Text.RegularExpressions;
using AdmConfigurator.Models.Device.Commands.Exceptions;

namespace AdmConfigurator.Models.Device.Commands.Track
{
    // TrackV1Command command is used to configure ADM in driving direction detection mode(TFEATURES func=0 or TFEATURES func=1 до версии 1.3.1.9).
    // Command parameters are:
    // 1. minimumMoveSpeed - the threshold of speed for electrical to mechanical axis angle calculation(idle noise filtering). Minimal speed is 2.5 km/h. If you need to filter all noise coming from idle, you should select the value of 15 km/h. By default the value is 4 km/h.
    // 2. angle - the estimated angle between accelerometer axises and car body in degrees(0-359). To recalculate the angle you do not need to reset ADM. If you want ADM to detect axis angle automatically - select the value of 255.
    // 3. distance - move cycle size(distance in meters). At the end of this distance ADM does final calculations(2-255). By default it's 30 meters.
    // 4. acceleration - acceleration threshold(20-1000). Any input less than 20 will be fixed to 20. By default it's 30.
    // All parameters are mandatory. When setting axis angle electrical to mechanical axis angle calculator is resetted.
    // Axis angles id default value is 0. If accelerometer is inverted by Y axis, the value of angle should be 180 degrees(see table below).
    // Table of angle values:
    //  0 - normal installation
    //  180 - vertical flipped installation, accelerometer measures invert acceleration on Y axis
    //  90 - installation rotated 90 degrees
    //  270 - installation rotated 270 degrees
    // Usage example:
    // > TRACK 5,255,50,30
    // < TRACK 5,255,50,30
    internal class TrackV1Command : Adm50SmallTimeoutCommand<TrackV1Answer>
    {
        /// <summary>
        /// Four comma-separated numbers in the order speed, angle, distance, acceleration, e.g.
        /// "TRACK 5,255,50,30".
        /// </summary>
        private readonly Regex _trackAnswerRegex = new Regex(@"TRACK\s+(?<minSpeed>\d+),(?<angle>\d+),(?<distance>\d+),(?<accel>\d+)");

        public TrackV1Command()
        {
            CommandData = "TRACK";
        }

        /// <summary>
        /// No range checks are made here; the device raises acceleration below 20 to 20, so the
        /// answer may differ from what was sent.
        /// </summary>
        public TrackV1Command(int minimumMoveSpeed, int angle, int distance, int acceleration)
        {
            CommandData = string.Format("TRACK {0},{1},{2},{3}", minimumMoveSpeed, angle, distance, acceleration);
            // Only the set form is marked as a write; the query constructor leaves the flag at its
            // default.
            IsWriteCommand = true;
        }

        protected override TrackV1Answer ProcessAnswerInternal(string answer)
        {
            var match = _trackAnswerRegex.Match(answer);
            if (!match.Success) throw new CommandAnswerParsingException(CommandData);

            var minSpeedString = match.Groups["minSpeed"].Value;
            var angleString = match.Groups["angle"].Value;
            var distanceString = match.Groups["distance"].Value;
            var accelString = match.Groups["accel"].Value;

            if (string.IsNullOrWhiteSpace(minSpeedString))
                throw new CommandAnswerParsingException("minSpeed");
            if (string.IsNullOrWhiteSpace(angleString))
                throw new CommandAnswerParsingException("angle");
            if (string.IsNullOrWhiteSpace(distanceString))
                throw new CommandAnswerParsingException("distance");
            if (string.IsNullOrWhiteSpace(accelString))
                throw new CommandAnswerParsingException("accel");

            int minimalMoveSpeed = int.Parse(minSpeedString);
            int angle = int.Parse(angleString);
            int distance = int.Parse(distanceString);
            int acceleration = int.Parse(accelString);

            // Mind the argument order: angle comes second, before distance, unlike the base
            // constructor.
            return new TrackV1Answer(minimalMoveSpeed, angle, distance, acceleration);
        }
    }
}
