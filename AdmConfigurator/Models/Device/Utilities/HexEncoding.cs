using System;
using System.Text;

namespace AdmConfigurator.Models.Device.Utilities
{
    /// <summary>
    /// Преобразование строки шестнадцатеричных символов (по два на байт) в массив байт.
    /// </summary>
    internal static class HexEncoding
    {
        /// <summary>
        /// Получить байты из строки шестнадцатеричных символов. Символы, не являющиеся шестнадцатеричными цифрами,
        /// и последний символ строки нечетной длины отбрасываются.
        /// </summary>
        /// <param name="hexString">Строка шестнадцатеричных символов.</param>
        /// <param name="discarded">Количество отброшенных символов.</param>
        /// <returns>Массив байт.</returns>
        public static byte[] GetBytes(string hexString, out int discarded)
        {
            discarded = 0;
            var hexDigits = new StringBuilder(hexString.Length);
            foreach (char symbol in hexString)
            {
                // Accepts 0-9, a-f and A-F. Separators such as spaces or dashes are dropped and
                // counted. Example: "0A-1B-C" gives bytes 0x0A 0x1B, discarded = 3.
                if (Uri.IsHexDigit(symbol))
                {
                    hexDigits.Append(symbol);
                }
                else
                {
                    discarded++;
                }
            }

            // из строки нечетной длины последний символ отбрасывается
            if (hexDigits.Length % 2 != 0)
            {
                discarded++;
                hexDigits.Length--;
            }

            // Input with no hex digits gives an empty array.
            return Convert.FromHexString(hexDigits.ToString());
        }
    }
}
