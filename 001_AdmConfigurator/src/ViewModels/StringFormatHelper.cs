using System.Text;

namespace AdmConfigurator.ViewModels
{
    internal static class StringFormatHelper
    {
        /// <summary>
        /// Двоичная запись младших bitCount бит значения, начиная с младшего бита (бит 0 — первый символ).
        /// </summary>
        public static string ToInverseBinaryString(uint value, int bitCount)
        {
            var result = new StringBuilder(bitCount);
            for (int i = 0; i < bitCount; i++)
            {
                result.Append(((value >> i) & 1) == 1 ? '1' : '0');
            }
            return result.ToString();
        }
    }
}
