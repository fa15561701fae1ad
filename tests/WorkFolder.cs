using System;
using System.IO;
using System.Xml;
using Xunit;

// Tests change the process's working folder, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class WorkFolder
{
    /// <summary>The test output folder, which holds the built programs and their shipped files.</summary>
    public static readonly string Output = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>Makes a new empty folder, with the given subfolders, the working folder.</summary>
    public static string Enter(string subFolders = "")
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), subFolders);
        Directory.CreateDirectory(dir);
        Directory.SetCurrentDirectory(dir);
        return dir;
    }

    /// <summary>The file's root element as compact XML, whatever the indenting it was saved with.</summary>
    public static string Xml(string file)
    {
        return new XmlDocument { InnerXml = File.ReadAllText(file) }.DocumentElement.OuterXml;
    }
}
