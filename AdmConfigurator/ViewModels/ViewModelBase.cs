using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using AdmConfigurator.Models.Configuration.Service;
using GalaSoft.MvvmLight.Messaging;

namespace AdmConfigurator.ViewModels
{
    /// <summary>
    /// Базовый класс ViewModel: уведомление об изменении свойств, ошибки значений (IDataErrorInfo)
    /// и отслеживание изменений конфигурации пользователем.
    /// </summary>
    internal abstract class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Сервис конфигурации, следящий за свойствами с атрибутом NotifyConfigurationChanged; null, если не задан.
        /// </summary>
        protected IConfigurationService ConfigurationService { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected ViewModelBase()
        {
        }

        /// <summary>
        /// Создаёт ViewModel, об изменениях свойств которой узнаёт сервис конфигурации.
        /// </summary>
        protected ViewModelBase(IConfigurationService configurationService)
        {
            ConfigurationService = configurationService;
            // Pairs with UnsubscribePropertyChangedEvent in CleanUp. A null service fails here
            // with NullReferenceException, so the parameterless constructor is the one to use
            // without a service.
            ConfigurationService.SubscribePropertyChangedEvent(this);
        }

        /// <summary>
        /// Сообщение об ошибке значения свойства (IDataErrorInfo); у базовой модели представления ошибок нет, наследники переопределяют.
        /// </summary>
        public virtual string this[string columnName]
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Ошибка объекта в целом (IDataErrorInfo); у базовой модели представления её нет.
        /// </summary>
        public virtual string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Освобождает ViewModel: отписывает от сервиса конфигурации и от сообщений Messenger.
        /// </summary>
        public virtual void CleanUp()
        {
            // The service is null when the parameterless constructor was used, and nothing was
            // subscribed then.
            if (ConfigurationService != null)
            {
                ConfigurationService.UnsubscribePropertyChangedEvent(this);
            }
            // This runs whether or not a service is set, and removes every Messenger registration
            // of this instance.
            Messenger.Default.Unregister(this);
        }

        /// <summary>
        /// Уведомляет об изменении свойства; без имени — свойства, из которого вызван метод.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers this does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Уведомляет об изменении свойства, заданного выражением вида () => Property.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // Any member access passes, fields included. A converted body such as () =>
            // (object)Count arrives as UnaryExpression and is rejected.
            var body = propertyExpression.Body as MemberExpression;
            if (body == null)
            {
                throw new ArgumentException("Выражение должно указывать на свойство", "propertyExpression");
            }
            RaisePropertyChanged(body.Member.Name);
        }
    }
}
