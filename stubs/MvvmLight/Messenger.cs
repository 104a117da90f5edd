// Stand-in for MvvmLight (GalaSoft.MvvmLight), which NuGet does not serve here: holds only what the program calls.
using System;
using System.Collections.Generic;

namespace GalaSoft.MvvmLight.Messaging
{
    /// <summary>
    /// Token-based message bus. Send&lt;T&gt;(message, token) calls, in registration order, every action registered
    /// with an equal token (object.Equals) for type T, or for a base type/interface of T if it was registered with
    /// receiveDerivedMessagesToo. Registrations are held strongly until Unregister(recipient) removes them.
    /// Thread-safe; actions run on the sending thread, outside the lock.
    /// </summary>
    public class Messenger
    {
        private sealed record Registration(object Recipient, object Token, Type MessageType, bool ReceiveDerived, Action<object> Deliver);

        private readonly List<Registration> _registrations = new List<Registration>();
        private readonly object _lock = new object();

        public static Messenger Default { get; } = new Messenger();

        public void Register<TMessage>(object recipient, object token, Action<TMessage> action) =>
            Register(recipient, token, false, action);

        public void Register<TMessage>(object recipient, object token, bool receiveDerivedMessagesToo, Action<TMessage> action)
        {
            ArgumentNullException.ThrowIfNull(recipient);
            ArgumentNullException.ThrowIfNull(action);
            var registration = new Registration(recipient, token, typeof(TMessage), receiveDerivedMessagesToo, m => action((TMessage)m));
            lock (_lock)
                _registrations.Add(registration);
        }

        /// <summary>Removes every registration of the recipient.</summary>
        public void Unregister(object recipient)
        {
            lock (_lock)
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient, recipient));
        }

        public void Send<TMessage>(TMessage message, object token)
        {
            Type sentType = typeof(TMessage);
            Registration[] snapshot;
            lock (_lock)
                snapshot = _registrations.ToArray();

            foreach (Registration r in snapshot)
            {
                bool typeMatches = r.MessageType == sentType || (r.ReceiveDerived && r.MessageType.IsAssignableFrom(sentType));
                if (typeMatches && Equals(r.Token, token))
                    r.Deliver(message);
            }
        }
    }
}
