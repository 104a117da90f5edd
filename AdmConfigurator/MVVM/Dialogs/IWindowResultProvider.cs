/*
 * Lets a window hand back a typed result; TResult is covariant (out), so a provider of string can
 * also serve as a provider of object.
 */
namespace AdmConfigurator.MVVM.Dialogs
{
    internal interface IWindowResultProvider<out TResult>
    {
        TResult GetWindowResult();
    }
}
