/*
 * Abstracts checking whether a file exists and opening files for reading or creation.
 */
using System.IO;

namespace ShoppingList.Services
{
    public interface IFilesystemProvider
    {
        bool FileExists(string filename);
        Stream OpenRead(string filename);
        Stream Create(string filename);
    }
}
