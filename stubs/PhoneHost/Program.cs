// Stands in for the phone: starts the app as a tap on its tile does, then reads the user's input a
// line at a time (tap NAME, swipe, type NAME TEXT, wait MS, back) and prints the screen after each.
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using HandyLottery;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    /// <summary>
    /// Program.cs
    /// </summary>
    static class Program
    {
        // The pivot last shown, which a swipe moves.
        static Pivot pivot;

        static int Main()
        {
            try
            {
                App app = new App();
                PhoneApplicationService.Current.Launch();
                XElement manifest = XElement.Load(typeof(App).Assembly.GetManifestResourceStream("WMAppManifest.xml"));
                app.RootFrame.Navigate(new Uri("/" + (string)manifest.Descendants("DefaultTask").First().Attribute("NavigationPage"), UriKind.Relative));
                Stopwatch clock = Stopwatch.StartNew();
                string line;
                while (true)
                {
                    Console.WriteLine(Show(app.RootFrame));
                    Console.WriteLine();
                    if ((line = Console.ReadLine()) == null || line.Trim() == "back")
                    {
                        break;
                    }
                    // Timers advance only here, not while the program waits for input. The wall
                    // time spent on the last line is run through the UI loop in one go, so every
                    // tick due in that span fires before the command runs. On a phone, ticks fire
                    // and the screen redraws while the user waits.
                    DispatcherTimer.Run(clock.Elapsed);
                    clock.Restart();
                    Do((FrameworkElement)app.RootFrame.Content, line.Trim().Split(' ', 3));
                }
                app.RootFrame.PressBack();
                return 0;
            }
            catch (Exception exception)
            {
                Application.Current.RaiseUnhandledException(exception);
                Console.WriteLine(exception);
                return 1;
            }
        }

        static void Do(FrameworkElement page, string[] words)
        {
            object named = words.Length > 1 ? page.FindName(words[1]) : null;
            switch (words[0])
            {
                case "tap" when named is ButtonBase button:
                    button.Tap();
                    break;
                case "type" when named is TextBox box && words.Length == 3:
                    box.Type(words[2]);
                    break;
                case "swipe":
                    pivot.SelectedIndex = (pivot.SelectedIndex + 1) % pivot.Items.Count;
                    break;
                case "wait" when words.Length == 2 && int.TryParse(words[1], out int milliseconds):
                    DispatcherTimer.Run(TimeSpan.FromMilliseconds(milliseconds));
                    break;
                default:
                    Console.WriteLine("? tap NAME | swipe | type NAME TEXT | wait MS | back");
                    break;
            }
        }

        /// <summary>
        /// The element's visible text, a line each; null for a collapsed element.
        /// </summary>
        static string Show(object element)
        {
            if (element is UIElement shown && shown.Visibility == Visibility.Collapsed)
            {
                return null;
            }
            switch (element)
            {
                case Pivot items:
                    pivot = items;
                    return items.Title + "  " + string.Join("  ", items.Items.Select((item, i) => i == items.SelectedIndex ? $"[{item.Header}]" : $"{item.Header}"))
                        + "\n" + Show(items.Items[items.SelectedIndex]);
                case StackPanel row when row.Orientation == Orientation.Horizontal:
                    return string.Join(" ", row.Children.Select(Show).Where(text => text != null));
                case Panel panel:
                    return string.Join("\n", panel.Children.Select(Show).Where(text => text != null));
                case TextBlock block:
                    return block.Text;
                case TextBox box:
                    return "[" + box.Text + "]";
                case CheckBox check:
                    return (check.IsChecked == true ? "[x] " : "[ ] ") + check.Content;
                case Button button:
                    return "<" + button.Content + ">";
                case ListBox list:
                    return list.ItemsSource == null ? "" : string.Join("\n", list.ItemsSource.Cast<object>());
                case ContentControl control:
                    return Show(control.Content);
            }
            return null;
        }
    }
}
