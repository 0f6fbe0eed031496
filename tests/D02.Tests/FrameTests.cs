/*
 * Tests creating, opening, painting, renaming and deleting frames inside a story, and generating
 * test data. Each test empties the isolated store through Phone.Start, seeds stories and frames
 * through SysData or the user interface, then drives the app with Device taps, drags and Back
 * presses. Results are checked in three places: the Frames.xml list in the story's directory, the
 * saved JPEG files, and the tiles on the page. Because SysData holds state for the whole run,
 * tests index its Stories and Frames right after the steps that change them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WindowsPhone;
using Xunit;

namespace D02.Tests
{
    public class FrameTests
    {
        /// <summary>
        /// Path of frame number frame's picture in the first story's folder, joined with "//";
        /// suffix "_t" gives its thumbnail, which the tests read as 200 by 200. Phone.Files lists
        /// with a single "/", so comparisons against it replace the separator.
        /// </summary>
        private static string Picture(int frame, string suffix = "")
        {
            return SysData.Stories[0].Directory + "//" + SysData.Frames[frame].ImgID + suffix + ".jpg";
        }

        /// <summary>
        /// Seeds one story and the given frame titles straight through SysData on a 450 by 450
        /// canvas, then starts a fresh Device so the app loads them, and taps the story tile to
        /// land on its frame page.
        /// </summary>
        private static Device StartOnStory(params string[] frames)
        {
            Phone.Start();
            SysData.CreateStory("Story", "");
            foreach (string frame in frames)
            {
                SysData.CreateFrame(frame, "", 0, new Canvas { Width = 450, Height = 450 });
            }
            Device device = Device.Start<App>();
            device.Tap("Story");
            return device;
        }

        [Fact]
        public void NewFrameOpensWhiteUntitledCanvas()
        {
            Device device = StartOnStory();

            device.Tap("New Canvas");

            Assert.IsType<PaintPage>(device.Page);
            Assert.Equal("Untitled", ((TextBox)device.Find("PageTitle")).Text);
            // Assert.Single checks that Frames.xml holds exactly the one frame just created.
            Frame frame = Assert.Single((List<Frame>)StorageHandler.Read(SysData.Stories[0].Directory + "//Frames.xml", typeof(List<Frame>)));
            Image picture = ImageHandler.ReadImage(Picture(0));
            Image thumbnail = ImageHandler.ReadImage(Picture(0, "_t"));
            Assert.Equal(SysData.Frames[0].ImgID, frame.ImgID);
            // The picture keeps the 450 by 450 canvas size; the thumbnail is scaled to 200 by 200.
            Assert.Equal((450, 450, 200, 200), (picture.Width, picture.Height, thumbnail.Width, thumbnail.Height));
            // A red of 255 at the centre, 225 by 225, shows that the new canvas is saved white.
            Assert.Equal(255, Phone.Red(picture.Source, 225, 225));
        }

        [Fact]
        public void NewFrameStopsAtHundred()
        {
            // An array of 100 null titles fills the story to its limit; the answer is set up
            // before the tap so the limit's message box is answered and recorded.
            Device device = StartOnStory(new string[100]);
            List<string> shown = Phone.Answer(device, MessageBoxResult.OK);

            device.Tap("New Canvas");

            Assert.Equal(new[] { "Maximum Reached: Max number of frames reached." }, shown);
            // The refusal leaves the user on the frame page with the count still at 100.
            Assert.IsType<FramePage>(device.Page);
            Assert.Equal(100, SysData.Frames.Count);
        }

        [Fact]
        public void PaintEraseUndoAndSaveOnBack()
        {
            Device device = Phone.Start();
            device.Tap("New Story");
            device.Tap("New Canvas");
            device.Slide("StrokeSlider", 10);

            // A pencil line across y 225, then an eraser line down x 225, then a second pencil
            // line at y 350 that the undo removes; Back saves the canvas.
            device.Drag("CanvasPanel", new Point(50, 225), new Point(225, 225), new Point(400, 225));
            device.Tap("Image_Eraser");
            device.Drag("CanvasPanel", new Point(225, 50), new Point(225, 400));
            device.Tap("Image_Pencil");
            device.Drag("CanvasPanel", new Point(50, 350), new Point(400, 350));
            device.Tap("Image_Undo");
            device.Back();

            ImageSource picture = ImageHandler.ReadImage(Picture(0)).Source;
            // At x 100 the first line reaches y 240 but not y 260; the crossing at 225, 225 is
            // erased and the undone line at y 350 is white.
            Assert.True(Phone.Red(picture, 100, 240) < 80);
            Assert.True(Phone.Red(picture, 100, 260) > 200);
            Assert.True(Phone.Red(picture, 225, 225) > 200);
            Assert.True(Phone.Red(picture, 100, 350) > 200);
            // The thumbnail point 44, 100 maps back to 100, 225 on the canvas: 100 times 200 over
            // 450 is about 44, and 225 times 200 over 450 is 100.
            Assert.True(Phone.Red(ImageHandler.ReadImage(Picture(0, "_t")).Source, 44, 100) < 80);
            // The dark line shows both in the frame page's tile and, after the second Back, in the
            // story tile on the main page.
            Assert.True(Phone.Red(Phone.Thumbnail(device), 44, 100) < 80);
            device.Back();
            Assert.True(Phone.Red(Phone.Thumbnail(device), 44, 100) < 80);

            device.Tap("Untitled");
            // The second element labelled Untitled is tapped, which opens the frame.
            device.Tap("Untitled", 2);
            device.Tap("Image_Undo");
            device.Back();
            // An undo on the reopened canvas leaves the saved line in place.
            Assert.True(Phone.Red(ImageHandler.ReadImage(Picture(0)).Source, 100, 225) < 80);
        }

        [Fact]
        public void OpenAndRenameFrame()
        {
            Device device = StartOnStory("First", "Second");

            device.Tap("Second");
            device.Tombstone();
            // After tombstoning, the restored paint page still shows the frame's title.
            Assert.Equal("Second", ((TextBox)device.Find("PageTitle")).Text);
            device.Type("PageTitle", "Renamed");

            // The rename is written to Frames.xml while typing, before any Back.
            Assert.Equal("Renamed", ((List<Frame>)StorageHandler.Read(SysData.Stories[0].Directory + "//Frames.xml", typeof(List<Frame>)))[1].Title);
            device.Back();
            Assert.Equal(new[] { "First", "Renamed", "New Canvas" }, Phone.Tiles(device));
        }

        [Fact]
        public void DeleteFrames()
        {
            Device device = StartOnStory("First", "Second");
            // The first frame's paths are taken before the deletes, because Picture reads
            // SysData.Frames, which shrinks after them.
            string[] kept = { Picture(0), Picture(0, "_t") };

            device.Tap("Image_Trash");
            Phone.Answer(device, MessageBoxResult.Cancel);
            // Trash shows the delete icons; the second icon belongs to the second frame, and
            // Cancel keeps it.
            device.Tap("delete.png", 2);
            Assert.Equal(new[] { "First", "Second", "New Canvas" }, Phone.Tiles(device));
            List<string> shown = Phone.Answer(device, MessageBoxResult.OK);
            device.Tap("delete.png", 2);

            Assert.Equal(new[] { "Delete Frame: The frame will be deleted. Are you sure?" }, shown);
            Assert.Equal(new[] { "First", "New Canvas" }, Phone.Tiles(device));
            // Four files remain: Stories.xml, the story's Frames.xml, and the first frame's
            // picture and thumbnail.
            Assert.Equal(4, Phone.Files().Count);
            Assert.Contains(kept[0].Replace("//", "/"), Phone.Files());
            Assert.Contains(kept[1].Replace("//", "/"), Phone.Files());
            // The OK answer set above still applies, so the last frame goes and only the two XML
            // files remain.
            device.Tap("delete.png");
            Assert.IsType<FramePage>(device.Page);
            Assert.Equal(2, Phone.Files().Count);
        }

        [Fact]
        public void GenerateTestDataAddsStoryAbcWithHelloFrame()
        {
            Phone.Start();
            SysData.CreateStory("First", "");

            MainPage.GenerateTestData();

            // Generating test data leaves the existing story's frames empty and appends story ABC
            // with one frame and its two images.
            Assert.Empty((List<Frame>)StorageHandler.Read(SysData.Stories[0].Directory + "//Frames.xml", typeof(List<Frame>)));
            Story story = SysData.Stories[1];
            Frame frame = Assert.Single((List<Frame>)StorageHandler.Read(story.Directory + "//Frames.xml", typeof(List<Frame>)));
            Assert.Equal(("ABC", "Hello frame"), (story.Title, frame.Title));
            Assert.Contains(story.Directory + "/" + frame.ImgID + ".jpg", Phone.Files());
            Assert.Contains(story.Directory + "/" + frame.ImgID + "_t.jpg", Phone.Files());
        }
    }
}
