/*
 * Sends authorization and password-change commands to the connected device through the device
 * service's command processor, and remembers the last password the device accepted. That password
 * is cleared on a failed attempt, on device disconnect and on Close. After each attempt it runs an
 * optional caller callback, then updates the conditional visibility strategy with the result.
 * Every construction overwrites the static Instance with the new service.
 */
using System;
using System.Threading.Tasks;
using AdmConfigurator.Controls.DeviceVisibility;
using AdmConfigurator.Models.Device;
using AdmConfigurator.Models.Device.Commands;
using AdmConfigurator.Models.Device.Commands.Core;
using AdmConfigurator.Models.Device.Core;
using AdmConfigurator.Models.Device.Features;
using GalaSoft.MvvmLight.Messaging;
using NLog;

namespace AdmConfigurator.Models.Authorization.Service
{
  internal class AuthorizationService:IAuthorizationService
  {
    #region methods

    private readonly IFeatureMap _featureMap;
    private readonly ICommandProcessor _commandProcessor;
    private readonly IConditionalVisibilityService _conditionalVisibilityService;
    private readonly IDeviceService _deviceService;

    public static IAuthorizationService Instance { get; private set; }

    public string LastSuccessPassword { get; set; }

    public AuthorizationService(IDeviceService deviceService,IConditionalVisibilityService conditionalVisibilityService)
    {
      _deviceService = deviceService;
      // This subscription stays in place until Close removes it.
      _deviceService.DeviceDisconnected += OnDeviceDisconnected;

      // The command processor and feature map are fetched once here and reused for every later
      // call.
      _commandProcessor = deviceService.GetCommandProcessor();
      _featureMap = deviceService.GetFeatureMap();
      _conditionalVisibilityService = conditionalVisibilityService;
      Instance = this;
    }

    private void OnDeviceDisconnected(object sender, DeviceDisconnectedEventArgs deviceDisconnectedEventArgs)
    {
      ClearLastSuccessPassword();
    }


    public async Task<bool> AuthorizeAsync(string password, Action<bool> additionalUpdateVisibilityAction = null)
    {
      AuthorizationCommand command = new AuthorizationCommand(password);
      // The device's boolean answer decides both the stored password and the visibility update
      // below.
      bool isAuthorized = await _commandProcessor.SendAndReceiveAnswerAsync<bool>(command);

      if (isAuthorized)
      {
        LastSuccessPassword = password;
      }
      else
      {
        // A failed attempt also drops any password stored by an earlier success.
        ClearLastSuccessPassword();
      }

      if (additionalUpdateVisibilityAction!=null)
      {
        // The caller's callback runs before the visibility strategy is updated.
        additionalUpdateVisibilityAction(isAuthorized);
      }

      _conditionalVisibilityService.UpdateVisibilityStrategy(_featureMap, isAuthorized,VisibilityConditionType.Authorization);

      return isAuthorized;
    }

    public void NotifyAuthorizationStatusChanged(bool isAuthorized,bool isAuthorizationEnabled)
    {
      AuthorizationStatusChangedMessage message
        = new AuthorizationStatusChangedMessage(isAuthorized,isAuthorizationEnabled);
      // Only receivers registered with this same token get the message.
      Messenger.Default.Send(message, "AuthorizationStatusChanged");
    }

      public Task<bool> ChangePassword(string oldPassword, string newPassword)
      {
          PasswordChangeCommand command = new PasswordChangeCommand(oldPassword, newPassword);
          // Changing the password leaves LastSuccessPassword untouched.
          return _commandProcessor.SendAndReceiveAnswerAsync<bool>(command);
      }


      private void ClearLastSuccessPassword()
    {
      LastSuccessPassword = null;
    }

    public void Close()
    {
      ClearLastSuccessPassword();
      if (_deviceService != null)
      {
        _deviceService.DeviceDisconnected -= OnDeviceDisconnected;
      }
    }
    #endregion

  }
}
