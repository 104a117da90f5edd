using System;
using System.Collections.Generic;

namespace AdmConfigurator.Models
{
    /// <summary>
    /// Расширения, обеспечивающие работу LINQ-выражений
    /// </summary>
    static class LinqExtensions
    {
        /// <summary>
        /// Поиск индекса первого элемента, удовлетворяющего предикату
        /// </summary>
        /// <typeparam name="T">Тип элементов последовательности</typeparam>
        /// <param name="items">Список элементов</param>
        /// <param name="predicate">Предикат для поиска элемента</param>
        /// <returns>Индекс первого элемента, удовлетворяющего предикату</returns>
        public static int FindIndex<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            // Both arguments are checked before any enumeration, so a null argument fails at once.
            if (items == null) throw new ArgumentNullException("items");
            if (predicate == null) throw new ArgumentNullException("predicate");

            // Position is zero-based. The loop stops at the first match, so the rest of the
            // sequence is never enumerated.
            var retVal = 0;
            foreach (var item in items)
            {
                if (predicate(item)) return retVal;
                retVal++;
            }

            // Returns -1 when nothing matches, including for an empty sequence.
            return -1;
        }

        /// <summary>
        /// Поиск индекса элемента в последовательности
        /// </summary>
        /// <typeparam name="T">Тип элементов типа последовательности</typeparam>
        /// <param name="items">Список элементов</param>
        /// <param name="item">Элемент</param>
        /// <returns>Индекс элемента</returns>
        public static int IndexOf<T>(this IEnumerable<T> items, T item)
        {
            // The default equality comparer lets a type's own Equals decide and lets null items be
            // found. For example, ServerPathSettings values with differently cased addresses
            // match.
            return items.FindIndex(i => EqualityComparer<T>.Default.Equals(item, i));
        }
    }
}
