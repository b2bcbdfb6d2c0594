#region File Description
//-----------------------------------------------------------------------------
// Player.cs
//
// This holds XML Saveable Data that has Player Data
//-----------------------------------------------------------------------------
#endregion

#region Using Statements

using System.Xml.Serialization;

using System.Collections.Generic;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// Data that is Saved to XML
    /// </summary>
    public class Player
    {

        #region Field Regions
        string gamerTag;
        /// <summary>
        /// Pretty much a given we are using this as the Player's
        /// Name.
        /// </summary>
        [XmlAttribute]
        public string GamerTag
        {
            get { return gamerTag; }
            set { gamerTag = value; }
        }

        int longestHomeRun;
        [XmlAttribute]
        public int LongestHomeRun
        {
            get { return longestHomeRun; }
            set { longestHomeRun = value; }
        }

        List<Title> unlockedTitles;
        public List<Title> UnlockedTitles
        {
            get { return unlockedTitles; }
            set { unlockedTitles = value; }
        }

        Title activeTitle;
        [XmlAttribute]
        public Title ActiveTitle
        {
            get { return activeTitle; }
            set { activeTitle = value; }
        }

        #endregion
        public Player()
        {

            unlockedTitles = new List<Title>();

        }

    }
}
