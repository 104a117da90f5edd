using System;
using System.Threading.Tasks;

namespace AdmConfigurator.Models.Device
{
    /// <summary>
    /// Этот класс используется для гарантирования задержки минимального
    /// времени между событиями. Основное его применение - на приёмнике,
    /// проверяется интервал времени между получением следующего события
    /// и по необходимости выставляется задержка.
    /// </summary>
    internal class SmartDelay
    {
        /// <summary>
        /// Interval in milliseconds, the same unit as Environment.TickCount and Thread.Sleep. With
        /// the default 0, waiting is never needed and IsTimeOver always returns true.
        /// </summary>
        private readonly int _delayTime;
        private int _lastTime;

        public SmartDelay(int delayTime = 0)
        {
            _delayTime = delayTime;
            // The interval starts at construction, so a first call made sooner than the interval
            // still waits. Example: delay 100, first call after 30 ms sleeps 70 ms.
            _lastTime = Environment.TickCount;
        }

        /// <summary>
        /// Если требуется, то выставляет задержку до того момента, когда наступит время для новой операции
        /// </summary>
        public void SleepIfNeed()
        {
            // вычислить сколько уже прошло времени
            int offset = Environment.TickCount - _lastTime;
            // считаем сколько ещё надо ждать
            int wait = _delayTime - offset;
            // если требуется ожидание, выставляем задержку
            if (wait > 0) System.Threading.Thread.Sleep(wait);
            // фиксируем текущее время
            _lastTime = Environment.TickCount;
        }

        /// <summary>
        /// Если требуется, то выставляет задержку до того момента, когда наступит время для новой операции
        /// </summary>
        public async Task SleepIfNeedAsync()
        {
            // вычислить сколько уже прошло времени
            int offset = Environment.TickCount - _lastTime;
            // считаем сколько ещё надо ждать
            int wait = _delayTime - offset;
            // если требуется ожидание, выставляем задержку
            if (wait > 0)
                await Task.Delay(wait);
            // фиксируем текущее время
            _lastTime = Environment.TickCount;
        }

        /// <summary>
        /// Проверяет прошёл ли уже требуемый промежуток времени или нет
        /// </summary>
        public bool IsTimeOver()
        {
            // Integer subtraction wraps, so the elapsed time stays correct when TickCount passes
            // int.MaxValue. The timer is restarted only when true is returned.
            if (Environment.TickCount - _lastTime >= _delayTime)
            {
                _lastTime = Environment.TickCount;
                return true;
            }
            return false;
        }

        public void ResetLastTime()
        {
            // Makes the next wait count a full interval from now.
            _lastTime = Environment.TickCount;
        }

    }
}
