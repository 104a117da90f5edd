using System;

namespace AdmConfigurator.Models.Device.Utilities
{
    /// <summary>
    /// Преобразование времени в формате Unix.
    /// </summary>
    internal static class UnixTimeStampExtensions
    {
        /// <summary>
        /// Получить время UTC из числа секунд, прошедших с 01.01.1970 00:00:00 UTC.
        /// </summary>
        /// <param name="unixTimeStamp">Время в формате Unix.</param>
        /// <returns>Время UTC.</returns>
        public static DateTime UnixTimeStampToDateTime(this uint unixTimeStamp)
        {
            // A uint reaches only to the year 2106, and FromUnixTimeSeconds takes a long, so no
            // value is out of range.
            return DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).UtcDateTime;
        }
    }
}
