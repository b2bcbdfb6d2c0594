// Stand-in for XNA 3.1: a sprite font. The loaded placeholder has fixed metrics: every character is
// 12 pixels wide and a line is 24 pixels tall.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A font with fixed metrics that measures strings.
    /// </summary>
    public class SpriteFont
    {
        #region Fields

        private const int CharacterWidth = 12;
        private const int DefaultLineSpacing = 24;

        #endregion

        #region Initialization

        /// <summary>
        /// The blank placeholder a content load makes.
        /// </summary>
        private SpriteFont()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Pixels from one line of text to the next.
        /// </summary>
        public int LineSpacing
        {
            get { return DefaultLineSpacing; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The size of a string drawn in this font: the widest line by the number of lines.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (text.Length == 0)
            {
                return Vector2.Zero;
            }

            int lines = 1;
            int widest = 0;
            int current = 0;
            foreach (char c in text)
            {
                if (c == '\n')
                {
                    lines++;
                    current = 0;
                }
                else if (c != '\r')
                {
                    current++;
                    widest = Math.Max(widest, current);
                }
            }
            return new Vector2(widest * CharacterWidth, lines * LineSpacing);
        }

        #endregion
    }
}
