/*
 * Contract for looking up brand-specific resource files and folders by name.
 */
using System.IO;

namespace HotFolder.Branding
{
    public interface IBrandManagerService
    {
        FileInfo GetResFile(string fileName);

        DirectoryInfo GetResDir(string dirName);
    }
}
