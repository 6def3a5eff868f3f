/*
 * Checks three helpers on their own. IsolatedStorageHelper keeps an object in the application
 * settings as a JSON string, AppStateHelper keeps values in the session state, and ForEach is an
 * array extension.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using HandyLottery.Utils;
using Xunit;

namespace HandyLottery.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void IsolatedStorageHelperKeepsAnObjectAsJsonUntilDeleted()
        {
            IsolatedStorageSettings.ApplicationSettings.Clear();
            IsolatedStorageHelper.SaveObject("winners", new List<int> { 3, 1, 2 });

            // The setting holds the JSON text, not the list itself.
            Assert.Equal("[3,1,2]", IsolatedStorageSettings.ApplicationSettings["winners"]);
            Assert.Equal(new List<int> { 3, 1, 2 }, IsolatedStorageHelper.GetObject<List<int>>("winners"));
            IsolatedStorageHelper.DeleteObject("winners");
            Assert.Null(IsolatedStorageHelper.GetObject<List<int>>("winners"));
        }

        [Fact]
        public void AppStateHelperKeepsAValueInTheSessionState()
        {
            new App();
            AppStateHelper.AddOrUpdateValue("round", 2);

            Assert.Equal(2, AppStateHelper.GetValueOrDefault("round", 0));
            // A key never added gives the default passed in, 7 here.
            Assert.Equal(7, AppStateHelper.GetValueOrDefault("missing", 7));
        }

        [Fact]
        public void ForEachVisitsEveryItemInOrder()
        {
            List<string> visited = new List<string>();
            new[] { "a", "b", "c" }.ForEach(visited.Add);

            Assert.Equal(new[] { "a", "b", "c" }, visited);
        }
    }
}
