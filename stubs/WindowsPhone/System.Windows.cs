// Stand-in for Silverlight's System.Windows on the phone: the application, elements and events that
// HandyLottery uses, headless, with no rendering or layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; } = new SilverlightHost();

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Builds the component's tree from the XAML that the markup compiler stand-in embedded,
        /// e.g. "/HandyLottery;component/MainPage.xaml".
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            XamlLoader.Load(component, XamlLoader.Read(component.GetType().Assembly, path.Substring(path.IndexOf("component/") + 10)), component);
        }

        /// <summary>
        /// Stand-in call: the phone raises this for an exception that leaves the app's own code.
        /// </summary>
        public void RaiseUnhandledException(Exception exception)
        {
            UnhandledException?.Invoke(this, new ApplicationUnhandledExceptionEventArgs(exception));
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class UIElement
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public object FindName(string name)
        {
            return names.TryGetValue(name, out object element) ? element : null;
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public class NavigationFailedEventArgs : EventArgs
    {
    }

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Time passes only in the UI loop: Run fires each started timer whenever its interval has
    /// passed, on the calling thread, as the phone's one UI thread does.
    /// </summary>
    public class DispatcherTimer
    {
        static readonly List<DispatcherTimer> started = new List<DispatcherTimer>();
        static TimeSpan now;
        TimeSpan due;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled => started.Contains(this);

        public event EventHandler Tick;

        public void Start()
        {
            if (!IsEnabled)
            {
                started.Add(this);
            }
            due = now + Interval;
        }

        public void Stop()
        {
            started.Remove(this);
        }

        /// <summary>
        /// Stand-in call: runs the UI loop for this long.
        /// </summary>
        public static void Run(TimeSpan duration)
        {
            TimeSpan end = now + duration;
            DispatcherTimer next;
            while ((next = started.Where(timer => timer.due <= end).OrderBy(timer => timer.due).FirstOrDefault()) != null)
            {
                now = next.due;
                next.due += next.Interval;
                next.Tick?.Invoke(next, EventArgs.Empty);
            }
            now = end;
        }
    }
}
