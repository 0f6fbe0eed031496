// Stands in for the Windows Phone 8 device: it starts the app as the phone does and takes the person's
// taps, typing, drags, slides, Back and answers to message boxes, and tombstones it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace WindowsPhone
{
    public class Device
    {
        private Application app;
        private string appDirectory;

        private Device()
        {
        }

        /// <summary>
        /// True once Back left the app or an unhandled exception ended it.
        /// </summary>
        public bool Ended { get; private set; }

        public PhoneApplicationPage Page => (PhoneApplicationPage)app.Frame.Content;

        /// <summary>
        /// Shown each message box's text, caption and buttons; gives the answer.
        /// </summary>
        public Func<string, string, MessageBoxButton, MessageBoxResult> MessageBoxAnswer
        {
            get { return MessageBox.Answer; }
            set { MessageBox.Answer = value; }
        }

        /// <summary>
        /// Creates the app, raises Launching and shows the page that Properties/WMAppManifest.xml,
        /// beside the app, names in its DefaultTask.
        /// </summary>
        public static Device Start<TApp>() where TApp : Application, new()
        {
            Device device = new Device { appDirectory = Path.GetDirectoryName(typeof(TApp).Assembly.Location) };
            device.Run(() =>
            {
                device.app = new TApp();
                PhoneApplicationService.Current.RaiseLaunching();
                XDocument manifest = XDocument.Load(Path.Combine(device.appDirectory, "Properties", "WMAppManifest.xml"));
                string page = manifest.Descendants("DefaultTask").Single().Attribute("NavigationPage").Value;
                device.app.Frame.Navigate(new Uri("/" + page, UriKind.Relative));
            });
            return device;
        }

        /// <summary>
        /// Every element of the page shown, each with its depth below the page.
        /// </summary>
        public IEnumerable<(UIElement Element, int Depth)> Elements()
        {
            return Page.Walk(0);
        }

        /// <summary>
        /// The n-th element of the page shown whose x:Name, text or picture's file name is what.
        /// </summary>
        public UIElement Find(string what, int n = 1)
        {
            UIElement found = Elements().Select(item => item.Element)
                .Where(element => (element as FrameworkElement)?.Name == what || Text(element) == what || PictureFile(element) == what)
                .Skip(n - 1).FirstOrDefault();
            return found ?? throw new InvalidOperationException("Nothing on " + Page.GetType().Name + " is \"" + what + "\" #" + n + ".");
        }

        public static string Text(UIElement element)
        {
            return (element as TextBlock)?.Text ?? (element as TextBox)?.Text;
        }

        public static string PictureFile(UIElement element)
        {
            Uri uri = ((element as Image)?.Source as BitmapImage)?.UriSource;
            return uri == null ? null : Path.GetFileName(uri.OriginalString);
        }

        /// <summary>
        /// Raises Tap on the element, then on each element holding it, until one handles it.
        /// </summary>
        public void Tap(string what, int n = 1)
        {
            UIElement target = Find(what, n);
            if (target is Image image && !Shows(image))
            {
                throw new InvalidOperationException("\"" + what + "\" shows no picture and can't be tapped.");
            }
            GestureEventArgs args = new GestureEventArgs();
            Run(() =>
            {
                for (UIElement element = target; element != null && !args.Handled; element = element.Parent)
                {
                    element.RaiseTap(args);
                }
            });
        }

        public void Type(string name, string text)
        {
            TextBox box = Find(name) as TextBox ?? throw new InvalidOperationException("\"" + name + "\" is no text box.");
            if (box.IsReadOnly)
            {
                throw new InvalidOperationException("\"" + name + "\" is read-only.");
            }
            Run(() => box.Text = text);
        }

        public void Slide(string name, double value)
        {
            Slider slider = Find(name) as Slider ?? throw new InvalidOperationException("\"" + name + "\" is no slider.");
            slider.Value = value;
        }

        /// <summary>
        /// A finger down at the first point, moved through the others and lifted at the last, each in
        /// the element's own coordinates.
        /// </summary>
        public void Drag(string name, params Point[] points)
        {
            UIElement element = Find(name);
            Run(() =>
            {
                element.RaiseManipulationStarted(new ManipulationStartedEventArgs { ManipulationOrigin = points[0] });
                foreach (Point point in points.Skip(1))
                {
                    element.RaiseManipulationDelta(new ManipulationDeltaEventArgs { ManipulationOrigin = point });
                }
                element.RaiseManipulationCompleted(new ManipulationCompletedEventArgs { ManipulationOrigin = points[points.Length - 1] });
            });
        }

        /// <summary>
        /// The Back key; on the first page it closes the app.
        /// </summary>
        public void Back()
        {
            Run(() =>
            {
                if (!app.Frame.GoBack())
                {
                    PhoneApplicationService.Current.RaiseClosing();
                    Ended = true;
                }
            });
        }

        /// <summary>
        /// The app is sent to the background and tombstoned, then brought back: Deactivated, the process
        /// ends and its static fields with it, then a new App, Activated with State kept, and the page
        /// shown before.
        /// </summary>
        public void Tombstone()
        {
            PhoneApplicationFrame frame = app.Frame;
            IDictionary<string, object> state = PhoneApplicationService.Current.State;
            Run(() =>
            {
                Page.OnNavigatedFrom(new NavigationEventArgs(null));
                PhoneApplicationService.Current.RaiseDeactivated();
            });
            foreach (FieldInfo field in app.GetType().Assembly.GetTypes().SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, null);
                }
            }
            Run(() =>
            {
                app = (Application)Activator.CreateInstance(app.GetType());
                foreach (KeyValuePair<string, object> pair in state)
                {
                    PhoneApplicationService.Current.State[pair.Key] = pair.Value;
                }
                PhoneApplicationService.Current.RaiseActivated();
                app.Frame.Restore(frame);
            });
        }

        /// <summary>
        /// A picture the app holds in memory, or one it ships beside it or inside its DLL.
        /// </summary>
        private bool Shows(Image image)
        {
            BitmapSource picture = image.Source as BitmapSource;
            Uri uri = (picture as BitmapImage)?.UriSource;
            if (uri == null)
            {
                return picture?.Pixels != null;
            }
            using (Stream resource = MarkupLoader.OpenResource(uri))
            {
                return resource != null || File.Exists(Path.Combine(appDirectory, uri.OriginalString.TrimStart('/')));
            }
        }

        /// <summary>
        /// Runs the app's code; an exception it lets escape goes to Application.UnhandledException and,
        /// unless handled there, ends the app.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                if (Application.Current == null || !Application.Current.RaiseUnhandledException(exception))
                {
                    Ended = true;
                    throw;
                }
            }
        }
    }
}
