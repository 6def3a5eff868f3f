// Stand-in for Silverlight's System.Windows.Controls: the elements that MainPage.xaml names, with
// the user's side (Tap, Type) as public calls for the phone host and the tests.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : FrameworkElement
    {
        // The caret stays at the end here, so a selection is always the last part of the text.
        int selectionLength;
        string text = "";

        public string Text
        {
            get { return text; }
            set { text = value; selectionLength = 0; }
        }

        public event RoutedEventHandler GotFocus;

        public void SelectAll()
        {
            selectionLength = text.Length;
        }

        /// <summary>
        /// Stand-in call: the user taps into the box and types; the typed text replaces the
        /// selection, or goes after the text.
        /// </summary>
        public void Type(string typed)
        {
            GotFocus?.Invoke(this, new RoutedEventArgs());
            Text = text.Substring(0, text.Length - selectionLength) + typed;
        }
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Stand-in call: the user taps the button.
        /// </summary>
        public virtual void Tap()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase
    {
    }

    public class CheckBox : ButtonBase
    {
        public bool? IsChecked { get; set; } = false;

        public override void Tap()
        {
            IsChecked = IsChecked != true;
            base.Tap();
        }
    }

    public class ListBox : FrameworkElement
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class Page : ContentControl
    {
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }
    }
}
