/*
 * Debug output channel chosen by hotkey; Disabled is 0, and the four channels are 1 to 4.
 */
namespace AdmConfigurator.Models
{
    internal enum HotkeyDebugMode
    {
        Disabled = 0,
        Navigation,
        Modem,
        Rs485,
        Rs232
    }
}
