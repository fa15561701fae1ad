namespace HotFolderPrint.Classes.InputManagement.Admin
{
    /// <summary>
    /// One partial matte pattern: its name, folder, whether it is offered, and its horizontal and
    /// vertical mattes.
    /// </summary>
    public class PartialMatteParent
    {
        public string name;
        public System.IO.DirectoryInfo RootDir { get; set; }
        public bool enabled;
        public PartialMatte Horizontal { get; set; }
        public PartialMatte Vertical { get; set; }
    }
}
