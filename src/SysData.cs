/*
 * Keeps the stories and one story's frames in static lists and persists them as XML and JPEG files
 * in isolated storage. ReadStory must run before anything touches Stories. Frames holds only the
 * story last loaded by ReadFrame, CreateStory or DeleteStory, and CreateFrame and DeleteFrame
 * assume it belongs to the storyID they get. Each story directory holds Frames.xml plus, per
 * frame, a full image and a _t thumbnail named by ImgID.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace D02
{
    public class SysData
    {
        #region DATAMEMBERS AND PROPERTIES

        public static List<Story> Stories;
        public static List<Frame> Frames;

        #endregion

        #region FUNCTIONS

        public static List<Story> GenerateStoriesData()
        {
            List<Story> list = new List<Story>();
            foreach (Story story in Stories)
            {
                list.Add(story);
            }
            return list;
        }

        public static List<Frame> GenerateFramesData()
        {
            List<Frame> list = new List<Frame>();
            foreach (Frame frame in Frames)
            {
                list.Add(frame);
            }
            return list;
        }

        public static void ReadStory()
        {
            // On first run an empty list is created and saved, so later reads find the file.
            if (!StorageHandler.isExist("Stories.xml"))
            {
                Stories = new List<Story>();
                SaveStory();
            }
            else
            {
                Stories = (List<Story>)StorageHandler.Read("Stories.xml", typeof(List<Story>));
            }
        }

        public static void SaveStory()
        {
            StorageHandler.Save("Stories.xml", typeof(List<Story>), GenerateStoriesData());
        }

        public static void ReadFrame(string dirName)
        {
            // Overwrites Frames wholesale; changes not yet written by SaveFrame are lost.
            Frames = (List<Frame>)StorageHandler.Read(dirName + "//Frames.xml", typeof(List<Frame>));
        }

        public static void SaveFrame(string dirName)
        {
            StorageHandler.Save(dirName + "//Frames.xml", typeof(List<Frame>), GenerateFramesData());
        }

        public static void CreateStory(string title, string desc)
        {
            // The empty frame list is saved first, so ReadFrame on the new directory finds a file.
            string rndDir = StorageHandler.CreateRandomDirectory();
            Frames = new List<Frame>();
            SaveFrame(rndDir);

            Stories.Add(new Story
            {
                Title = title,
                Desc = desc,
                Directory = rndDir
            });

            SaveStory();
        }

        public static void DeleteStory(int storyID)
        {
            string dirName = Stories[storyID].Directory;
            // Reloads Frames for the story being deleted, replacing whatever story was loaded, to
            // learn which image files to remove.
            ReadFrame(dirName);
            foreach (Frame frame in Frames)
            {
                StorageHandler.Delete(dirName + "//" + frame.ImgID + ".jpg");
                StorageHandler.Delete(dirName + "//" + frame.ImgID + "_t.jpg");
            }
            StorageHandler.Delete(dirName + "//Frames.xml");
            // Runs after every file inside is deleted, since an isolated storage directory has to
            // be empty to be removed.
            StorageHandler.DeleteDirectory(dirName);
            // Later stories shift down by one, so stored story indexes past this one become stale.
            Stories.RemoveAt(storyID);

            SaveStory();
        }

        public static void CreateFrame(string title, string desc, int storyID, Canvas canvas)
        {
            // Returns the GUID name without extension; the image and thumbnail are already on disk
            // before the frame is recorded.
            string rndImg = ImageHandler.SaveRandomImage(Stories[storyID].Directory, canvas);
            Frames.Add(new Frame
            {
                Title = title,
                Desc = desc,
                ImgID = rndImg
            });

            SaveFrame(Stories[storyID].Directory);
        }

        public static void DeleteFrame(int frameID, int storyID)
        {
            string dirName = Stories[storyID].Directory;
            StorageHandler.Delete(dirName + "//" + Frames[frameID].ImgID + ".jpg");
            StorageHandler.Delete(dirName + "//" + Frames[frameID].ImgID + "_t.jpg");
            Frames.RemoveAt(frameID);

            SaveFrame(Stories[storyID].Directory);
        }

        public static int GetStoryID(string dirName)
        {
            int ind = 0;
            // Linear search with no bound: a directory that matches no story runs the index past
            // the end and throws.
            while (!Stories[ind].Directory.Equals(dirName))
            {
                ind++;
            }
            return ind;
        }

        #endregion
    }

    public class ImageHandler
    {
        public static Image ReadImage(string path)
        {
            Image image = new Image();
            BitmapImage bitmap = new BitmapImage();
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                using (IsolatedStorageFileStream isoStream = isoFile.OpenFile(path, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read))
                {
                    bitmap.SetSource(isoStream);
                    image.Height = bitmap.PixelHeight;
                    image.Width = bitmap.PixelWidth;
                    isoStream.Close();
                }
            }
            image.Source = bitmap;
            return image;
        }

        public static bool isImageSaved(string filePath, Canvas canvas, bool isReplace)
        {
            using (IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // For an existing file, replace mode deletes it and its thumbnail first; otherwise
                // the method returns false and writes nothing.
                if (isoFile.FileExists(filePath))
                {
                    if (isReplace)
                    {
                        isoFile.DeleteFile(filePath);
                        // Strips the four-character ".jpg", so dir//abc.jpg gives dir//abc_t.jpg
                        // for the thumbnail.
                        isoFile.DeleteFile(filePath.Substring(0, filePath.Length - 4) + "_t.jpg");
                    }
                    else
                    {
                        return false;
                    }
                }
                WriteableBitmap bitmap = new WriteableBitmap(canvas, null);
                IsolatedStorageFileStream isoStream = isoFile.CreateFile(filePath);
                // Full image at the canvas's rendered pixel size, quality 85; the thumbnail below
                // is forced to 200 by 200.
                bitmap.SaveJpeg(isoStream, bitmap.PixelWidth, bitmap.PixelHeight, 0, 85);
                isoStream.Close();

                isoStream = isoFile.CreateFile(filePath.Substring(0, filePath.Length - 4) + "_t.jpg");
                bitmap.SaveJpeg(isoStream, 200, 200, 0, 85);
                isoStream.Close();
            }
            return true;
        }

        public static string SaveRandomImage(string dirName, Canvas canvas)
        {
            string rndPath = Guid.NewGuid().ToString();
            // Draws new GUIDs until one names a file that does not exist yet.
            while (!isImageSaved(dirName + "//" + rndPath + ".jpg", canvas, false))
            {
                rndPath = Guid.NewGuid().ToString();
            }
            return rndPath;
        }

        public static void SaveReplaceImage(string path, Canvas canvas)
        {
            // Result ignored: with replace set, the method only returns true.
            isImageSaved(path, canvas, true);
        }
    }
}
