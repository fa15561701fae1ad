#region Usings

//.NET usings
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

//Hot-Folder usings
using HotFolderPrint.Commons;
using HotPrints.Classes.Langs;

#endregion

namespace Hot_Folder.Classes
{
    /// <summary>
    /// Holds one printer's list of colour profiles and which one is active, and raises change
    /// notifications for bound views. Setting the active profile also notifies the date and
    /// description properties, because they are read through it, and writes the profile's file name
    /// back to the printer configuration as its default. AddProfile creates the list if needed,
    /// rejects file names already listed, and reads the file's description and date, falling back
    /// to the bare file name when reading fails.
    /// </summary>
    public class ICMItem : INotifyPropertyChanged
    {

        #region Public properties
        public ICMConfigurationsPrinter CurrentICMConfigurationsPrinter { get; set; }

        private ICMData m_icmdata;
        /// <summary>
        /// Returns the currently used ICM.
        /// Set a new ICMData to change the active ICM. Behind these you find an icm profile
        /// to be chosen
        /// </summary>
        public ICMData CurrentICMData 
        { 
            get { return m_icmdata; }
            set
            {
                m_icmdata = value;
                PropChanged("CurrentICMData");
                // The string must match the property name exactly as spelled, with three r's, or
                // bound views of the date will not refresh.
                PropChanged("CurrrentProfileDate");
                PropChanged("CurrentProfileDescription");

                if (CurrentICMConfigurationsPrinter!=null && m_icmdata != null)
                {
                    // Stores the profile's file name, not its full path, as the printer's default;
                    // a cleared selection leaves the default as it is.
                    CurrentICMConfigurationsPrinter.DefaultICM = m_icmdata.Name;
                }
            }
        }
        /// <summary>
        /// Returns the current profiles date
        /// </summary>
        public string CurrrentProfileDate
        {
            get
            {
                // Returns an empty string rather than null while no profile is selected, so bound
                // text fields show nothing.
                if (m_icmdata != null)
                {
                    return m_icmdata.ProfileDate;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns the corresponding printername
        /// </summary>
        public string PrinterName
        {
            get
            {
                if (CurrentICMConfigurationsPrinter != null)
                {
                    return CurrentICMConfigurationsPrinter.PrinterName;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns the description of the current ICM profile
        /// </summary>
        public string CurrentProfileDescription
        {
            get 
            {
                if (m_icmdata !=null)
                {
                    return m_icmdata.Description;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns the translation of "Add new profile"
        /// </summary>
        public string AddProfileText
        {
            get
            {
                // Looked up on every read, so the text follows the language selected at that
                // moment.
                return UIConverter.Instance.GetString("ICM", "AddProfile", SupportedLangs.Instance.SelectedLang.CultureInfo);
            }
        }

        /// <summary>
        /// Contains all available ICM profiles
        /// </summary>
        public ThreadSafeObservableCollection<ICMData> ListICMData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds the given Profile to the ICMData list and optionally set the profile as current profile
        /// </summary>
        /// <param name="a_strFilename"></param>
        /// <param name="a_blSetSelected"></param>
        /// <returns></returns>
        public int AddProfile(string a_strFilename, bool a_blSetSelected = false)
        {
            // The list is created here so profiles can be added before it is assigned from
            // outside.
            if (ListICMData == null)
            {
                ListICMData = new ThreadSafeObservableCollection<ICMData>();
            }
            ICMData icmData;
            // Duplicates are matched on file name only and ignore case: adding "D:\x\Photo.icc"
            // while "photo.icc" is listed returns 1 and leaves the selection unchanged.
            foreach (var item in ListICMData)
            {
                if (Path.GetFileName(a_strFilename).ToLower() == item.Name.ToLower())
                {
                    return 1;
                }
            }

            // The return codes are 0 for added, 1 for an already listed name and 2 for a missing
            // file.
            if (!File.Exists(a_strFilename))
            {//File does not exists
                return 2;
            }
            string description;

            try
            {
                var fileInfo = new FileInfo(a_strFilename);
                IcmInfo icmf = new IcmInfo(fileInfo);
                description = icmf.ProfileDescriptionTag;
                // Long descriptions are cut for display: a 45-character description becomes its
                // first 30 characters plus "...", 33 in all.
                if (description.Length > 30)
                {
                    description = description.Remove(30) + "...";
                }
                icmData = new ICMData()
                {
                    Name = fileInfo.Name,
                    Description = description,
                    ProfileDate = icmf.ProfileDate.ToShortDateString()
                };
                ListICMData.Add(icmData);
            }
            catch 
            {
                // Any failure while reading the profile still adds an entry under the bare file
                // name, with an empty description and date, and the method still returns 0.
                icmData = new ICMData()
                {
                    Name = Path.GetFileName(a_strFilename),
                    Description = "",
                    ProfileDate = ""
                };
                ListICMData.Add(icmData);
            }

            if (a_blSetSelected)
            {
                // Assigning through the property rather than the field raises the notifications
                // and updates the printer's default profile.
                CurrentICMData = icmData;
            }
            return 0;
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event to monitor any (selected) property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Private methods

        /// <summary>
        /// Eventhandler for property changes
        /// </summary>
        /// <param name="name"></param>
        private void PropChanged(String name)
        {
            // PropertyChanged is null while no view has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
