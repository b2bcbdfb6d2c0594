/*
 * The stored avatar descriptions of the pitchers, read with XmlSerializer from
 * AvatarDescriptions.xml beside the program. Each item holds the bytes of one AvatarDescription
 * (written in the file as base64); the challenge setup screen builds the pitchers' avatars from
 * Items[0] to Items[7].
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace HomeRunDerby
{
    /// <summary>
    /// One stored avatar description.
    /// </summary>
    public class AvatarDescriptionItem
    {
        public byte[] AvatarDescriptionData;
    }

    /// <summary>
    /// The avatar descriptions of the pitchers, loaded from an xml file.
    /// </summary>
    public class AvatarDescriptionLibrary
    {
        private const string FileName = "AvatarDescriptions.xml";

        private List<AvatarDescriptionItem> items = new List<AvatarDescriptionItem>();
        public List<AvatarDescriptionItem> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// Loads the library from AvatarDescriptions.xml in the program's folder.
        /// </summary>
        public static AvatarDescriptionLibrary Load()
        {
            using (FileStream file = File.Open(FileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AvatarDescriptionLibrary));
                return (AvatarDescriptionLibrary)serializer.Deserialize(file);
            }
        }
    }
}
