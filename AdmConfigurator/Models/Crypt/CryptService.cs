/*
 * Turns a Base64 string back into UTF-8 text by undoing three byte steps in turn: it reverses the
 * byte order, adds 17 to every byte with wraparound, and then XORs the bytes with a repeating key.
 * The key is taken from every even-indexed byte of the embedded Base64 key string.
 */
using System;
using System.Text;

namespace AdmConfigurator.Models.Crypt
{
    internal class CryptService : ICryptService
    {
        private const int MagicNumber = 17;

        private const string MagicString =
            "REPLACE+WITH+BASE64+KEY=";

        public string DecryptString(string input)
        {
            byte[] key = ExtractKey(MagicString);

            // A null input or a string that is not valid Base64 throws here, before any byte step
            // runs.
            byte[] output = Convert.FromBase64String(input);
            // Переворачиваем строку
            for (int i = 0, j = output.Length - 1; i < j; i++, j--)
            {
                byte temp = output[i];
                output[i] = output[j];
                output[j] = temp;
            }

            // Прибавляем MagicNumber
            for (int i = 0; i < output.Length; i++)
            {
                // The cast wraps modulo 256, so a byte of 250 becomes 267 - 256 = 11.
                output[i] = (byte)(output[i] + MagicNumber);
            }

            // XORим с ключом
            for (int i = 0; i < output.Length;)
            {
                // The key repeats: j restarts at 0 after each full pass while i keeps advancing,
                // so with a 3-byte key, output byte 4 is XORed with key byte 1.
                for (int j = 0; j < key.Length && i < output.Length; i++, j++)
                {
                    output[i] = (byte)(output[i] ^ key[j]);
                }
            }

            return Encoding.UTF8.GetString(output);
        }

        private byte[] ExtractKey(string keyString)
        {
            // Only the bytes at indices 0, 2, 4 and so on are kept, so a 6-byte decoded key gives
            // a 3-byte XOR key.
            byte[] key = Convert.FromBase64String(keyString);

            var output = new byte[key.Length / 2];

            var selectedIndex = 0;
            for (int i = 0; i < key.Length; i++)
            {
                if (i % 2 == 0)
                {
                    output[selectedIndex] = key[i];
                    selectedIndex++;
                }
            }

            return output;
        }
    }
}
