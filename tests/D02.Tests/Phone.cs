using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WindowsPhone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace D02.Tests
{
    /// <summary>
    /// Starts the app on the stand-in phone over an emptied isolated store, as each test needs.
    /// </summary>
    public static class Phone
    {
        public static Device Start()
        {
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                iso.Remove();
            }
            return Device.Start<App>();
        }

        /// <summary>
        /// Answers every message box from now on; the list gets each box's caption and text.
        /// </summary>
        public static List<string> Answer(Device device, MessageBoxResult answer)
        {
            List<string> shown = new List<string>();
            device.MessageBoxAnswer = (text, caption, button) =>
            {
                shown.Add(caption + ": " + text);
                return answer;
            };
            return shown;
        }

        /// <summary>
        /// Every file in the isolated store, folders' files as "folder/file".
        /// </summary>
        public static List<string> Files()
        {
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                return iso.GetFileNames("*").Concat(iso.GetDirectoryNames("*")
                    .SelectMany(dir => iso.GetFileNames(dir + "/*").Select(file => dir + "/" + file))).ToList();
            }
        }

        /// <summary>
        /// The red of a picture's pixel: about 42 where the pencil drew, 255 where it is white.
        /// </summary>
        public static byte Red(ImageSource picture, int x, int y)
        {
            return ((BitmapSource)picture).Pixels.GetPixel(x, y).Red;
        }

        /// <summary>
        /// The picture of the page's first tile that shows one.
        /// </summary>
        public static ImageSource Thumbnail(Device device)
        {
            return device.Elements().Select(item => item.Element).OfType<Image>()
                .Where(image => (image.Source as BitmapSource)?.Pixels != null).First().Source;
        }

        /// <summary>
        /// The captions of the tiles on the page shown, in order.
        /// </summary>
        public static List<string> Tiles(Device device)
        {
            return device.Elements().Select(item => item.Element).OfType<TextBlock>()
                .Where(block => block.Name == null).Select(block => block.Text).ToList();
        }
    }
}
