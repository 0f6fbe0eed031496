using System;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace D02
{
    public class StorageHandler {
        /// <summary>
        /// Returns null on any failure, including a missing file or XML that does not match the
        /// type.
        /// </summary>
        public static object Read(string path, Type type)
        {
            try
            {
                using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    using (IsolatedStorageFileStream stream = iso.OpenFile(path, FileMode.Open)) //open for read
                    {
                        // Creates an XmlSerializer for the requested type.
                        XmlSerializer serializer = new XmlSerializer(type);

                        //Read and return the data object from the isolatedstoragefilestream that holds the data
                        return serializer.Deserialize(stream);
                    }
                }
            }
            catch
            {

            }
            return null;


         }

        public static void Save(string path, System.Type type, object data)
        {

            //write options
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true; //this causes writing complete with line breaks and indenting.

            using(IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication()){
               // FileMode.Create truncates an existing file, so the whole object is rewritten each
               // time.
               using(IsolatedStorageFileStream stream = iso.OpenFile(path, FileMode.Create)){
                   XmlSerializer serializer = new XmlSerializer(type);
                   using(XmlWriter xmlWriter = XmlWriter.Create(stream, settings)) {
                      serializer.Serialize(xmlWriter, data);
                   }
               }
            }
        }

        public static bool isExist(String path)
        {
            using (IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (iso.FileExists(path))
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Returns true only when this call created the directory; an existing or empty name gives
        /// false, and a failure to create it throws.
        /// </summary>
        public static bool isDirectoryCreated(String directoryName)
        {
            try
            {
                using IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();

                // create directory if it doesn't exist
                if (!String.IsNullOrEmpty(directoryName) && !iso.DirectoryExists(directoryName))
                {
                    iso.CreateDirectory(directoryName);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            return false;

        }

        public static String CreateRandomDirectory()
        {
            String path = Guid.NewGuid().ToString();
            // Retries with a new GUID while the name is already in use, so the returned name is
            // never one already in use; a failure to create it throws.
            while (!isDirectoryCreated(path))
            {
                path = Guid.NewGuid().ToString();
            }
            return path;
        }

        public static void DeleteDirectory(String directoryName)
        {
            try
            {
                using IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();
                if (!String.IsNullOrEmpty(directoryName) && iso.DirectoryExists(directoryName))
                {
                    iso.DeleteDirectory(directoryName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        public static void Delete(String path)
        {
            try
            {
                using IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();
                if (!String.IsNullOrEmpty(path) && iso.FileExists(path))
                {
                    iso.DeleteFile(path);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    } 
}
