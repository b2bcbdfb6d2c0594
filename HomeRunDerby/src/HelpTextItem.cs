/*
 * One block of text on a help page, read from the help XML by XmlSerializer beside HelpImageItem:
 * the text and its screen position as elements (an element keeps the text's line breaks, which an
 * attribute would turn into spaces). HelpScreen draws Text at Position.
 */
#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace HomeRunDerby
{
    #region Help System
    /// <summary>
    /// Help text item holds a page's text and where it is drawn.
    /// </summary>
    public class HelpTextItem
    {
        private string text;
        private Vector2 position;

        /// <summary>
        /// Screen position of the text's top left corner.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// The text; line breaks in it start new lines on screen.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }
    #endregion
}
