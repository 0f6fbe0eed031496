/*
 * Shows one tile per stored story plus a trailing "New Story" tile, and opens FramePage for a
 * tapped tile after storing that tile's index as "storyID" in the phone service state. Trash mode
 * adds a delete icon to each story tile. Confirming a delete removes the tile and the story at the
 * same index, which lines up because the tiles are built in the order of SysData.Stories.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Linq;
using Microsoft.Phone.Shell;

namespace D02
{
    public partial class MainPage : PhoneApplicationPage
    {
        private WrapPanel wrapPanel;
        /// <summary>
        /// While true, tile taps do not navigate and each story tile carries a delete icon.
        /// </summary>
        private bool trashMode = false;
        public MainPage()
        {
            InitializeComponent();
            
        }

        public void OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {

            Border border = sender as Border;
            if (border != null && !trashMode)
            {
                // The new-story tile is the last child, so its index equals the story count; with
                // 3 stories it sits at index 3.
                if (wrapPanel.Children.IndexOf(border) == SysData.Stories.Count)
                {
                    if (SysData.Stories.Count == 100)
                    {
                        MessageBox.Show("Max number of stories reached.", "Maximum Reached", MessageBoxButton.OK);
                        return;
                    }
                    SysData.CreateStory("Untitled", "");
                }
                PhoneApplicationService.Current.State["storyID"] = wrapPanel.Children.IndexOf(border);
                this.NavigationService.Navigate(new Uri("/FramePage.xaml", UriKind.Relative));

            }
        }

        private void AddItem(string caption, string path)
        {
            Border border = Frame.InitTile(caption, path);
            border.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(this.OnTapped);
            wrapPanel.Children.Add(border);
        }


        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // A fresh panel is built on each visit and replaces the previous one at child 0, so
            // the tiles follow story changes made on other pages.
            wrapPanel = new WrapPanel { Orientation = Orientation.Horizontal };
            if (FramePanelGrid.Children.Count > 0)
                FramePanelGrid.Children.RemoveAt(0);
            FramePanelGrid.Children.Add(wrapPanel);
            foreach (Story story in SysData.Stories)
            {
                // The thumbnail comes from the first frame loaded for this story: directory "x"
                // and image id "5" give "x//5_t.jpg". A story with no frames gets a blank tile.
                SysData.ReadFrame(story.Directory);
                string thisPath;
                if (SysData.Frames.Count > 0)
                {
                    thisPath = story.Directory + "//" + SysData.Frames[0].ImgID + "_t.jpg";
                }
                else
                    thisPath = null;
                AddItem(story.Title, thisPath);
            }
            AddItem("New Story", null);
                        
            base.OnNavigatedTo(e);
        }
        public static void  GenerateTestData()
        {

            
            SysData.CreateStory("ABC","DEF");
            
            Canvas canvas = new Canvas()
                {
                    Width = 450,
                    Height = 450,
                    Background = new SolidColorBrush(Color.FromArgb(221, 221, 221, 221))
                };

            // Passes the last story index with a 450-pixel canvas, the same size as the drawing
            // area on PaintPage.
            SysData.CreateFrame("Hello frame", "SDD", SysData.Stories.Count - 1, canvas);
            
        }

        private void Image_Trash_OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // With fewer than two tiles only the new-story tile exists, so there is nothing to
            // delete and the mode stays as it is.
            if (wrapPanel.Children.Count < 2)
            {
                return;
            }
            trashMode = !trashMode;

            // The loop stops before the new-story tile, which never gets an icon.
            for (int i = 0; i < wrapPanel.Children.Count - 1; i++)
            {
                if (trashMode)
                {
                    Image img = Frame.TileAddDelete(i, wrapPanel);
                    img.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(this.Image_Delete_OnTapped);
                }
                else
                    Frame.TileRemoveDelete(i, wrapPanel);
            }

        }

        private void Image_Info_OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Info.xaml", UriKind.Relative));
        }

        private void Image_Delete_OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Image image = sender as Image;
            if (image != null)
            {
                // Marking the tap handled keeps it from also reaching the tile's own tap handler.
                e.Handled = true;
                MessageBoxResult result = MessageBox.Show("The story will be deleted. Are you sure?", "Delete Story", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    
                    // The icon is matched back to its tile, and that tile's index is also the
                    // story's index in SysData.Stories.
                    int id = Frame.GetDeleteID(image, wrapPanel);
                    if (id >= 0)
                    {
                        wrapPanel.Children.RemoveAt(id);
                        SysData.DeleteStory(id);
                    }
                }

                //disable trash
                if (wrapPanel.Children.Count == 1)
                {
                    trashMode = false;
                }
            }
        }





    }
}
