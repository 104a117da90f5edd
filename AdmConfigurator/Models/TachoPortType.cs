namespace AdmConfigurator.Models
{
    /// <summary>
    /// Members count up from 0. Unknown is 0xFF (255), well outside that range.
    /// </summary>
    internal enum TachoPortType
    {
        Rs232_0 = 0,
        Rs232_1,
        Rs485,
        Can,

        /// <summary>
        /// Порт тахографа не задан
        /// </summary>
        Unknown = 0xFF
    }
}
