/*
 * Holds one story's title, its description and the directory name that the pages put in front of
 * each of the story's frame image and thumbnail paths.
 */
namespace D02
{
    public class Story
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

        private string directory;
        public string Directory
        {
            get { return directory; }
            set { directory = value; }
        }



    }

}
