using System;
using Peldevio.Localization.Properties;

namespace AdmConfigurator.ViewModels.Device
{
    /// <summary>
    /// Структура, содержащая настройки для диалогов изменения пароля
    /// </summary>
    internal class PasswordChangeDialogSettings
    {
        #region private static fields

        /// <summary>
        /// These strings are read from Resources once, when the class is first used, so a UI
        /// culture change after that point is not reflected in dialogs built here.
        /// </summary>
        private static readonly string RemovePasswordHeader = Resources.Settings_Device_General_RemovePassword_DialogTitle;
        private static readonly string RemovePasswordProgress = Resources.Settings_Device_General_RemovePassword_Progress_Message;
        private static readonly string RemovePasswordSuccessMessage = Resources.Settings_Device_General_RemovePasswordSuccess_Message;
        private static readonly string RemovePasswordAuthorizationFail = Resources.Settings_Device_General_RemovePassword_AuthorizationFail_Message;
        private static readonly string RemovePasswordBadCurrentPassword = Resources.Settings_Device_General_RemovePassword_IncorrectPassword_Message;

        private static readonly string ChangePasswordHeader = Resources.Settings_Device_General_ChangePassword_DialogTitle;
        private static readonly string ChangePasswordProgress = Resources.Settings_Device_General_ChangePassword_Progress_Message;
        private static readonly string ChangePasswordSuccessMessage = Resources.Settings_Device_General_ChangePassword_Success_Message;
        private static readonly string ChangePasswordAuthorizationFail = Resources.Settings_Device_General_ChangePassword_AuthorizationFail_Message;
        private static readonly string ChangePasswordBadCurrentPassword =
            Resources.Settings_Device_General_ChangePassword_IncorrectPassword_Message;

        #endregion

        #region public properties

        /// <summary>
        /// Текст заголовка диалога
        /// </summary>
        public string DialogHeader { get; private set; }

        /// <summary>
        /// Текст диалога индикатора прогресса
        /// </summary>
        public string DialogProgrressMessage { get; private set; }

        /// <summary>
        /// Текст диалога успешного завершения операции
        /// </summary>
        public string DialogOperationSuccessMessage { get; private set; }

        /// <summary>
        /// Текст диалога неудачного завершения операции - не удалось авторизоваться на устройстве
        /// </summary>
        public string DialogAuthorizationFailMessage { get; private set; }

        /// <summary>
        /// Текст диалога неудачного завершения операции - был предоставлен неверный пароль
        /// </summary>
        public string DialogBadCurrentPasswordMessage { get; private set; }

        #endregion

        #region constructor

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="dialogHeader">Текст заголовка диалога</param>
        /// <param name="dialogProgrressMessage">Текст диалога индикатора прогресса</param>
        /// <param name="dialogOperationSuccessMessage">Текст диалога успешного завершения операции</param>
        /// <param name="dialogAuthorizationFailMessage">Текст диалога неудачного завершения операции - не удалось авторизоваться на устройстве</param>
        /// <param name="dialogBadCurrentPasswordMessage">Текст диалога неудачного завершения операции - был предоставлен неверный пароль</param>
        public PasswordChangeDialogSettings(string dialogHeader, string dialogProgrressMessage, string dialogOperationSuccessMessage, string dialogAuthorizationFailMessage, string dialogBadCurrentPasswordMessage)
        {
            // The strings are stored exactly as given, with no null check, so a missing resource
            // reaches the dialog as null.
            DialogHeader = dialogHeader;
            DialogProgrressMessage = dialogProgrressMessage;
            DialogOperationSuccessMessage = dialogOperationSuccessMessage;
            DialogAuthorizationFailMessage = dialogAuthorizationFailMessage;
            DialogBadCurrentPasswordMessage = dialogBadCurrentPasswordMessage;
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Создает и наполняет экземпляр класса настройками для указанной операции над паролем
        /// </summary>
        /// <param name="passwordOperation">Операции над паролем</param>
        /// <returns>Запрошенный экземпляр настроек</returns>
        public static PasswordChangeDialogSettings Create(PasswordOperation passwordOperation)
        {
            // Only Change and Remove have a text set. Any other PasswordOperation value falls
            // through to the exception, so a new operation needs its own case here.
            switch (passwordOperation)
            {
                case PasswordOperation.Change:
                    return new PasswordChangeDialogSettings(ChangePasswordHeader, ChangePasswordProgress, ChangePasswordSuccessMessage, ChangePasswordAuthorizationFail, ChangePasswordBadCurrentPassword);

                case PasswordOperation.Remove:
                    return new PasswordChangeDialogSettings(RemovePasswordHeader, RemovePasswordProgress, RemovePasswordSuccessMessage, RemovePasswordAuthorizationFail, RemovePasswordBadCurrentPassword);
            }
            // Reached only for operations that have no case above, including values cast from an
            // integer outside the enum.
            throw new NotSupportedException("Неизсветный тип операции над паролем");
        }

        #endregion
    }
}
