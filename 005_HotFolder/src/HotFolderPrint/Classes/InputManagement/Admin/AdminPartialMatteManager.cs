/*
 * Keeps an editable list of partial matte entries, read from one XML file and written back to it.
 * Each entry has an enabled flag, a name, and a horizontal and a vertical image with its size.
 * Load empties the collection, remembers the file and fills the list from its partialMatte
 * elements. Save rebuilds the whole XML from the current items and writes it over that same file,
 * so Load must run first.
 */
using System;
using System.Xml.Linq;
using HotFolderPrint.Commons;

namespace HotFolderPrint.Classes.InputManagement.Admin
{
    public class AdminPartialMatteManager : ThreadSafeObservableCollection<PartialMatteParent>
    {
        #region --Private Variables--

        /// <summary>
        /// Size attribute of the XML root element; it is written back unchanged by Save.
        /// </summary>
        private string _size = string.Empty;

        /// <summary>
        /// The file given to the last Load call; Save writes to this file.
        /// </summary>
        private System.IO.FileInfo _PartialMatteFile;

        #endregion

        #region --Public Properties--

        public string partialMatteSize
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        #endregion

        #region --Public Operations--

        public void Load(System.IO.FileInfo PartialMatteFile)
        {
            // Emptied first, so a missing file or an unreadable first entry leaves an empty list.
            this.Clear();

            _PartialMatteFile = PartialMatteFile;

            try
            {
                #region --Get an image size list--

                // A missing file is not an error: the list simply stays empty.
                if (_PartialMatteFile.Exists)
                {
                    XElement partialMatteElement = XElement.Load(PartialMatteFile.FullName);

                    foreach(XElement element in partialMatteElement.Elements("partialMatte")){
                        // The size is read from the root element, not from the entry, so it is
                        // only picked up when at least one partialMatte element exists.
                        _size = partialMatteElement.Attribute("size").Value;
                        #region --Each image size--

                        PartialMatteParent partialMatte = new PartialMatteParent();

                        #region --Set a name--

                        partialMatte.name = element.Element("name").Value;
                        // Resolved against the working directory, using only the XML file's folder
                        // name; a file in folder L with entry name A gives ./PartialMatte/L/A.
                        partialMatte.RootDir = new System.IO.DirectoryInfo("./PartialMatte/"+PartialMatteFile.Directory.Name+"/"+partialMatte.name);
                        partialMatte.enabled = Convert.ToBoolean(element.Element("enabled").Value);

                        #endregion

                        #region --Horizontal Setting --

                        partialMatte.Horizontal = new PartialMatte(); 

                        // The stored path is relative to a subfolder named after the entry, next
                        // to the XML file; for the entry A with the path h.png, this gives <xml
                        // folder>/A/h.png.
                        partialMatte.Horizontal.File = new System.IO.FileInfo(PartialMatteFile.DirectoryName+"/"+partialMatte.name+"/"+element.Element("horizontal").Element("path").Value);
                        // Convert.ToInt16 limits sizes to -32768..32767; a larger or non-numeric
                        // value throws and ends loading in the catch below. Entries added before
                        // it stay in the list.
                        partialMatte.Horizontal.width = Convert.ToInt16(element.Element("horizontal").Element("width").Value);
                        partialMatte.Horizontal.height = Convert.ToInt16(element.Element("horizontal").Element("height").Value);
                        #endregion

                        #region --Vertical Setting --

                        partialMatte.Vertical = new PartialMatte();

                        partialMatte.Vertical.File = new System.IO.FileInfo(PartialMatteFile.DirectoryName + "/"+partialMatte.name+"/" + element.Element("vertical").Element("path").Value);
                        partialMatte.Vertical.width = Convert.ToInt16(element.Element("vertical").Element("width").Value);
                        partialMatte.Vertical.height = Convert.ToInt16(element.Element("vertical").Element("height").Value);

                        #endregion

                        this.Add(partialMatte);

                        #endregion
                    }
                }

                #endregion
            }
            catch
            {

            }
        }

        /// <summary>
        /// Child elements are found by name on load, so the order written here does not matter for
        /// reading back.
        /// </summary>
        public void Save()
        {
            XElement partialMatteElement = new XElement("partialMattePatterns");
            partialMatteElement.Add(new XAttribute("size",_size));
            foreach(PartialMatteParent match in this)
            {
                XElement imageSizeElement = new XElement("partialMatte");

                imageSizeElement.Add(new XElement("enabled",match.enabled));
                // Written as CDATA so that any characters in the name survive.
                imageSizeElement.Add(new XElement("name",new XCData(match.name)));

                XElement horizontalSize = new XElement("horizontal");
                // Only the file name is saved; Load rebuilds the full path from the XML folder and
                // the entry name, so the pair round-trips.
                horizontalSize.Add(new XElement("path",match.Horizontal.File.Name));
                horizontalSize.Add(new XElement("width",match.Horizontal.width));
                horizontalSize.Add(new XElement("height", match.Horizontal.height));
                imageSizeElement.Add(horizontalSize);
                
                XElement verticalSize = new XElement("vertical");
                verticalSize.Add(new XElement("path", match.Vertical.File.Name));
                verticalSize.Add(new XElement("width", match.Vertical.width));
                verticalSize.Add(new XElement("height", match.Vertical.height));
                imageSizeElement.Add(verticalSize);

                partialMatteElement.Add(imageSizeElement);
            }

            partialMatteElement.Save(_PartialMatteFile.FullName);
        }

        #endregion
    }

    /// <summary>
    /// One orientation's image file and its pixel size.
    /// </summary>
    public class PartialMatte
    {
        public PartialMatte(PartialMatte parent)
        {
            // A new FileInfo is built from the full path, so the copy does not share the source's
            // FileInfo instance.
            this.File = new System.IO.FileInfo(parent.File.FullName);
            width = parent.width;
            height = parent.height;
        }

        public PartialMatte()
        {
        }

        public System.IO.FileInfo File { get; set; }
        public int width;
        public int height;

        /// <summary>
        /// Same copy as the copy constructor, applied to an existing instance.
        /// </summary>
        public void Copy(PartialMatte parent)
        {
            this.File = new System.IO.FileInfo(parent.File.FullName);
            width = parent.width;
            height = parent.height;
        }
    }
}
