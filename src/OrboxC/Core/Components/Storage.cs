/*
 * Keeps one shared wrapper around the application's user isolated store and stores one object per
 * type as XML. Save and Load pick the file from the type's simple name, so types sharing a name in
 * different namespaces share a file. Load falls back to a fresh instance when nothing was saved.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace OrboxC.Core.Components
{
    public class Storage
    {
         private static Storage instance;

        private IsolatedStorageFile fileStorage;

        private Storage()
        {
            fileStorage = IsolatedStorageFile.GetUserStoreForApplication();
        }

        public static Storage Instance
        {
            // Created on first access.
            get { return instance ?? (instance = new Storage()); }
        }

        public void Save<T>(T obj)
        {
            // Save<Settings> writes "Settings.bin"; the content is XML despite the extension.
            string filename = string.Format("{0}.bin", typeof(T).Name);

            // FileMode.Create truncates any existing file, so each save replaces the last one.
            using (var stream = new IsolatedStorageFileStream(filename, FileMode.Create, fileStorage))
            {
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(stream, obj);
            }
        }

        public T Load<T>()
        {
            string filename = string.Format("{0}.bin", typeof(T).Name);

            if (fileStorage.FileExists(filename))
            {
                using (var stream = new IsolatedStorageFileStream(filename, FileMode.Open, fileStorage))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(stream);
                }
            }

            // Needs a public parameterless constructor on T.
            return Activator.CreateInstance<T>();
        }
    }
}
