/*
 * Reads and writes values in the phone application service's State dictionary, assigning by key to
 * add or replace, casting on read and returning the default for missing keys.
 */
using System;
using Microsoft.Phone.Shell;

namespace HandyLottery.Utils
{
    public static class AppStateHelper
    {
        public static void AddOrUpdateValue(string key, Object value)
        {
            PhoneApplicationService.Current.State[key] = value;
        }
        public static T GetValueOrDefault<T>(string key, T defaultValue)
        {
            return PhoneApplicationService.Current.State.ContainsKey(key)
                ? (T)PhoneApplicationService.Current.State[key]
                : defaultValue;
        }
    }
}
