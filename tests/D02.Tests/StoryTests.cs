/*
 * Tests the main page's stories: creating, the hundred-story limit, opening and renaming,
 * deleting, the info page, and closing. Each test empties the isolated store through Phone.Start,
 * then works through Device taps, typing and Back presses, or seeds stories through SysData and
 * starts a fresh Device. Results are checked in Stories.xml, the files in the store and the tiles
 * on the page. Phone.Answer answers each message box and records its caption and text, which stays
 * in force for the rest of the test.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Shell;
using WindowsPhone;
using Xunit;

namespace D02.Tests
{
    public class StoryTests
    {
        [Fact]
        public void NewStoryOpensEmptyUntitledStory()
        {
            Device device = Phone.Start();

            device.Tap("New Story");

            Assert.IsType<FramePage>(device.Page);
            Assert.Equal("Untitled", ((TextBox)device.Find("PageTitle")).Text);
            Assert.Equal(new[] { "New Canvas" }, Phone.Tiles(device));
            Story story = Assert.Single((List<Story>)StorageHandler.Read("Stories.xml", typeof(List<Story>)));
            Assert.Empty((List<Frame>)StorageHandler.Read(story.Directory + "//Frames.xml", typeof(List<Frame>)));
            // A new story writes only Stories.xml and an empty Frames.xml in its folder, in that
            // order, with no images yet.
            Assert.Equal(new[] { "Stories.xml", story.Directory + "/Frames.xml" }, Phone.Files());
            device.Back();
            Assert.Equal(new[] { "Untitled", "New Story" }, Phone.Tiles(device));
        }

        [Fact]
        public void NewStoryStopsAtHundred()
        {
            Phone.Start();
            for (int i = 0; i < 100; i++)
            {
                SysData.CreateStory("Story", "");
            }
            Device device = Device.Start<App>();
            // The answer is set up before the tap so the limit's message box is answered and
            // recorded.
            List<string> shown = Phone.Answer(device, MessageBoxResult.OK);

            device.Tap("New Story");

            Assert.Equal(new[] { "Maximum Reached: Max number of stories reached." }, shown);
            Assert.IsType<MainPage>(device.Page);
            // The refused tap leaves the user on the main page and Stories.xml still holding 100
            // stories.
            Assert.Equal(100, ((List<Story>)StorageHandler.Read("Stories.xml", typeof(List<Story>))).Count);
        }

        [Fact]
        public void OpenAndRenameStory()
        {
            Phone.Start();
            SysData.CreateStory("First", "");
            SysData.CreateStory("Second", "");
            Device device = Device.Start<App>();

            device.Tap("Second");
            Assert.Equal("Second", ((TextBox)device.Find("PageTitle")).Text);
            device.Type("PageTitle", "Renamed");

            // The rename reaches Stories.xml, at the second story's index, while typing and before
            // any Back.
            Assert.Equal("Renamed", ((List<Story>)StorageHandler.Read("Stories.xml", typeof(List<Story>)))[1].Title);
            device.Back();
            Assert.Equal(new[] { "First", "Renamed", "New Story" }, Phone.Tiles(device));
        }

        [Fact]
        public void DeleteStories()
        {
            Device device = Phone.Start();
            device.Tap("Image_Trash");
            // With no stories, turning on delete mode shows no delete icon.
            Assert.DoesNotContain(device.Elements(), item => Device.PictureFile(item.Element) == "delete.png");
            device.Tap("New Story");
            device.Back();
            device.Tap("New Story");
            device.Type("PageTitle", "Second");
            device.Back();

            device.Tap("Image_Trash");
            Phone.Answer(device, MessageBoxResult.Cancel);
            // The second delete icon belongs to the story renamed Second; Cancel keeps it.
            device.Tap("delete.png", 2);
            Assert.Equal(new[] { "Untitled", "Second", "New Story" }, Phone.Tiles(device));
            List<string> shown = Phone.Answer(device, MessageBoxResult.OK);
            device.Tap("delete.png", 2);

            Assert.Equal(new[] { "Delete Story: The story will be deleted. Are you sure?" }, shown);
            Assert.Equal(new[] { "Untitled", "New Story" }, Phone.Tiles(device));
            // Only the first story's folder and its Frames.xml remain in the store.
            Assert.Equal(new[] { "Stories.xml", SysData.Stories[0].Directory + "/Frames.xml" }, Phone.Files());
            device.Tombstone();
            Assert.Equal(new[] { "Untitled", "New Story" }, Phone.Tiles(device));
            device.Tap("Image_Trash");
            // The OK answer set above still applies, so the last story goes, its folder with it,
            // and the page stays on the main page.
            device.Tap("delete.png");
            Assert.IsType<MainPage>(device.Page);
            Assert.Equal(new[] { "Stories.xml" }, Phone.Files());
            // A new story can still be made after every story has been deleted.
            device.Tap("New Story");
            Assert.IsType<FramePage>(device.Page);
        }

        [Fact]
        public void InfoAndBack()
        {
            Device device = Phone.Start();

            device.Tap("Image_Info");
            Assert.IsType<Info>(device.Page);
            device.Back();

            Assert.IsType<MainPage>(device.Page);
        }

        [Fact]
        public void CloseKeepsWhatWasSaved()
        {
            Device device = Phone.Start();
            device.Tap("New Story");
            device.Back();
            bool closing = false;
            // Current is the service App's startup created; Back on the main page ends the app and
            // should raise Closing.
            PhoneApplicationService.Current.Closing += (sender, e) => closing = true;

            device.Back();

            Assert.True(closing);
            Assert.True(device.Ended);
            // A fresh start reads the story saved before closing.
            Assert.Equal(new[] { "Untitled", "New Story" }, Phone.Tiles(Device.Start<App>()));
        }
    }
}
