using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace AdmConfigurator.Models.Device.Usb
{
    /// <summary>
    /// Исправление состояния COM-порта перед его открытием: сбрасывает флаг fAbortOnError в настройках (DCB) порта,
    /// из-за которого после первой ошибки связи все операции с портом завершаются исключением.
    /// </summary>
    internal static class SerialPortFixer
    {
        /// <summary>
        /// In the DCB bit fields packed into Flags, bit 14 is fAbortOnError.
        /// </summary>
        private const int DcbFlagAbortOnErrorBit = 14;
        private const uint GenericRead = 0x80000000;
        private const uint GenericWrite = 0x40000000;
        private const uint OpenExisting = 3;
        private const uint FileAttributeNormal = 0x80;

        /// <summary>
        /// Открыть порт средствами системы и сбросить флаг fAbortOnError.
        /// </summary>
        /// <param name="portName">Имя порта (COM1...)</param>
        /// <exception cref="SerialPortFixerException">Порт не удалось открыть или настроить (ErrorCode - код ошибки Win32)</exception>
        public static void Execute(string portName)
        {
            // The "\\.\" prefix opens the port as a device name, which also covers names above
            // COM9. Share mode 0 asks for exclusive access, so this fails while another process
            // holds the port. The handle is closed on leaving the using block, so the port can be
            // opened again afterwards.
            using (SafeFileHandle handle = CreateFile(@"\\.\" + portName, GenericRead | GenericWrite, 0, IntPtr.Zero,
                       OpenExisting, FileAttributeNormal, IntPtr.Zero))
            {
                if (handle.IsInvalid)
                {
                    throw new SerialPortFixerException(Marshal.GetLastWin32Error());
                }

                // GetCommState expects DcbLength to be set to the structure size. With this layout
                // that is 28 bytes.
                var dcb = new Dcb { DcbLength = (uint)Marshal.SizeOf<Dcb>() };
                if (!GetCommState(handle, ref dcb))
                {
                    throw new SerialPortFixerException(Marshal.GetLastWin32Error());
                }

                // Only this bit changes; every other setting is written back as it was read.
                // Example: Flags 0x4011 becomes 0x0011.
                dcb.Flags &= ~(1u << DcbFlagAbortOnErrorBit);
                if (!SetCommState(handle, ref dcb))
                {
                    throw new SerialPortFixerException(Marshal.GetLastWin32Error());
                }
            }
        }

        /// <summary>
        /// Настройки COM-порта (структура DCB Win32)
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Dcb
        {
            public uint DcbLength;
            public uint BaudRate;
            /// <summary>
            /// One 32-bit word holding all DCB bit fields, fAbortOnError among them.
            /// </summary>
            public uint Flags;
            public ushort Reserved;
            public ushort XonLim;
            public ushort XoffLim;
            public byte ByteSize;
            public byte Parity;
            public byte StopBits;
            public byte XonChar;
            public byte XoffChar;
            public byte ErrorChar;
            public byte EofChar;
            public byte EvtChar;
            public ushort Reserved1;
        }

        /// <summary>
        /// SetLastError = true lets Marshal.GetLastWin32Error return the code of this call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode,
            IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetCommState(SafeFileHandle file, ref Dcb dcb);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetCommState(SafeFileHandle file, ref Dcb dcb);
    }

    /// <summary>
    /// Ошибка исправления состояния COM-порта
    /// </summary>
    internal class SerialPortFixerException : IOException
    {
        /// <summary>
        /// Код ошибки Win32 (5 - порт занят другим приложением)
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="errorCode">Код ошибки Win32</param>
        public SerialPortFixerException(int errorCode) : base(new Win32Exception(errorCode).Message)
        {
            ErrorCode = errorCode;
        }
    }
}
