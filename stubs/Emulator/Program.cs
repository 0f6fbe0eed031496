// Stands in for the Windows Phone 8 phone's screen and touch: starts D02 through the stand-in device of
// stubs/WindowsPhone, exactly as the tests do, prints the page shown and reads one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using D02;
using WindowsPhone;

namespace Emulator
{
    internal static class Program
    {
        private static int Main()
        {
            try
            {
                Device device = Device.Start<App>();
                device.MessageBoxAnswer = Ask;
                Print(device);
                string line;
                while (!device.Ended && (line = Console.ReadLine()) != null)
                {
                    try
                    {
                        Do(device, line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
                    }
                    catch (Exception exception) when (!device.Ended)
                    {
                        Console.WriteLine(exception.Message);
                    }
                    if (!device.Ended)
                    {
                        Print(device);
                    }
                }
                return 0;
            }
            catch (Exception exception)
            {
                Console.WriteLine("The app ended: " + exception.Message);
                return 1;
            }
        }

        /// <summary>
        /// tap WHAT [N], type NAME TEXT, slide NAME VALUE, draw NAME X,Y X,Y ..., back.
        /// </summary>
        private static void Do(Device device, string[] words)
        {
            string command = words.FirstOrDefault();
            if (command == "tap" && words.Length > 2 && int.TryParse(words[words.Length - 1], out int n))
            {
                device.Tap(string.Join(" ", words.Skip(1).Take(words.Length - 2)), n);
            }
            else if (command == "tap" && words.Length > 1)
            {
                device.Tap(string.Join(" ", words.Skip(1)));
            }
            else if (command == "type" && words.Length > 1)
            {
                device.Type(words[1], string.Join(" ", words.Skip(2)));
            }
            else if (command == "slide" && words.Length == 3)
            {
                device.Slide(words[1], double.Parse(words[2], CultureInfo.InvariantCulture));
            }
            else if (command == "draw" && words.Length > 2)
            {
                device.Drag(words[1], words.Skip(2).Select(point => point.Split(','))
                    .Select(xy => new Point(double.Parse(xy[0], CultureInfo.InvariantCulture), double.Parse(xy[1], CultureInfo.InvariantCulture))).ToArray());
            }
            else if (command == "back" && words.Length == 1)
            {
                device.Back();
            }
            else
            {
                Console.WriteLine("Unknown command: " + string.Join(" ", words));
            }
        }

        private static MessageBoxResult Ask(string text, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[" + caption + "] " + text + (button == MessageBoxButton.OK ? " (ok)" : " (ok/cancel)"));
            string answer = Console.ReadLine()?.Trim();
            return button == MessageBoxButton.OK || answer == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }

        private static void Print(Device device)
        {
            Console.WriteLine("== " + device.Page.GetType().Name);
            foreach ((UIElement element, int depth) in device.Elements().Skip(1))
            {
                Console.WriteLine(new string(' ', 2 * depth) + Describe(element));
            }
        }

        private static string Describe(UIElement element)
        {
            string line = element.GetType().Name;
            string name = (element as FrameworkElement)?.Name;
            string text = Device.Text(element);
            string file = Device.PictureFile(element);
            BitmapSource picture = (element as Image)?.Source as BitmapSource;
            if (!string.IsNullOrEmpty(name))
            {
                line += " " + name;
            }
            if (text != null)
            {
                line += " \"" + text + "\"";
            }
            if (file != null)
            {
                line += " " + file;
            }
            else if (picture?.PixelWidth > 0)
            {
                line += " picture " + picture.PixelWidth + "x" + picture.PixelHeight;
            }
            if (element is Slider slider)
            {
                line += " value " + slider.Value;
            }
            if (element is Canvas canvas)
            {
                line += " strokes " + canvas.Children.OfType<Polyline>().Count();
            }
            return line;
        }
    }
}
