/*
 * Tests what the app shows and writes when it starts, and StorageHandler's read and folder rules.
 * A first run on an empty store writes an empty Stories.xml and shows only the New Story tile.
 * Stories saved through SysData before a fresh Device start appear as tiles in creation order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using WindowsPhone;
using Xunit;

namespace D02.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstRunWritesEmptyStoriesAndShowsOnlyNewStory()
        {
            Device device = Phone.Start();

            Assert.IsType<MainPage>(device.Page);
            Assert.Equal(new[] { "New Story" }, Phone.Tiles(device));
            Assert.Empty((List<Story>)StorageHandler.Read("Stories.xml", typeof(List<Story>)));
        }

        [Fact]
        public void SavedStoriesShowAsTilesBeforeNewStory()
        {
            Phone.Start();
            SysData.CreateStory("First", "");
            SysData.CreateStory("Second", "");

            // A fresh Device start makes the app load the two stories written above.
            Device device = Device.Start<App>();

            Assert.Equal(new[] { "First", "Second", "New Story" }, Phone.Tiles(device));
        }

        [Fact]
        public void StorageRules()
        {
            Phone.Start();
            StorageHandler.Save("Story.xml", typeof(Story), new Story { Title = "A" });

            // A missing file gives null, and so does a file holding a single Story read as a list.
            Assert.Null(StorageHandler.Read("Missing.xml", typeof(List<Story>)));
            Assert.Null(StorageHandler.Read("Story.xml", typeof(List<Story>)));
            // The first call makes the folder and gives true; a second call on the same name, or
            // an empty name, gives false.
            Assert.True(StorageHandler.isDirectoryCreated("Folder"));
            Assert.False(StorageHandler.isDirectoryCreated("Folder"));
            Assert.False(StorageHandler.isDirectoryCreated(""));
        }
    }
}
