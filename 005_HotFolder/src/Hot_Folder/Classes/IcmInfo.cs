using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
 
namespace Hot_Folder.Classes
{
    internal sealed class IcmInfo : IDisposable
    {
        Stream stream;
 
        public IcmInfo(FileInfo IcmFile)
        {
            if (!IcmFile.Exists)
            {
                throw new FileNotFoundException();
            }
 
            //Try opening file in readonly mode so that it can be used by other applications
            stream = new FileStream(IcmFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
 
        }
 
        /// <summary>
        /// Retrieves the color space device class from the ICM.
        /// </summary>
        public string DeviceClass
        {
            get
            {
                StringBuilder deviceClassSignature = new StringBuilder(4, 4);
                stream.Seek(12, SeekOrigin.Begin);
 
                //device class values lie in the range of 12-15th byte position
                for (int i = 0; i < 4; i++)
                {
                    deviceClassSignature.Append((char)stream.ReadByte());
                }
                switch (deviceClassSignature.ToString())
                {
                    case "scnr": return "Input Device profile";
                    case "mntr": return "Display Device profile";
                    case "prtr": return "Output Device profile";
                    case "link": return "ColorSpace Conversion profile";
                    case "spac": return "ColorSpace Conversion profile";
                    case "abst": return "Abstract profile";
                    case "nmcl": return "Named colour profile";
                    default: return string.Empty;
                }
            }
        }
 
        /// <summary>
        /// Retrieves the ICM generated date.
        /// </summary>
        public DateTime ProfileDate
        {
            get
            {
                int[] DateTimeNumber = new int[12];
                stream.Seek(24, SeekOrigin.Begin);
                for (int i = 0; i < 12; i++)
                {
                    DateTimeNumber[i] = stream.ReadByte();
                }
                return new DateTime(DateTimeNumber[0] << 8 | DateTimeNumber[1], DateTimeNumber[3], DateTimeNumber[5]);
            }
        }
 
        /// <summary>
        /// Retrieves the platform signature that has been compiled on.
        /// </summary>
        public string PlatformSignature
        {
            get
            {
                StringBuilder platformSignature = new StringBuilder(4, 4);
                stream.Seek(40, SeekOrigin.Begin);
 
                //platform signature values lie in the range of 40-43th byte position
                for (int i = 0; i < 4; i++)
                {
                    platformSignature.Append((char)stream.ReadByte());
                }
                switch (platformSignature.ToString())
                {
                    case "APPL": return "Apple Computer, Inc.";
                    case "MSFT": return "Microsoft Corporation";
                    case "SGI ": return "Silicon Graphics, Inc.";
                    case "SUNW": return "Sun Microsystems, Inc.";
                    default: return string.Empty;
                }
            }
        }
 
        /// <summary>
        /// Retrieves the profile description tag from the ICM
        /// </summary>
        public string ProfileDescriptionTag
        {
            get
            {
                return LocateTag("desc");
            }
        }
 
        /// <summary>
        /// Retrieves the Technology used for generating the input and output device color space.
        /// </summary>
        public string technologyTag
        {
            get
            {
                switch (LocateTag("tech"))
                {
                    case "fscn": return "Film Scanner";
                    case "dcam": return "Digital Camera";
                    case "rscn": return "Reflective Scanner";
                    case "ijet": return "Ink Jet Printer";
                    case "twax": return "Thermal Wax Printer";
                    case "epho": return "Electrophotographic Printer";
                    case "esta": return "Electrostatic Printer";
                    case "dsub": return "Dye Sublimation Printer";
                    case "rpho": return "Photographic Paper Printer";
                    case "fprn": return "Film Writer";
                    case "vidm": return "Video Monitor";
                    case "vidc": return "Video Camera";
                    case "pjtv": return "Projection Television";
                    case "CRT ": return "Cathode Ray Tube Display";
                    case "PMD ": return "Passive Matrix Display";
                    case "AMD ": return "Active Matrix Display";
                    case "KPCD": return "Photo CD";
                    case "imgs": return "PhotoImageSetter";
                    case "grav": return "Gravure";
                    case "offs": return "Offset Lithography";
                    case "silk": return "Silkscreen";
                    case "flex": return "Flexography";
                    default: return "";
                }
            }
        }
 
        /// <summary>
        /// Retrieves the profile's copyright information from the ICM.
        /// </summary>
        public string copyrightTag
        {
            get
            {
                return LocateTag("cprt");
            }
        }
 
        /// <summary>
        /// Retrieves the tag count for the ICM
        /// </summary>
        public int TagCount
        {
            get
            {
                int totalTagCount = 0;
                stream.Seek(129, SeekOrigin.Begin);
                for (int i = 0; i < 3; i++)
                {
                    totalTagCount = totalTagCount << 8 | stream.ReadByte();
                }
                return totalTagCount;
            }
        }
 
        /// <summary>
        /// Retrieves the profile's major version.
        /// </summary>
        public int ProfileMajorVersion
        {
            get
            {
                stream.Seek(8, SeekOrigin.Begin);
                return stream.ReadByte();
            }
        }
 
        /// <summary>
        /// Retrieves the profile's minor version.
        /// </summary>
        public int ProfileMinorVersion
        {
            get
            {
                stream.Seek(9, SeekOrigin.Begin);
                return stream.ReadByte();
            }
        }
 
        /// <summary>
        /// Retrieves the value stored in the tag.
        /// </summary>
        /// <param name="tagID">Name of the tag whose value is being queried</param>
        /// <returns></returns>
        public string LocateTag(string tagID)
        {
            int bytePointer = 120;
            int[] tagSize;
 
            //tag count
            int tagCount = TagCount;
 
            //iterator
            int loopCounter = 0;
 
            //current tag content
            StringBuilder tagName = new StringBuilder();
            int c;
 
            while (tagName.ToString() != tagID && loopCounter < tagCount)
            {
                bytePointer += 12;
 
                stream.Seek(bytePointer, SeekOrigin.Begin);
                tagName = new StringBuilder();
                for (int i = 0; i < 4; i++)
                {
                    tagName.Append((char)stream.ReadByte());
                }
 
                loopCounter++;
 
            }
 
            //Tag is not present
            if (tagName.ToString() != tagID)
                return "";
 
            //Get the pointer for the tag
            tagSize = new int[4];
 
            for (int i = 0; i < 4; i++)
            {
                tagSize[i] = stream.ReadByte();
            }
 
            bytePointer = (tagSize[0] << 8 | tagSize[1]) << 16
                            | (tagSize[2] << 8 | tagSize[3]);
 
            //4 bytes for size
            tagSize = new int[4];
            for (int i = 0; i < 4; i++)
            {
                tagSize[i] = stream.ReadByte();
            }
 
            int Size = (tagSize[0] << 24 | tagSize[1] << 16
                | tagSize[2] << 8 | tagSize[3]);
 
            //a 'tech' tag is a signature: 4 characters after its type and 4 reserved bytes
            if (tagID == "tech")
            {
                stream.Seek(bytePointer + 8, SeekOrigin.Begin);
                return new string(new char[] { (char)stream.ReadByte(), (char)stream.ReadByte(), (char)stream.ReadByte(), (char)stream.ReadByte() });
            }
 
            if (ProfileMajorVersion >= 4)
            {
                return ExtractUnicodeString(bytePointer);
            }
            else
            {
                //set the byte pointer to the actual description
                //(a 'desc' tag holds a 4-byte character count before it; a 'text' tag does not)
                tagName = new StringBuilder();
                stream.Seek(bytePointer + (tagID == "desc" ? 12 : 4), SeekOrigin.Begin);
 
                while ((c = stream.ReadByte()) >= 0 && c < 32) { }
                if (c < 0)
                    return tagName.ToString();
                tagName.Append((char)c);
 
                while ((c = stream.ReadByte()) > 0)
                {
                    tagName.Append((char)c);
                }
 
                return tagName.ToString();
            }
        }
 
        /// <summary>
        /// Converts the description string to Unicode characters
        /// </summary>
        /// <remarks>
        /// ICC supports multilingual description of the profile, Refer
        /// the ICC Spec for the complete information.
        /// </remarks>
        /// <param name="offset">Profile's description offset</param>
        /// <returns>Description</returns>
        private string ExtractUnicodeString(int offset)
        {
            //Move to the beginning of the multilingual profile description
            stream.Seek(offset + 8, SeekOrigin.Begin);
 
            //count of the number of description language available for profile 
            int read = ReadIntAtCurrentPos();
 
            List<ProfileStringRecord> stringRecordContainer = new List<ProfileStringRecord>();
 
            //Termincate if no profile found or the record count does not fit in the file
            if (read <= 0 || read > (stream.Length - ((long)offset + 16)) / 12)
                return string.Empty;
 
            //Move to the start of the description
            stream.Seek(offset + 16, SeekOrigin.Begin);
 
            //Read the available record into the container
            for (int i = 0; i < read; i++)
            {
                stringRecordContainer.Add(ReadStringRecordAtCurrentPos());
            }
 
            //Extract the profile record. There could be multiple entries
            ProfileStringRecord profileRecord = null;
            string curentLang = System.Globalization.CultureInfo.CurrentCulture.Name;
            IEnumerable<ProfileStringRecord> queryResults = stringRecordContainer.Where(x => x.Language == curentLang);
 
            if (queryResults.Any()) profileRecord = queryResults.FirstOrDefault();
            else profileRecord = stringRecordContainer.FirstOrDefault();
 
            if (profileRecord == null)
                return string.Empty;
 
            if (profileRecord.StringLength < 0 || profileRecord.StringOffset < 0
                || (long)offset + profileRecord.StringOffset + profileRecord.StringLength > stream.Length)
                return string.Empty;
 
            //Read the profile description from the file and convert that to UniCode characters
            byte[] ProfileStringBuffer = new byte[profileRecord.StringLength];
            stream.Seek((long)offset + profileRecord.StringOffset, SeekOrigin.Begin);
            stream.Read(ProfileStringBuffer, 0, profileRecord.StringLength);
            return System.Text.Encoding.BigEndianUnicode.GetString(ProfileStringBuffer);
        }
 
        /// <summary>
        /// Reads the String record at the current byte position.
        /// </summary>
        /// <returns>StringRecord object</returns>
        private ProfileStringRecord ReadStringRecordAtCurrentPos()
        {
            ProfileStringRecord stringRecord = new ProfileStringRecord();
            stringRecord.Language = new string(new char[] { (char)stream.ReadByte(), (char)stream.ReadByte(), '-', (char)stream.ReadByte(), (char)stream.ReadByte() });
            stringRecord.StringLength = ReadIntAtCurrentPos();
            stringRecord.StringOffset = ReadIntAtCurrentPos();
            return stringRecord;
        }
 
        /// <summary>
        /// Reads the Int value at the current position
        /// </summary>
        /// <returns>Int value equivalent of the bytes read</returns>
        private int ReadIntAtCurrentPos()
        {
            int[] bytes = new int[4];
            bytes[0] = stream.ReadByte();
            bytes[1] = stream.ReadByte();
            bytes[2] = stream.ReadByte();
            bytes[3] = stream.ReadByte();
            return bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3];
        }
 
        /// <summary>
        /// Dispose the stream object.
        /// </summary>
        public void Dispose()
        {
            if (stream != null)
            {
                stream.Close();
                stream.Dispose();
                stream = null;
            }
        }
        /// <summary>
        /// Container for the records
        /// </summary>
        private class ProfileStringRecord
        {
            public string Language;
            public int StringLength;
            public int StringOffset;
        }
    }
}
