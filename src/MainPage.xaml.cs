/*
 * Runs a lottery draw over a number range. btnStart_Click checks the range and the prize count,
 * clears the drawn list and opens a round. A 10 ms timer keeps showing fresh random numbers, and
 * each btnOK_Click either starts that spin or stops it, adding the shown number to the list until
 * the count is reached. All round state sits in fields that OnNavigatedTo reloads from
 * AppSettingHelper and OnNavigatedFrom writes back, so a round, including whether the number was
 * spinning, survives leaving the page. The list is an ObservableCollection bound to listbox, so
 * every Add shows at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Coding4Fun.Phone.Controls;
using HandyLottery.Utils;
using Microsoft.Phone.Controls;

namespace HandyLottery
{
    public partial class MainPage : PhoneApplicationPage
    {
        DispatcherTimer timer;
        int NumberStart;
        int NumberEnd;
        int NumberSumLucky;
        ObservableCollection<int> ListLuckyNumbers;
        Random random;
        /// <summary>
        /// The number the timer last drew, which is also the text shown in tbRandomNumber.
        /// </summary>
        int NumberShow;
        /// <summary>
        /// True while a round is open and still needs winners; btnOK_Click only draws while it is
        /// set.
        /// </summary>
        bool IsRunning;
        /// <summary>
        /// When true, a number already drawn in this round is never shown again.
        /// </summary>
        bool IsAutoClear = true;
        /// <summary>
        /// Whether the timer was ticking when the page was left, so it can resume on return.
        /// </summary>
        bool IsTimerRunning;

        public MainPage()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Each press toggles the timer: a press while it spins freezes the shown number as a
            // winner, and the next press spins again.
            if (IsRunning)
            {
                tbStatus.Visibility = System.Windows.Visibility.Collapsed;
                tbRandomNumber.Visibility = System.Windows.Visibility.Visible;
                if (timer.IsEnabled)
                {
                    timer.Stop();
                    // The number read back is the one timer_Tick last put in tbRandomNumber.
                    int currentNumber = int.Parse(tbRandomNumber.Text);
                    ListLuckyNumbers.Add(currentNumber);
                    // With a count of 3, the third stop ends the round and later presses only show
                    // the prompt below.
                    if (ListLuckyNumbers.Count == NumberSumLucky)
                    {
                        IsRunning = false;
                        ToastPrompt toast = new ToastPrompt()
                        {
                            Message = "抽奖结束！"
                        };
                        toast.Show();
                    }
                }
                else
                {
                    timer.Start();
                }
            }
            else
            {
                MessagePrompt mp = new MessagePrompt()
                {
                    Message = "请先设置抽奖信息，或重新开始一轮抽奖。"
                };
                mp.Show();
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // A fresh timer is built on every visit, and OnNavigatedFrom stops it when the page is
            // left.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(10);
            timer.Tick += new EventHandler(timer_Tick);
            random = new Random();
            NumberStart = AppSettingHelper.GetValueOrDefault("NumberStart", 0);
            NumberEnd = AppSettingHelper.GetValueOrDefault("NumberEnd", 0);
            NumberSumLucky = AppSettingHelper.GetValueOrDefault("NumberSumLucky", 0);
            // Keys absent on first launch fall back to these defaults; the list is null until a
            // round is started.
            ListLuckyNumbers = AppSettingHelper.GetValueOrDefault<ObservableCollection<int>>("ListLuckyNumbers", null);
            IsRunning = AppSettingHelper.GetValueOrDefault("IsRunning", false);
            IsAutoClear = AppSettingHelper.GetValueOrDefault("IsAutoClear", true);
            IsTimerRunning = AppSettingHelper.GetValueOrDefault("IsTimerRunning", false);

            txtNumberStart.Text = NumberStart.ToString();
            txtNumberEnd.Text = NumberEnd.ToString();
            txtNumberSumLucky.Text = NumberSumLucky.ToString();
            tbNumberSumLucky.Text = NumberSumLucky.ToString();
            listbox.ItemsSource = ListLuckyNumbers;
            if (IsAutoClear)
            {
                chkIsAutoClear.IsChecked = true;
            }
            else
            {
                chkIsAutoClear.IsChecked = false;
            }

            if (IsRunning)
            {
                tbStatus.Visibility = System.Windows.Visibility.Collapsed;
                tbRandomNumber.Visibility = System.Windows.Visibility.Visible;
                // If the round was opened but no number has been shown yet, the status text is
                // shown instead of an empty number.
                if (tbRandomNumber.Text == "")
                {
                    tbStatus.Visibility = System.Windows.Visibility.Visible;
                    tbRandomNumber.Visibility = System.Windows.Visibility.Collapsed;
                }
                if (IsTimerRunning)
                {
                    timer.Start();
                }
            }
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            // This must be read before timer.Stop below; otherwise the saved flag would always be
            // false.
            IsTimerRunning = timer.IsEnabled;
            AppSettingHelper.AddOrUpdateValue("NumberStart", NumberStart);
            AppSettingHelper.AddOrUpdateValue("NumberEnd", NumberEnd);
            AppSettingHelper.AddOrUpdateValue("NumberSumLucky", NumberSumLucky);
            AppSettingHelper.AddOrUpdateValue("ListLuckyNumbers", ListLuckyNumbers);
            AppSettingHelper.AddOrUpdateValue("IsRunning", IsRunning);
            AppSettingHelper.AddOrUpdateValue("IsAutoClear", IsAutoClear);
            AppSettingHelper.AddOrUpdateValue("IsTimerRunning", IsTimerRunning);
            timer.Stop();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Random.Next excludes its upper bound, so with start 1 and end 10 the draw is one of
            // 1 to 9.
            NumberShow = random.Next(NumberStart, NumberEnd);
            if (IsAutoClear)
            {
                // Redraws until it gets an unused number. The start check keeps the range wider
                // than the prize count, so an unused number is always left to find.
                while (ListLuckyNumbers.Contains(NumberShow))
                {
                    NumberShow = random.Next(NumberStart, NumberEnd);
                }
            }
            tbRandomNumber.Text = NumberShow.ToString();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            bool isChecked = true;
            int numberStart = 0, numberEnd = 0, numberSumLucky = 0;
            // Each field is parsed on its own, and any text that Convert.ToInt32 rejects, such as
            // letters or an overflowing value, clears isChecked.
            try
            {
                numberStart = Convert.ToInt32(txtNumberStart.Text.Trim());
            }
            catch
            {
                isChecked = false;
            }
            try
            {
                numberEnd = Convert.ToInt32(txtNumberEnd.Text.Trim());
            }
            catch
            {
                isChecked = false;
            }
            try
            {
                numberSumLucky = Convert.ToInt32(txtNumberSumLucky.Text.Trim());
            }
            catch
            {
                isChecked = false;
            }
            if (isChecked)
            {
                if (numberStart >= numberEnd)
                {
                    MessagePrompt mp = new MessagePrompt();
                    mp.Message = "结束数字必须大于起始数字";
                    mp.Show();
                }
                else if (numberSumLucky <= 0)
                {
                    MessagePrompt mp = new MessagePrompt();
                    mp.Message = "抽奖数量必须大于0";
                    mp.Show();
                }
                else if (numberEnd - numberStart <= numberSumLucky)
                {
                    MessagePrompt mp = new MessagePrompt();
                    mp.Message = "抽奖数量设置的太多了";
                    mp.Show();
                }
                else
                {
                    // The round in progress keeps its numbers until a new one is accepted.
                    NumberStart = numberStart;
                    NumberEnd = numberEnd;
                    NumberSumLucky = numberSumLucky;
                    AppSettingHelper.AddOrUpdateValue("NumberStart", NumberStart);
                    AppSettingHelper.AddOrUpdateValue("NumberEnd", NumberEnd);
                    AppSettingHelper.AddOrUpdateValue("NumberSumLucky", NumberSumLucky);
                    tbNumberSumLucky.Text = NumberSumLucky.ToString();

                    // A new empty list replaces the old one and is stored and rebound, so the
                    // listbox clears for the new round.
                    ListLuckyNumbers = new ObservableCollection<int>();
                    AppSettingHelper.AddOrUpdateValue("ListLuckyNumbers", ListLuckyNumbers);
                    listbox.ItemsSource = ListLuckyNumbers;

                    // IsChecked is a nullable bool, so an unset checkbox counts as off.
                    if (chkIsAutoClear.IsChecked == true)
                    {
                        IsAutoClear = true;
                    }
                    else
                    {
                        IsAutoClear = false;
                    }
                    AppSettingHelper.AddOrUpdateValue("IsAutoClear", IsAutoClear);

                    IsRunning = true;
                    AppSettingHelper.AddOrUpdateValue("IsRunning", IsRunning);
                    // A new round starts with the number hidden and the timer stopped, waiting for
                    // the first btnOK_Click.
                    IsTimerRunning = false;
                    AppSettingHelper.AddOrUpdateValue("IsTimerRunning", IsTimerRunning);

                    pivotMain.SelectedIndex = 0;
                    tbStatus.Visibility = System.Windows.Visibility.Visible;
                    tbRandomNumber.Visibility = System.Windows.Visibility.Collapsed;
                    timer.Stop();
                }
            }
            else
            {
                MessagePrompt mp = new MessagePrompt();
                mp.Message = "请输入正确的数字格式";
                mp.Show();
            }
        }

        private void txtNumber_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting all on focus lets typed input replace the whole old value.
            TextBox _tb = sender as TextBox;
            _tb.SelectAll();
        }
    }
}
