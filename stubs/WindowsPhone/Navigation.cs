// Stands in for the Windows Phone 8 platform: pages, the phone's frame and its navigation.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }

    public class NavigationEventArgs : EventArgs
    {
        internal NavigationEventArgs(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Controls
{
    public class Page : ContentControl
    {
        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }

    /// <summary>
    /// Shows one page at a time; the pages left behind wait, as they were, for Back.
    /// </summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private static readonly XName xamlClass = XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml");
        private readonly Stack<(Uri Source, PhoneApplicationPage Page)> backStack = new Stack<(Uri Source, PhoneApplicationPage Page)>();
        private Uri source;

        public PhoneApplicationFrame()
        {
            Application.Current.Frame = this;
        }

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Shows a new instance of the page whose markup is at source, e.g. "/MainPage.xaml".
        /// </summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page = Create(source);
            NavigationEventArgs args = new NavigationEventArgs(source);
            PhoneApplicationPage left = Content as PhoneApplicationPage;
            if (left != null)
            {
                left.OnNavigatedFrom(args);
                backStack.Push((this.source, left));
            }
            Show(source, page, args);
            return true;
        }

        /// <summary>
        /// The Back key: false when there is no page to go back to, and the app is left.
        /// </summary>
        internal bool GoBack()
        {
            PhoneApplicationPage shown = (PhoneApplicationPage)Content;
            CancelEventArgs cancel = new CancelEventArgs();
            shown.OnBackKeyPress(cancel);
            if (cancel.Cancel)
            {
                return true;
            }
            if (backStack.Count == 0)
            {
                return false;
            }
            NavigationEventArgs args = new NavigationEventArgs(null);
            shown.OnNavigatedFrom(args);
            (Uri Source, PhoneApplicationPage Page) back = backStack.Pop();
            Show(back.Source, back.Page ?? Create(back.Source), args);
            return true;
        }

        /// <summary>
        /// After a tombstone: shows a new instance of the page the old frame showed; the pages behind it
        /// are made anew when Back reaches them.
        /// </summary>
        internal void Restore(PhoneApplicationFrame tombstoned)
        {
            foreach ((Uri Source, PhoneApplicationPage Page) back in tombstoned.backStack.Reverse())
            {
                backStack.Push((back.Source, null));
            }
            Navigate(tombstoned.source);
        }

        private PhoneApplicationPage Create(Uri source)
        {
            Assembly assembly = Application.Current.GetType().Assembly;
            Uri markup = new Uri("/" + assembly.GetName().Name + ";component" + source.OriginalString, UriKind.Relative);
            string className = MarkupLoader.Read(markup).Attribute(xamlClass).Value;
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(className, true),
                BindingFlags.DoNotWrapExceptions | BindingFlags.Public | BindingFlags.Instance, null, null, null);
            page.NavigationService = new NavigationService(this);
            return page;
        }

        private void Show(Uri source, PhoneApplicationPage page, NavigationEventArgs args)
        {
            this.source = source;
            Content = page;
            page.OnNavigatedTo(args);
            Navigated?.Invoke(this, args);
        }
    }
}
