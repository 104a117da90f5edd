// Stand-in for MvvmLight (GalaSoft.MvvmLight), which NuGet does not serve here: holds only what the program calls.
namespace GalaSoft.MvvmLight.Threading
{
    /// <summary>Empty: four files import this namespace but call nothing in it; the type only makes the namespace exist.</summary>
    public static class DispatcherHelper
    {
    }
}
