/*
 * Holds one help page as a list of text items and a list of image items. Both are settable without
 * checks and stay null until they are assigned.
 */
using System.Collections.Generic;

namespace HomeRunDerby
{
    /// <summary>
    /// This class holds help page information.
    /// </summary>
    public class HelpPage
    {
        private List<HelpTextItem> pageText;
        public List<HelpTextItem> PageText
        {
            get { return pageText; }
            set { pageText = value; }
        }

        private List<HelpImageItem> pageImages;
        public List<HelpImageItem> PageImages
        {
            get { return pageImages; }
            set { pageImages = value; }
        }
    }
}
