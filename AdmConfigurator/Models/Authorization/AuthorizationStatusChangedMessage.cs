/*
 * Carries an authorization result and whether authorization is enabled; both values are fixed at
 * construction and cannot be changed afterwards.
 */
namespace AdmConfigurator.Models.Authorization
{
  internal class AuthorizationStatusChangedMessage:IAuthorizationStatusChangedMessage
  {
    public bool IsAuthorized { get; private set; }

    public bool IsAuthorizationEnabled { get; private set; }

    public AuthorizationStatusChangedMessage(bool isAuthorized, bool isAuthorizationEnabled)
    {
      IsAuthorized = isAuthorized;
      IsAuthorizationEnabled = isAuthorizationEnabled;
    }
  }
}
