// Stand-in for XNA 3.1: sprite drawing. No pixels: sprites draw nothing, and each string drawn goes
// to the screen stand-in (ScreenText), which is what a player "sees".
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Draws sprites and text in batches between Begin and End.
    /// </summary>
    public class SpriteBatch
    {
        #region Fields

        private bool inBatch;

        #endregion

        #region Initialization

        /// <summary>
        /// A sprite batch drawing on a device.
        /// </summary>
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            if (graphicsDevice == null)
            {
                throw new ArgumentNullException("graphicsDevice");
            }
        }

        #endregion

        #region Begin and End

        /// <summary>
        /// Starts a batch with alpha blending.
        /// </summary>
        public void Begin()
        {
            Begin(SpriteBlendMode.AlphaBlend);
        }

        /// <summary>
        /// Starts a batch with the given blending.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode)
        {
            Begin(blendMode, SpriteSortMode.Deferred, SaveStateMode.None);
        }

        /// <summary>
        /// Starts a batch with the given blending, sorting and state saving.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            if (inBatch)
            {
                throw new InvalidOperationException("End must be called before Begin can be called again.");
            }
            inBatch = true;
        }

        /// <summary>
        /// Ends the batch.
        /// </summary>
        public void End()
        {
            if (!inBatch)
            {
                throw new InvalidOperationException("Begin must be called before End.");
            }
            inBatch = false;
        }

        /// <summary>
        /// Releases the sprite batch; the stand-in holds no graphics memory.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws a texture at a position.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            CheckDraw(texture);
        }

        /// <summary>
        /// Draws a texture into a rectangle.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            CheckDraw(texture);
        }

        /// <summary>
        /// Draws part of a texture at a position, rotated, scaled and mirrored.
        /// </summary>
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            CheckDraw(texture);
        }

        /// <summary>
        /// Draws part of a texture into a rectangle, rotated and mirrored.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            CheckDraw(texture);
        }

        /// <summary>
        /// Draws a string at a position.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            AddString(spriteFont, text);
        }

        /// <summary>
        /// Draws a string at a position, rotated, scaled and mirrored.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            AddString(spriteFont, text);
        }

        /// <summary>
        /// Draws a string at a position, rotated, scaled per axis and mirrored.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            AddString(spriteFont, text);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Checks a sprite draw is inside a batch.
        /// </summary>
        private void CheckDraw(Texture2D texture)
        {
            if (texture == null)
            {
                throw new ArgumentNullException("texture");
            }
            if (!inBatch)
            {
                throw new InvalidOperationException("Begin must be called before Draw.");
            }
        }

        /// <summary>
        /// Checks a string draw and puts the string on the screen stand-in.
        /// </summary>
        private void AddString(SpriteFont spriteFont, string text)
        {
            if (spriteFont == null)
            {
                throw new ArgumentNullException("spriteFont");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (!inBatch)
            {
                throw new InvalidOperationException("Begin must be called before DrawString.");
            }
            ScreenText.Add(text);
        }

        #endregion
    }
}
