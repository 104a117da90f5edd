using System;
using System.Windows.Input;
using AdmConfigurator.Models.Report;
using AdmConfigurator.MVVM.Dialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace AdmConfigurator.ViewModels.CrashReport
{
	// Модель данных для окна с сообщением об ошибке
	internal class CrashReportWindowViewModel : ViewModelBase
	{
		private bool _sendingReportInProcess;
		// Флаг обозначающий что сейчас отсылается crash отчет на сервер
		public bool SendingReportInProcess
		{
			get { return _sendingReportInProcess; }
			set 
			{
				// Skips the change notification when the value is unchanged.
				if (_sendingReportInProcess == value) return;
				_sendingReportInProcess = value;
				RaisePropertyChanged("SendingReportInProcess");
			}
		}

		private bool _sendingReportFinished;
		// Флаг обозначающий что crash отчет уже отослан
		public bool SendingReportFinished
		{
			get { return _sendingReportFinished; }
			set
			{
				if (_sendingReportFinished == value) return;
				_sendingReportFinished = value;
				RaisePropertyChanged("SendingReportFinished");
			}
		}

		private bool _sendingResult;
		// Если true - crash отчет успешно отослан, если false - не успешно
		public bool SendingResult
		{
			get { return _sendingResult; }
			set
			{
				if (_sendingResult == value) return;
				_sendingResult = value;
				RaisePropertyChanged("SendingResult");
			}
		}

		private ICommand _confirmReportSendingCommand;
		// Подтверждение отсылки crash отчета на сервер
		public ICommand ConfirmReportSendingCommand
		{
			// Created on first access and then reused, so every binding gets the same command
			// instance.
			get { return _confirmReportSendingCommand ?? (_confirmReportSendingCommand = new RelayCommand(ConfirmReportSending)); }
		}

		private ICommand _closeWindowCommand;
		// Команда закрытия окна
		public ICommand CloseWindowCommand
		{
			get { return _closeWindowCommand ?? (_closeWindowCommand = new RelayCommand(CloseWindow)); }
		}

		// Сервис службы диалогов
		private readonly IDialogService _peldevioDialogService;
		// Инстанс делегата отсылки отчета на сервер
		private readonly SendReportAsyncDelegate _sendCrashReportAsync;
		// Ошибка вызвавшая появление данного окна, с подробным StackTrace
		private readonly Exception _crashException;

		public CrashReportWindowViewModel(IDialogService peldevioDialogService, SendReportAsyncDelegate sendCrashReportAsync, Exception crashException)
		{
			_peldevioDialogService = peldevioDialogService;
			_sendCrashReportAsync = sendCrashReportAsync;
			_crashException = crashException;

			SendingReportInProcess = false;
			SendingResult = false;
		}

		// Подтверждение отсылки crash отчета на сервер
		private async void ConfirmReportSending()
		{
			// Set before the await so the view can show progress for the whole send. After it, the
			// in-process flag is cleared before Finished is set, so this method never leaves both
			// true at once.
			SendingReportInProcess = true;

			// The delegate's boolean becomes SendingResult: true for a successful send, false
			// otherwise.
			SendingResult = await _sendCrashReportAsync(_crashException);

			SendingReportInProcess = false;
			SendingReportFinished = true;
		}

		// Обработчик закрытия окна
		private void CloseWindow()
		{
			_peldevioDialogService.CloseActiveWindow();
		}
	}
}
