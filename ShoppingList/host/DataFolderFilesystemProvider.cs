/*
 * Maps each file name that callers of IFilesystemProvider ask for onto one folder fixed at
 * construction, and passes the call on to System.IO.File.
 */
using System.IO;
using ShoppingList.Services;

namespace ShoppingList.Host
{
    /// <summary>
    /// The app's files, kept in one data folder.
    /// </summary>
    public class DataFolderFilesystemProvider : IFilesystemProvider
    {
        private readonly string folder;

        public DataFolderFilesystemProvider(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string filename)
        {
            return File.Exists(Path.Combine(folder, filename));
        }

        public Stream OpenRead(string filename)
        {
            return File.OpenRead(Path.Combine(folder, filename));
        }

        public Stream Create(string filename)
        {
            // File.Create truncates an existing file of that name, so each save replaces the whole
            // file.
            return File.Create(Path.Combine(folder, filename));
        }
    }
}
