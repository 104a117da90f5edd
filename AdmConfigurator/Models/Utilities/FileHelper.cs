using System;
using System.IO;

namespace AdmConfigurator.Models.Utilities
{
    /// <summary>
    /// Хелпер при работе с файлами.
    /// </summary>
    internal static class FileHelper
    {
        /// <summary>
        /// Проверить, что файл с данным именем существует и не имеет определённый размера - 0 байт.
        /// </summary>
        public static bool CheckFileAvailable(string fileName)
        {
            // Blank names return false rather than throwing, unlike CheckFileLockFree.
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                return false;
            }
            var fileInfo = new FileInfo(fileName);
            // A zero-byte file counts as unavailable.
            return fileInfo.Length > 0;
        }

        /// <summary>
        /// Проверить, что файл с данным именем не используется каким-либо процессом.
        /// </summary>
        /// <param name="fileName">Путь к файлу.</param>
        public static bool CheckFileLockFree (string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            try
            {
                // Opens read-write; a missing, read-only or otherwise locked file throws and
                // yields false, so false does not prove a lock.
                using (new FileStream(fileName, FileMode.Open))
                {
                    return true;
                }
            }
            catch //рисковый варинат, но может быть только исключением ввода-вывода.
            {
                return false;
            }
        }
    }
}
