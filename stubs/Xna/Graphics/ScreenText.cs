// Stand-in for XNA 3.1: the screen. No pixels are drawn; the strings drawn in a frame are what a
// player "sees", and they are printed to standard output whenever they change from frame to frame.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Collects the strings drawn with SpriteBatch.DrawString in the current frame and prints the
    /// frame's strings when they differ from the previous frame's.
    /// </summary>
    public static class ScreenText
    {
        #region Fields

        private static readonly object sync = new object();
        private static List<string> frame = new List<string>();
        private static IList<string> current = new List<string>().AsReadOnly();

        #endregion

        #region Methods

        /// <summary>
        /// Adds a drawn string to this frame. A string drawn again straight after itself (the
        /// shadow and face of one text) counts once.
        /// </summary>
        public static void Add(string text)
        {
            lock (sync)
            {
                if (frame.Count > 0 && frame[frame.Count - 1] == text)
                {
                    return;
                }
                frame.Add(text);
            }
        }

        /// <summary>
        /// Ends the frame: prints its strings if they differ from the previous frame's, then
        /// starts a new, empty frame.
        /// </summary>
        public static void EndFrame()
        {
            lock (sync)
            {
                bool changed = frame.Count != current.Count;
                for (int i = 0; !changed && i < frame.Count; i++)
                {
                    changed = frame[i] != current[i];
                }

                if (changed)
                {
                    Console.Out.WriteLine("----");
                    foreach (string text in frame)
                    {
                        Console.Out.WriteLine(text);
                    }
                    Console.Out.Flush();
                }

                current = frame.AsReadOnly();
                frame = new List<string>();
            }
        }

        #endregion
    }
}
