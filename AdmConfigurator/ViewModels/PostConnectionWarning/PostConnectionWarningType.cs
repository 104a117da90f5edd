/*
 * Warning shown after connecting: none, authorization, or configuration loading failed.
 */
namespace AdmConfigurator.ViewModels.PostConnectionWarning
{
    enum PostConnectionWarningType
    {
        None,
        AuthorizationWarning,
        ConfigurationLoadingFailedWarning
    }
}
