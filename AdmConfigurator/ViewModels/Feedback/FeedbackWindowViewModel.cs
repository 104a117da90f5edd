/*
 * Drives the feedback window, where the user writes a message and either gives an e-mail address
 * or allows anonymous sending. The mail, with an optional attached file, then goes to a fixed
 * receiver through IMailService. Sending is enabled when the address matches the e-mail regex or
 * anonymous sending is on, and every e-mail or anonymity change recomputes CanSendMessage.
 * SendFeedback first rejects empty text unless the window was opened to allow it, then consults a
 * rate limit, then shows a progress dialog while the mail is sent and reports the outcome. The
 * rate limit is kept in Settings.Default as FirstFeedbackTime and FeedbackMessageCount, so every
 * instance of this view model shares it.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using AdmConfigurator.Models.Mail;
using AdmConfigurator.MVVM;
using AdmConfigurator.MVVM.Dialogs;
using AdmConfigurator.Properties;
using MahApps.Metro.Controls.Dialogs;

namespace AdmConfigurator.ViewModels.Feedback
{
    internal class FeedbackWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed unchanged to SendMailAsync as the receiver of every feedback message.
        /// </summary>
        private const string FeedbackReceiverAddress = "Zc/FD2rYk9xzBio4/8w7Ywj0OjI=";
        /// <summary>
        /// Together with the two-minute interval below, this allows up to five messages per window
        /// measured from FirstFeedbackTime. CheckSpamFilter decides when that window restarts.
        /// </summary>
        private const int MaxMessageCountPerInterval = 5;
        private static readonly TimeSpan MinTimeSinceFirstFeedbackInterval = TimeSpan.FromMinutes(2);
        /// <summary>
        /// The pattern is not anchored and has no IgnoreCase option. Text with extra words around
        /// an address still matches, while an uppercase letter right after the @ makes the match
        /// fail.
        /// </summary>
        private readonly Regex _userEmailAddressRegex = new Regex(@"[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?");

        private bool _canSendMessage;
        public bool CanSendMessage
        {
            get { return _canSendMessage; }
            set
            {
                if (value == _canSendMessage)
                {
                    return;
                }
                _canSendMessage = value;
                RaisePropertyChanged("CanSendMessage");
            }
        }

        private bool _anonymousSendingEnabled;
        public bool AnonymousSendingEnabled
        {
            get { return _anonymousSendingEnabled; }
            set
            {
                if (value == _anonymousSendingEnabled)
                {
                    return;
                }
                _anonymousSendingEnabled = value;
                RaisePropertyChanged("AnonymousSendingEnabled");

                // Recomputed here so that turning on anonymous sending enables sending even
                // without a valid e-mail address.
                CanSendMessage = CheckCanSendMessage();
            }
        }

        private bool _isEmailAddressValid;
        public bool IsEmailAddressValid
        {
            get { return _isEmailAddressValid; }
            set
            {
                if (value == _isEmailAddressValid)
                {
                    return;
                }
                _isEmailAddressValid = value;
                RaisePropertyChanged("IsEmailAddressValid");
            }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message == value)
                {
                    return;
                }
                _message = value;
                RaisePropertyChanged("Message");
            }
        }

        private string _userEmailAddress;
        public string UserEmailAddress
        {
            get { return _userEmailAddress; }
            set
            {
                if (_userEmailAddress == value)
                {
                    return;
                }
                _userEmailAddress = value;
                RaisePropertyChanged("UserEmailAddress");

                // Проверяем, валиден ли EMail-адрес пользователя. Т.к. пользователь может не указывать email, то
                // проверим вначале, что email не пустой, а потом его валидность.
                IsEmailAddressValid = !string.IsNullOrWhiteSpace(UserEmailAddress) && _userEmailAddressRegex.IsMatch(UserEmailAddress);

                // Must run after IsEmailAddressValid is updated above, because CheckCanSendMessage
                // reads it.
                CanSendMessage = CheckCanSendMessage();
            }
        }

        private bool _hasAttachedFile;
        public bool HasAttachedFile
        {
            get { return _hasAttachedFile; }
            set
            {
                if (value == _hasAttachedFile)
                {
                    return;
                }
                _hasAttachedFile = value;
                RaisePropertyChanged("HasAttachedFile");
            }
        }

        private string _attachedFileName;
        public string AttachedFileName
        {
            get { return _attachedFileName; }
            set
            {
                if (value == _attachedFileName)
                {
                    return;
                }
                _attachedFileName = value;
                RaisePropertyChanged("AttachedFileName");
            }
        }

        private string _attachedFilePath;
        public string AttachedFilePath
        {
            get { return _attachedFilePath; }
            set
            {
                if (value == _attachedFilePath)
                {
                    return;
                }
                _attachedFilePath = value;
                RaisePropertyChanged("AttachedFilePath");
            }
        }

        private ICommand _sendFeedbackCommand;
        public ICommand SendFeedbackCommand
        {
            // Created lazily and cached, so bindings always get the same instance. The command
            // itself adds no CanExecute check, so the empty-text and rate-limit rules are enforced
            // inside SendFeedback.
            get { return _sendFeedbackCommand ?? (_sendFeedbackCommand = new RelayCommand(sender => SendFeedback())); }
        }

        private readonly IMailService _mailService;
        private readonly IDialogService _dialogService;
        private readonly IMetroDialogManager _metroDialogManager;
        private readonly string _attachFilePath;
        private readonly bool _canSendEmptyMessage;
        private readonly bool _closeAfterSending;

        /// <summary>
        /// attachFilePath may be null or blank, which means no attachment. canSendEmptyMessage lets
        /// SendFeedback skip its blank-text check.
        /// </summary>
        public FeedbackWindowViewModel(IDialogService dialogService, IMetroDialogManager metroDialogManager, IMailService mailService, string attachFilePath, bool canSendEmptyMessage)
        {
            _dialogService = dialogService;
            _metroDialogManager = metroDialogManager;
            _mailService = mailService;
            _canSendEmptyMessage = canSendEmptyMessage;
            _attachFilePath = attachFilePath;

            // A whitespace-only path counts as no attachment, yet _attachFilePath is still passed
            // to SendMailAsync exactly as given.
            HasAttachedFile = !string.IsNullOrWhiteSpace(_attachFilePath);

            if (HasAttachedFile)
            {
                AttachedFileName = System.IO.Path.GetFileName(_attachFilePath);
                AttachedFilePath = _attachFilePath;
            }

            // Both values equal the field defaults, so these setters return early and raise no
            // change notifications.
            CanSendMessage = false;
            AnonymousSendingEnabled = false;

            // If more than two minutes have passed since the stored window start, opening the
            // window starts a fresh one. For example, a start of 10:00 and opening at 10:03 gives
            // a start of 10:03 and a count of 0.
            if (DateTime.UtcNow - Settings.Default.FirstFeedbackTime > MinTimeSinceFirstFeedbackInterval)
            {
                ReinitializeSpamFilter();
            }
        }

        /// <summary>
        /// Declared async void because the command calls it, and exceptions from the awaited calls
        /// are not caught here. The empty-text check runs before the rate limit, so a rejected
        /// empty message does not use up a slot.
        /// </summary>
        private async void SendFeedback()
        {
            if (!_canSendEmptyMessage && string.IsNullOrWhiteSpace(Message))
            {
                // Пользователь пытается отправить сообщение с пустым текстом. Это не допускается, т.к. пользователю из
                // получившегося сообщения будет непонятно, какая была проблема, и мы не сможем ему быстро ответить.
                await _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Feedback_Dialog_Title, Peldevio.Localization.Properties.Resources.Feedback_EmptyTextWarning_Message, MessageBoxButton.OK);
                return;
            }

            // CheckSpamFilter increments the counter whenever it allows a send. The slot is
            // therefore taken before the mail goes out, and it is not returned if sending fails.
            if (!CheckSpamFilter())
            {
                await _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Feedback_Dialog_Title, Peldevio.Localization.Properties.Resources.Feedback_AntiSpam_Message, MessageBoxButton.OK);
                return;
            }

            // Формируем тему письма, чтобы гарантировать уникальность для отстеживания связанных сообщений
            string userName = !string.IsNullOrWhiteSpace(UserEmailAddress) ? UserEmailAddress : "Аноним";
            // The typed address is used even when it failed validation and anonymous sending is
            // on. Only a blank address becomes "Аноним".
            string mailSubject = string.Format("Сообщение от пользователя <{0}>. Идентификатор: {1}", userName, Guid.NewGuid());

            // Отправка писем может отнимать продолжительное время, причём делается это в модальном окне.
            // Чтобы не было ощущения, что Держатель завис, будем отображать на время пересылки письма отдельный индикатор.
            ProgressDialogController sendingProgressDialog = await _metroDialogManager.ShowProgressDialogAsync(
                Peldevio.Localization.Properties.Resources.Feedback_Dialog_Title, Peldevio.Localization.Properties.Resources.Feedback_ProcessingSending_Message, false);
            // The mail service reports no progress, so the bar stays indeterminate until the send
            // completes.
            sendingProgressDialog.SetIndeterminate();

            bool sendingSucceeded = await _mailService.SendMailAsync(mailSubject, Message, FeedbackReceiverAddress, _attachFilePath);
            // The progress dialog is closed before any result dialog appears, so the two are not
            // shown together.
            await sendingProgressDialog.CloseSafeAsync();

            if (sendingSucceeded)
            {
                await _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Feedback_Dialog_Title, Peldevio.Localization.Properties.Resources.Feedback_MessageSending_Success_Message, MessageBoxButton.OK);
                // The window closes only on success. After a failure it stays open with the text
                // intact, and another try passes through the rate limit again.
                _dialogService.CloseActiveWindow();
            }
            else
            {
                await
                    _metroDialogManager.ShowMessageDialogAsync(Peldevio.Localization.Properties.Resources.Feedback_Dialog_Title, Peldevio.Localization.Properties.Resources.Feedback_MessageSending_Fail_Message, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Returns true and counts the message when it is allowed. Within two minutes of
        /// FirstFeedbackTime, counts 0 to 4 pass and become 1 to 5, and the sixth call fails. Once
        /// the interval has passed, a count of 5 or more restarts the window and ends at 1. A
        /// smaller count is just incremented without moving FirstFeedbackTime, so a count of 2 at
        /// three minutes becomes 3 and the call passes.
        /// </summary>
        private bool CheckSpamFilter()
        {
            if (DateTime.UtcNow - Settings.Default.FirstFeedbackTime > MinTimeSinceFirstFeedbackInterval)
            {
                // Если сообщения рассылались слишком долго, то обнуляем счётчик сообщений
                if (Settings.Default.FeedbackMessageCount >= MaxMessageCountPerInterval)
                {
                    ReinitializeSpamFilter();
                }

                Settings.Default.FeedbackMessageCount++;
                return true;
            }

            if (Settings.Default.FeedbackMessageCount < MaxMessageCountPerInterval)
            {
                Settings.Default.FeedbackMessageCount++;
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Static because it touches only the shared settings. It sets the window start to the
        /// current UTC time and the count to zero.
        /// </summary>
        private static void ReinitializeSpamFilter()
        {
            Settings.Default.FirstFeedbackTime = DateTime.UtcNow;
            Settings.Default.FeedbackMessageCount = 0;
        }

        private bool CheckCanSendMessage()
        {
            // A valid address or the anonymous option is enough. The message text plays no part
            // here.
            return IsEmailAddressValid || AnonymousSendingEnabled;
        }
    }
}
