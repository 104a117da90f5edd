/*
 * Short tags that mark log entries with the USB, Bluetooth or remote connection type.
 */
namespace AdmConfigurator.Models.Logging
{
    static class ConnectionLogPrefix
    {
        public const string Usb = "USB";
        public const string Bluetooth = "BT";
        public const string Remote = "RMT";
    }
}
