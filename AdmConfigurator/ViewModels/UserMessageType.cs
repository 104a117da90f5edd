/*
 * Severity of a message shown to the user: no problem, warning or error.
 */
namespace AdmConfigurator.ViewModels
{
    enum UserMessageType
    {
        NoProblem,
        Warning,
        Error,
    }
}
