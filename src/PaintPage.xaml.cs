/*
 * Lets the user draw on a square canvas over a frame's stored image, then writes the canvas back
 * to that image file. OnNavigatedTo reads storyID and frameID from the phone service state and
 * loads the image as the canvas's first child. Each touch gesture then adds one Polyline, which
 * grows on every move, and undo removes the newest child. SysData.Frames must hold the chosen
 * story's frames, because frameID indexes it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using System.Windows.Ink;
using Microsoft.Phone.Shell;
using System.ComponentModel;

namespace D02
{
    public partial class PaintPage : PhoneApplicationPage
    {
        private int storyID;
        private int frameID; 
        private SolidColorBrush black = new SolidColorBrush(Color.FromArgb(255, 42, 42, 42));
        private SolidColorBrush white = new SolidColorBrush(Colors.White);
        private bool isErase;
        /// <summary>
        /// Counts the strokes added since the page was created, so undo cannot remove the
        /// background image at child 0.
        /// </summary>
        private int undoStep;
        private Polyline polyline;

        public PaintPage()
        {
            InitializeComponent();

            CanvasPanel.Height = CanvasPanel.Width;
            CanvasPanel.ManipulationStarted += new EventHandler<System.Windows.Input.ManipulationStartedEventArgs>(Finger_ManipulationStarted);
            CanvasPanel.ManipulationDelta += new EventHandler<System.Windows.Input.ManipulationDeltaEventArgs>(Finger_ManipulationDelta);
            CanvasPanel.ManipulationCompleted += new EventHandler<System.Windows.Input.ManipulationCompletedEventArgs>(Finger_ManipulationCompleted);
        }


        private void Finger_ManipulationStarted(object sender, System.Windows.Input.ManipulationStartedEventArgs e)
        {

            // Each gesture makes one stroke that starts at the touch origin. Its width grows with
            // the slider: a value of 2 gives 2*4+1 = 9 pixels.
            undoStep++;
            polyline = new Polyline()
            {
                StrokeStartLineCap = PenLineCap.Flat,
                StrokeEndLineCap = PenLineCap.Flat,
                StrokeThickness = StrokeSlider.Value * 4 + 1,
                StrokeLineJoin = PenLineJoin.Round,
                Points = new PointCollection() { 
                    new System.Windows.Point(e.ManipulationOrigin.X, e.ManipulationOrigin.Y)
                } 
            };
            
            
            
            // Erasing paints white over earlier strokes instead of deleting them, so each eraser
            // pass is also an undo step.
            if (isErase)
                polyline.Stroke = white;
            else
                polyline.Stroke = black;

            CanvasPanel.Children.Add(polyline);
        }

        private void Finger_ManipulationDelta(object sender, System.Windows.Input.ManipulationDeltaEventArgs e)
        {

            // Points outside the 450-pixel square are dropped, so a finger that leaves the canvas
            // and comes back draws a straight segment from the last point inside to the re-entry
            // point.
            if (e.ManipulationOrigin.X > 0 && e.ManipulationOrigin.X < 450 && e.ManipulationOrigin.Y > 0 && e.ManipulationOrigin.Y < 450)
            {
                polyline.Points.Add(new System.Windows.Point(e.ManipulationOrigin.X, e.ManipulationOrigin.Y));
            }
            
        }
        private void Finger_ManipulationCompleted(object sender, System.Windows.Input.ManipulationCompletedEventArgs e)
        {
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            object idObj;
            if (PhoneApplicationService.Current.State.TryGetValue("storyID", out idObj))
                storyID = (int)idObj;
            if (PhoneApplicationService.Current.State.TryGetValue("frameID", out idObj))
                frameID = (int)idObj;
                
            // The image is added only to an empty canvas, so returning to the page keeps the
            // strokes already drawn instead of stacking a second copy.
            if (CanvasPanel.Children.Count < 1)
                CanvasPanel.Children.Add(ImageHandler.ReadImage(SysData.Stories[storyID].Directory + "//" + SysData.Frames[frameID].ImgID + ".jpg"));

            PageTitle.Text = SysData.Frames[frameID].Title;
            
            base.OnNavigatedTo(e);
        }

        /// <summary>
        /// Saves when the back key is pressed; OnNavigatedFrom saves the same path again.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            ImageHandler.SaveReplaceImage(SysData.Stories[storyID].Directory + "//" + SysData.Frames[frameID].ImgID + ".jpg", CanvasPanel);
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            ImageHandler.SaveReplaceImage(SysData.Stories[storyID].Directory + "//" + SysData.Frames[frameID].ImgID + ".jpg", CanvasPanel);
        }


        /// <summary>
        /// Each title edit is written into the frame list, and the whole list is saved to the
        /// story's directory.
        /// </summary>
        private void PageTitle_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            SysData.Frames[frameID].Title = PageTitle.Text;
            SysData.SaveFrame(SysData.Stories[storyID].Directory);
        }

        private void Image_Pencil_OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            isErase = false;
        }

        private void Image_Eraser_OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            isErase = true;
        }

        private void Image_Undo_OnTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Removes the newest canvas child, which is the latest stroke while undoStep is
            // positive.
            if (undoStep > 0)
            {
                undoStep -- ;
                CanvasPanel.Children.RemoveAt(CanvasPanel.Children.Count - 1);
            }
        }







    }
}
