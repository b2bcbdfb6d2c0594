using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace HomeRunDerby
{
    /// <summary>
    /// Build the help system by loading definition from xml and creating
    /// the help pages.
    /// </summary>
    public class HelpSystem
    {
        private List<HelpPage> helpPages;
        public List<HelpPage> HelpPages
        {
            get { return helpPages; }
            set { helpPages = value; }
        }

        /// <summary>
        /// Load in the help system from an xml file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static HelpSystem Load(string fileName)
        {
            HelpSystem helpSystem = new HelpSystem();
            FileStream helpFile = File.Open(fileName, FileMode.Open,
                FileAccess.Read);
            try
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(HelpSystem));

                helpSystem = (HelpSystem)serializer.Deserialize(helpFile);

                helpFile.Close();

            }
            catch (Exception)
            {
                helpFile.Close();
                throw;
            }
            return helpSystem;
        }

        /// <summary>
        /// Save off the help system to xml file.
        /// </summary>
        /// <param name="device"></param>
        public void Save(Microsoft.Xna.Framework.Storage.StorageDevice device)
        {
            Microsoft.Xna.Framework.Storage.StorageContainer container =
                device.OpenContainer("EasyGolf");

            try
            {
                string path = Path.Combine(container.Path, "swinghelpsystem.xml");
                using (Stream file = File.Create(path))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(HelpSystem));

                    serializer.Serialize(file, this);
                }
            }
            finally
            {
                container.Dispose();
            }
        }

    }
}
