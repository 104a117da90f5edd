using System;
using NLog;

namespace AdmConfigurator.Models.Logging
{
    /// <summary>
    /// Свойство логического контекста логирования, действующее до выхода из блока using
    /// (например, тип соединения, которым помечаются сообщения журнала).
    /// </summary>
    internal sealed class ScopedMappedLogicalContext : IDisposable
    {
        /// <summary>
        /// Область действия свойства в контексте NLog.
        /// </summary>
        private readonly IDisposable _scope;

        /// <summary>
        /// Конструктор: помещает свойство в логический контекст.
        /// </summary>
        /// <param name="name">Имя свойства.</param>
        /// <param name="value">Значение свойства.</param>
        public ScopedMappedLogicalContext(string name, object value)
        {
            // The property is pushed into NLog's scope context. Messages logged in this flow carry
            // it until the scope is disposed.
            _scope = ScopeContext.PushProperty(name, value);
        }

        /// <summary>
        /// Убирает свойство из логического контекста (восстанавливает прежнее значение).
        /// </summary>
        public void Dispose()
        {
            // When scopes nest, dispose them in reverse order of creation so each one restores the
            // value it replaced.
            _scope.Dispose();
        }
    }
}
