namespace AdmConfigurator.Models
{
    /// <summary>
    /// Explicit values, so member order can change without changing the numbers.
    /// </summary>
    internal enum CanDataType
    {
        // шина CAN
        Bus = 0,

        // CANLog
        CANLog = 1
    }
}
