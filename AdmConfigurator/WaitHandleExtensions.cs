using System.Threading;
using System.Threading.Tasks;

namespace AdmConfigurator
{
    /// <summary>
    /// Асинхронное ожидание объектов синхронизации.
    /// </summary>
    internal static class WaitHandleExtensions
    {
        /// <summary>
        /// Асинхронно дождаться сигнального состояния объекта синхронизации, не занимая поток на время ожидания.
        /// </summary>
        /// <param name="waitHandle">Объект синхронизации.</param>
        /// <param name="millisecondsTimeout">Таймаут ожидания, мс (<see cref="Timeout.Infinite"/> - без таймаута).</param>
        /// <returns>true, если объект перешел в сигнальное состояние; false, если истек таймаут.</returns>
        public static Task<bool> WaitOneAsync(this WaitHandle waitHandle, int millisecondsTimeout)
        {
            // Continuations run asynchronously so awaiting code never runs inline on the pool
            // thread that reports the signal.
            var completionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Runs once only (last argument true), on signal or timeout; a timeout below -1
            // throws.
            RegisteredWaitHandle registeredWaitHandle = ThreadPool.RegisterWaitForSingleObject(
                waitHandle,
                (state, timedOut) => completionSource.TrySetResult(!timedOut),
                null,
                millisecondsTimeout,
                true);
            // Drops the registration after completion so the pool stops tracking the handle.
            completionSource.Task.ContinueWith(task => registeredWaitHandle.Unregister(null), TaskScheduler.Default);
            return completionSource.Task;
        }
    }
}
