/*
 * Value limits for an analog input: an overall Minimum and Maximum, plus default lower and upper
 * bounds for the false range and for the true range.
 */
namespace AdmConfigurator.Models.AnalogInputs
{
    internal interface IAnalogInputConfiguration
    {
        int Minimum { get; }
        int Maximum { get; }
        int FalseLowerDefaultValue { get; }
        int FalseUpperDefaultValue { get; }
        int TrueLowerDefaultValue { get; }
        int TrueUpperDefaultValue { get; }
    }
}
