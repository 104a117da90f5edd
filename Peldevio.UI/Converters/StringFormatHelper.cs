using System.Text;

namespace Peldevio.UI.Converters
{
    /// <summary>
    /// Форматирование чисел в строки.
    /// </summary>
    public static class StringFormatHelper
    {
        /// <summary>
        /// Двоичная запись числа в обратном порядке: первым идёт младший бит.
        /// </summary>
        /// <param name="value">Число.</param>
        /// <param name="bitCount">Количество выводимых бит.</param>
        public static string ToInverseBinaryString(uint value, int bitCount)
        {
            var result = new StringBuilder(bitCount);
            for (int i = 0; i < bitCount; i++)
                result.Append((value >> i & 1) == 1 ? '1' : '0');
            return result.ToString();
        }
    }
}
