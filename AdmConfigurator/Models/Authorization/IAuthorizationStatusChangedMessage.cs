/*
 * Carries whether the user is authorized and whether authorization is turned on;
 * IAuthorizationService.NotifyAuthorizationStatusChanged takes the same pair of values.
 */
namespace AdmConfigurator.Models.Authorization
{
    internal interface IAuthorizationStatusChangedMessage
    {
        bool IsAuthorized { get; }
        bool IsAuthorizationEnabled { get; }
    }
}
