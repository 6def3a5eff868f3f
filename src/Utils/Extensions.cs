/*
 * Adds a ForEach extension that runs an action on every item of any sequence, in enumeration
 * order.
 */
using System;
using System.Collections.Generic;

namespace HandyLottery.Utils
{
    public static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            foreach (var item in collection)
            {
                action(item);
            }
        }
    }
}
