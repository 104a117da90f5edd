/*
 * Holds one analog input's parsed settings: the averaging filter time and the min and max voltages
 * read as true and as false.
 */
namespace AdmConfigurator.Models.Device.Commands.AnalogInputs
{
    internal class AnalogInputInformation
    {
        public int AveragingFilterTime { get; set; }

        public int TrueMinVoltage { get; set; }

        public int TrueMaxVoltage { get; set; }

        public int FalseMinVoltage { get; set; }

        public int FalseMaxVoltage { get; set; }
    }
}
