// Stands in for the Windows Phone 8 platform: System.Windows.Application and what App.xaml.cs takes from it.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Phone.Controls;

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

        /// <summary>
        /// Filled from App.xaml: the PhoneApplicationService that raises Launching and Closing.
        /// </summary>
        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        /// <summary>
        /// The frame the app creates; the device navigates it to the first page.
        /// </summary>
        internal PhoneApplicationFrame Frame { get; set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            MarkupLoader.Load(component, resourceLocator);
        }

        /// <summary>
        /// Hands an exception that escaped the app's code to its handler; true when it was handled.
        /// </summary>
        internal bool RaiseUnhandledException(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}
