/*
 * Shows one story's frames as tiles and lets the user open, add or delete frames and rename the
 * story. OnNavigatedTo reads the story index from application state, loads that story into the
 * shared SysData.Frames list and builds one tile per frame plus a trailing "New Canvas" tile, so
 * tile positions match frame indexes. Tapping a tile hands the story and frame index to PaintPage.
 * The trash button toggles delete badges, and each delete removes a tile and its stored frame at
 * the same index.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.IO.IsolatedStorage;
using System.IO;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace D02
{
    public partial class FramePage : PhoneApplicationPage
    {
        /// <summary>
        /// Index into SysData.Stories; it keeps its previous value when the state holds no
        /// "storyID".
        /// </summary>
        private int storyID;
        private bool trashMode = false;
        private WrapPanel wrapPanel;

        public FramePage()
        {
            InitializeComponent();
        }

        private void AddItem(string caption, string path)
        {
            Border tile = Frame.InitTile(caption, path);
            tile.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(OnTapped);
            wrapPanel.Children.Add(tile);
        }

        public void OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Border tile = sender as Border;
            if (tile != null && !trashMode)
            {
                // The trailing "New Canvas" tile sits at index Frames.Count: with 3 frames, tiles
                // 0 to 2 open frames and tile 3 creates a fourth frame at index 3, so the index
                // passed below is right either way.
                if (wrapPanel.Children.IndexOf(tile) == SysData.Frames.Count)
                {
                    if (SysData.Frames.Count == 100)
                    {
                        MessageBox.Show("Max number of frames reached.", "Maximum Reached", MessageBoxButton.OK);
                        return;
                    }
                    else
                    {
                        Canvas canvas = new Canvas()
                        {
                            Width = 450,
                            Height = 450,
                            Background = new SolidColorBrush(Colors.White)
                        };
                        SysData.CreateFrame("Untitled", "DES", storyID, canvas);
                    }
                }

                PhoneApplicationService.Current.State["storyID"] = storyID;
                PhoneApplicationService.Current.State["frameID"] = wrapPanel.Children.IndexOf(tile);
                NavigationService.Navigate(new Uri("/PaintPage.xaml", UriKind.Relative));
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            object val;
            if (PhoneApplicationService.Current.State.TryGetValue("storyID", out val))
            {
                storyID = (int)val;
            }

            // Replaces the shared Frames list with this story's saved frames, so the tiles and
            // later SysData frame calls refer to this story.
            SysData.ReadFrame(SysData.Stories[storyID].Directory);

            wrapPanel = new WrapPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            // Drops the grid's first child before adding a fresh panel, so each visit rebuilds the
            // tiles from the reloaded list.
            if (FramePanelGrid.Children.Count > 0)
            {
                FramePanelGrid.Children.RemoveAt(0);
            }
            FramePanelGrid.Children.Add(wrapPanel);
            foreach (Frame frame in SysData.Frames)
            {
                AddItem(frame.Title, SysData.Stories[storyID].Directory + "//" + frame.ImgID + "_t.jpg");
            }
            AddItem("New Canvas", null);

            PageTitle.Text = SysData.Stories[storyID].Title;

            base.OnNavigatedTo(e);
        }

        private void PageTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every text change and rewrites the whole story list each time.
            SysData.Stories[storyID].Title = PageTitle.Text;
            SysData.SaveStory();
        }

        private void Image_Trash_OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Only the "New Canvas" tile exists, so there is no frame to delete.
            if (wrapPanel.Children.Count < 2)
            {
                return;
            }
            trashMode = !trashMode;
            // Stops before the last index so the "New Canvas" tile never gets a badge.
            for (int i = 0; i < wrapPanel.Children.Count - 1; i++)
            {
                if (trashMode)
                {
                    Image image = Frame.TileAddDelete(i, wrapPanel);
                    image.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(Image_Delete_OnTapped);
                }
                else
                {
                    Frame.TileRemoveDelete(i, wrapPanel);
                }
            }
        }

        private void Image_Delete_OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Image image = sender as Image;
            if (image != null)
            {
                e.Handled = true;
                MessageBoxResult mr = MessageBox.Show("The frame will be deleted. Are you sure?",
                    "Delete Frame", MessageBoxButton.OKCancel);
                if (mr == MessageBoxResult.OK)
                {
                    int deleteInd = Frame.GetDeleteID(image, wrapPanel);
                    if (deleteInd >= 0)
                    {
                        // The panel index doubles as the frame index because tiles were added in
                        // Frames order, and removing from both keeps them aligned.
                        wrapPanel.Children.RemoveAt(deleteInd);
                        SysData.DeleteFrame(deleteInd, storyID);
                    }
                }

                // Only the "New Canvas" tile is left, so trash mode ends and the next trash tap
                // adds badges again.
                if (wrapPanel.Children.Count == 1)
                    trashMode = false;
            }
        }
    }
}
