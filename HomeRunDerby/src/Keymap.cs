#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// class implementing keymap
    /// </summary>
    class Keymap
    {
        private Dictionary<int, Keys> bindings;

        /// <summary>
        /// ctor
        /// </summary>
        public Keymap()
        {
            bindings = new Dictionary<int,Keys>();
        }   
        
        /// <summary>
        /// Add key map
        /// </summary>
        /// <param name="gk"></param>
        /// <param name="k"></param>
        public void Add(GamePadKeys gk, Keys k)
        {
            if (bindings.ContainsKey((int)gk))
                bindings.Remove((int)gk);

            bindings.Add((int)gk, k);
        }
        
        /// <summary>
        /// Get keymap for specified game pad key
        /// </summary>
        /// <param name="gk"></param>
        /// <returns></returns>
        public Keys Get(GamePadKeys gk)
        {
            return bindings[(int)gk];
        }
    }
}
