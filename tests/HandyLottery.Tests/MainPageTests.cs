/*
 * Drives MainPage through the stub phone as a user would, and checks what it shows, stores and
 * prompts. The constructor empties the shared settings and sends console output, where the stub
 * prompts write, into screen. It then builds a fresh App and navigates to MainPage. Named searches
 * whichever page the frame holds now, which the re-navigation tests rely on. Tests run one at a
 * time because the settings, Console.Out, the timers and Application.Current are process-wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HandyLottery.Tests
{
    /// <summary>
    /// Each test starts the app as the phone does and works the page as the user would.
    /// </summary>
    public class MainPageTests
    {
        readonly StringWriter screen = new StringWriter();
        readonly App app;
        readonly IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        public MainPageTests()
        {
            // Cleared before the App exists, so the page it builds finds no round left by an
            // earlier test or a file saved by an earlier run.
            settings.Clear();
            Console.SetOut(screen);
            app = new App();
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        T Named<T>(string name)
        {
            return (T)((FrameworkElement)app.RootFrame.Content).FindName(name);
        }

        void NewRound(string start, string end, string count)
        {
            Named<Pivot>("pivotMain").SelectedIndex = 1;
            Named<TextBox>("txtNumberStart").Type(start);
            Named<TextBox>("txtNumberEnd").Type(end);
            Named<TextBox>("txtNumberSumLucky").Type(count);
            Named<Button>("btnStart").Tap();
        }

        List<int> Winners()
        {
            return Named<ListBox>("listbox").ItemsSource.Cast<int>().ToList();
        }

        int Draw()
        {
            // The first tap starts the number rolling, 100 ms of UI loop lets the timer tick, and
            // the second tap stops it. The number then shown is the one drawn.
            Named<Button>("btnOK").Tap();
            DispatcherTimer.Run(TimeSpan.FromMilliseconds(100));
            Named<Button>("btnOK").Tap();
            return int.Parse(Named<TextBlock>("tbRandomNumber").Text);
        }

        [Fact]
        public void LaunchShowsMainPageReady()
        {
            Assert.IsType<MainPage>(app.RootFrame.Content);
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.Equal("准备就绪", Named<TextBlock>("tbStatus").Text);
            Assert.Equal(Visibility.Visible, Named<TextBlock>("tbStatus").Visibility);
            Assert.Equal(Visibility.Collapsed, Named<TextBlock>("tbRandomNumber").Visibility);
        }

        [Fact]
        public void NewRoundSavesItsNumbersAndGoesBackToTheDraw()
        {
            NewRound("1", "10", "3");

            Assert.Equal(1, settings["NumberStart"]);
            Assert.Equal(10, settings["NumberEnd"]);
            Assert.Equal(3, settings["NumberSumLucky"]);
            Assert.Empty(Winners());
            Assert.Equal("3", Named<TextBlock>("tbNumberSumLucky").Text);
            Assert.Equal(0, Named<Pivot>("pivotMain").SelectedIndex);
        }

        [Theory]
        [InlineData("a", "10", "3", "请输入正确的数字格式")]
        [InlineData("5", "5", "1", "结束数字必须大于起始数字")]
        [InlineData("1", "10", "0", "抽奖数量必须大于0")]
        [InlineData("1", "10", "9", "抽奖数量设置的太多了")]
        public void NewRoundRejectsBadNumbers(string start, string end, string count, string message)
        {
            NewRound(start, end, count);

            // The whole console output must be this one message, so a bad round writes no other
            // prompt.
            Assert.Equal(message, screen.ToString().Trim());
            Assert.False(settings.Contains("IsRunning"));
        }

        [Fact]
        public void RejectedNewRoundLeavesTheRollingRoundItsNumbers()
        {
            NewRound("1", "10", "3");
            Named<Button>("btnOK").Tap();
            NewRound("10", "5", "3");
            DispatcherTimer.Run(TimeSpan.FromMilliseconds(100));
            Named<Button>("btnOK").Tap();

            // The first round still applies: with start 1 and end 10, every draw lies in 1 to 9,
            // since the end itself is never drawn.
            Assert.InRange(Winners().Single(), 1, 9);
            // A new MainPage is built here, so the check sees what the rejected round left in the
            // settings, not in the old page.
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Assert.Equal(10, settings["NumberEnd"]);
        }

        [Fact]
        public void DrawAddsEachStoppedNumberWithoutRepeatUntilTheCount()
        {
            Named<Button>("btnOK").Tap();
            Assert.Equal("请先设置抽奖信息，或重新开始一轮抽奖。", screen.ToString().Trim());
            NewRound("1", "5", "3");
            screen.GetStringBuilder().Clear();

            for (int i = 1; i <= 3; i++)
            {
                int shown = Draw();
                Assert.Equal(i, Winners().Count);
                Assert.Equal(shown, Winners().Last());
                // Start 1 and end 5 give draws from 1 to 4, which is four numbers for a count of
                // 3, so the three winners must all differ.
                Assert.InRange(shown, 1, 4);
            }
            Assert.Equal(3, Winners().Distinct().Count());
            Assert.Equal("抽奖结束！", screen.ToString().Trim());

            // Once the count is reached, a further tap prompts as before any round and adds no
            // winner.
            Named<Button>("btnOK").Tap();
            Assert.EndsWith("请先设置抽奖信息，或重新开始一轮抽奖。", screen.ToString().Trim());
            Assert.Equal(3, Winners().Count);
        }

        [Fact]
        public void TypingIntoANumberBoxReplacesItsValue()
        {
            TextBox start = Named<TextBox>("txtNumberStart");
            start.Type("12");

            // Type keeps the text before the selection, so getting exactly 12 means the box was
            // empty or fully selected when it got focus.
            Assert.Equal("12", start.Text);
        }

        [Fact]
        public void RollInProgressResumesAfterThePageIsEnteredAgain()
        {
            NewRound("1", "10", "3");
            int first = Draw();
            Named<Button>("btnOK").Tap();

            // Leaving and re-entering builds a new page, so the count, the first winner and the
            // running roll must come back from what the old page kept.
            app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Assert.Equal("3", Named<TextBlock>("tbNumberSumLucky").Text);
            Assert.Equal(new[] { first }, Winners());
            DispatcherTimer.Run(TimeSpan.FromMilliseconds(100));
            Named<Button>("btnOK").Tap();

            Assert.Equal(2, Winners().Count);
            Assert.Equal(int.Parse(Named<TextBlock>("tbRandomNumber").Text), Winners().Last());
        }
    }
}
