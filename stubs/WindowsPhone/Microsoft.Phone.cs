// Stand-in for the phone's Microsoft.Phone assembly: the frame, page and pivot, and the
// application service with its lifetime events.
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        public event NavigatedEventHandler Navigated;

        public event NavigationFailedEventHandler NavigationFailed;

        /// <summary>
        /// Creates the page whose XAML stands at the path, leaves the current page and shows the new
        /// one; a page that can't be created raises NavigationFailed instead.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Page page;
            try
            {
                page = (Page)XamlLoader.Create(Application.Current.GetType().Assembly, source.OriginalString.TrimStart('/'));
            }
            catch (Exception)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            NavigationEventArgs e = new NavigationEventArgs();
            (Content as Page)?.OnNavigatedFrom(e);
            Content = page;
            page.OnNavigatedTo(e);
            Navigated?.Invoke(this, e);
            return true;
        }

        /// <summary>
        /// Stand-in call: the Back key on the first page leaves it and closes the app, which saves
        /// the settings.
        /// </summary>
        public void PressBack()
        {
            (Content as Page)?.OnNavigatedFrom(new NavigationEventArgs());
            Content = null;
            PhoneApplicationService.Current.Close();
            IsolatedStorageSettings.ApplicationSettings.Save();
        }
    }

    public class PhoneApplicationPage : Page
    {
    }

    public class Pivot : FrameworkElement
    {
        public object Title { get; set; }

        public int SelectedIndex { get; set; }

        public List<PivotItem> Items { get; } = new List<PivotItem>();
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IDictionary<string, object> State { get; } = new Dictionary<string, object>();

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ClosingEventArgs> Closing;

        // This phone never puts the app in the background, so these two are never raised.
#pragma warning disable CS0067
        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;
#pragma warning restore CS0067

        /// <summary>
        /// Stand-in call: the user starts the app from its tile.
        /// </summary>
        public void Launch()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void Close()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}
