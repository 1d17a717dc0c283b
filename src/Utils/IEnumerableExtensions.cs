using System;
using System.Collections.Generic;
using System.Linq;

namespace peldador.Utils
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Runs the action on each element in order. Arrays and other sequences get what List.ForEach
        /// gives lists.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T element in source)
            {
                action(element);
            }
        }

        /// <summary>
        /// Runs the action on each element, then asks the condition; the walk stops at the first
        /// element for which it is true. Nothing is read from the sequence after that, so the
        /// condition may change a list that is being walked, as long as it then returns true.
        /// </summary>
        public static void RepeatUntil<T>(this IEnumerable<T> source, Action<T> action, Func<T, bool> condition)
        {
            foreach (T element in source)
            {
                action(element);

                if (condition(element))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Ascending order by the key; elements with equal keys keep their order.
        /// </summary>
        public static IEnumerable<T> NewOrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.OrderBy(keySelector);
        }

        /// <summary>
        /// Zero-based position of the first element equal to the value, by Equals; -1 when there is
        /// none.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> source, T value)
        {
            int index = 0;
            foreach (T element in source)
            {
                if (EqualityComparer<T>.Default.Equals(element, value))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// A sequence with no elements.
        /// </summary>
        public static IEnumerable<T> Empty<T>()
        {
            return Enumerable.Empty<T>();
        }
    }
}
