/*
 * Frame holds a frame's title, description and image id, and its static helpers build and edit the
 * story tiles that MainPage puts in a WrapPanel. InitTile makes a Border around a StackPanel of
 * image, shaded strip and caption. TileAddDelete appends a delete icon as that panel's last child,
 * and TileRemoveDelete and GetDeleteID both rely on the icon staying last.
 */
using System;
using System.Linq;
using Microsoft.Phone.Controls;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace D02
{
    public class Frame
    {
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        private string desc;
        public string Desc
        {
            get { return desc; }
            set { desc = value; }
            
        }

        private string imgID;
        public string ImgID
        {
            get { return imgID; }
            set { imgID = value; }

        }




        /// <summary>
        /// The strip and the caption use negative top margins to pull themselves back up over the
        /// lower edge of the 200-pixel image, so the caption sits on a 30% opaque black band inside
        /// the tile rather than below it.
        /// </summary>
        public static Border InitTile(string caption, string path)
        {

            Border border = new Border
            {
                Width = 200,
                Height = 200,
                Background = new SolidColorBrush(Colors.White),
                BorderThickness = new Thickness(4),
                CornerRadius = new CornerRadius(10),
                Margin = new Thickness(6)
            };

            border.BorderBrush = new SolidColorBrush(Colors.Gray);
            TextBlock tb = new TextBlock()
            {
                Width = 175,
                Height = 45,
                FontSize = 24,
                Foreground = new SolidColorBrush(Colors.White),
                TextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, -45, 0, 0),
                Text = caption,
            };

            Grid grid = new Grid()
            {
                Width = 200,
                Height = 50,
                Margin = new Thickness(0, -50, 0, 0),

                Background = new SolidColorBrush(Colors.Black),
                Opacity = 0.3

            };



            StackPanel stackPanel = new StackPanel();

            Image thisImage;
            // A null path gives an empty 200 by 200 image, so a blank tile keeps the same layout
            // as one with a thumbnail.
            if (path != null)
                thisImage = ImageHandler.ReadImage(path);
            else
                thisImage = new Image(){ Width = 200, Height = 200};

            // The -4 offset moves the image over the 4-pixel border edge.
            thisImage.Margin = new Thickness(-4,-4,0,0);
            
            stackPanel.Children.Add(thisImage);
            stackPanel.Children.Add(grid);
            stackPanel.Children.Add(tb);

            border.Child = stackPanel;

            return border;
        }



        


        public static Image TileAddDelete(int index, WrapPanel wrapPanel)
        {
            Border border = wrapPanel.Children.ElementAt(index) as Border;
            StackPanel stackPanel = border.Child as StackPanel;


            // The large negative top margin lifts the icon from its place under the caption up
            // over the top of the tile, and the 150 left margin moves it toward the right side.
            Image image = new Image
            {
                Height = 30,
                Width = 30,
                Source = new BitmapImage(new Uri("/D02;component/Resources/delete.png", UriKind.Relative)),
                Margin = new Thickness(150, -350, 0, 0)
            };


            stackPanel.Children.Add(image);

            return image;
        }
        public static void TileRemoveDelete(int index, WrapPanel wrapPanel)
        {
            Border border = wrapPanel.Children.ElementAt(index) as Border;
            StackPanel stackPanel = border.Child as StackPanel;
            // Removes whichever child is last, so it is called only for tiles that currently carry
            // the icon.
            stackPanel.Children.RemoveAt(stackPanel.Children.Count - 1);

        }

        public static int GetDeleteID(Image image, WrapPanel wrapPanel)
        {
            // Stops before the last tile, the new-story tile, which never gets an icon; returns -1
            // when no tile's last child is the tapped image.
            for (int i = 0; i < wrapPanel.Children.Count - 1; i++)
            {
                Border border = wrapPanel.Children.ElementAt(i) as Border;
                StackPanel stackPanel = border.Child as StackPanel;
                
                if (image.Equals(stackPanel.Children.ElementAt(stackPanel.Children.Count - 1)))
                {
                    return i;
                }


            }
            return -1;
        }


    }
}
