/*
 * Holds default values for lighting directions, audio levels, and keyboard keys that stand in for
 * gamepad controls for two players. Everything is a public field with a starting value, so a
 * Settings instance carries these defaults until code sets otherwise.
 */
using System.Xml.Serialization;
using HomeRunDerby;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace HomeRunDerby
{
    public class Settings
    {
        /// <summary>
        /// Not normalised, unlike the lens flare direction; both shadow and light point mostly
        /// downward.
        /// </summary>
        public Vector3 DefaultLightDirection = new Vector3(-0.65f, -1, 0);
        public Vector3 DefaultLensFlareDirection = Vector3.Normalize(new Vector3(-1, -0.5f, 0.2f));
        public Vector3 DefaultLightShadowDirection = new Vector3(-0.35f, -1, 0);

        // Audio related
        public float MusicSliderSpeed = 1f;
        /// <summary>
        /// Both volume defaults are 0.65 on what reads as a 0-to-1 scale.
        /// </summary>
        public float MusicDefaultValue = .65f;
        public float SoundFXDefaultValue = .65f;

        // Keyboard settings
        public Keys Player1Start = Keys.LeftControl;
        public Keys Player1Back = Keys.LeftShift;
        public Keys Player1A = Keys.V;
        public Keys Player1B = Keys.G;
        public Keys Player1X = Keys.F;
        public Keys Player1Y = Keys.T;
        /// <summary>
        /// Each stick axis maps to two keys, the min key for the negative end and the max key for
        /// the positive end.
        /// </summary>
        public Keys Player1ThumbstickLeftXmin = Keys.A;
        public Keys Player1ThumbstickLeftXmax = Keys.D;
        public Keys Player1ThumbstickLeftYmin = Keys.S;
        public Keys Player1ThumbstickLeftYmax = Keys.W;
        public Keys Player1ThumbstickRightXmin = Keys.Left;
        public Keys Player1ThumbstickRightXmax = Keys.Right;
        public Keys Player1ThumbstickRightYmin = Keys.Down;
        public Keys Player1ThumbstickRightYmax = Keys.Up;

        /// <summary>
        /// These are the same keys as the left-stick axes above, so one key press serves both
        /// bindings.
        /// </summary>
        public Keys Player1Left = Keys.A;
        public Keys Player1Right = Keys.D;
        public Keys Player1Down = Keys.S;
        public Keys Player1Up = Keys.W;
        public Keys Player1LeftTrigger = Keys.Q;
        public Keys Player1RightTrigger = Keys.E;
        public Keys Player1LeftShoulder = Keys.Y;
        public Keys Player1RightShoulder = Keys.U;
        public Keys Player1RightThumbstick = Keys.P;
        public Keys Player1LeftThumbstick = Keys.O;

        public Keys Player2Start = Keys.RightControl;
        public Keys Player2Back = Keys.RightShift;
        public Keys Player2A = Keys.Home;
        public Keys Player2B = Keys.End;
        public Keys Player2X = Keys.PageUp;
        public Keys Player2Y = Keys.PageDown;
        /// <summary>
        /// Player 2's stick axes use the arrow keys, the same ones as its direction bindings below.
        /// </summary>
        public Keys Player2ThumbstickLeftXmin = Keys.Left;
        public Keys Player2ThumbstickLeftXmax = Keys.Right;
        public Keys Player2ThumbstickLeftYmin = Keys.Down;
        public Keys Player2ThumbstickLeftYmax = Keys.Up;

        public Keys Player2Left = Keys.Left;
        public Keys Player2Right = Keys.Right;
        public Keys Player2Down = Keys.Down;
        public Keys Player2Up = Keys.Up;
        public Keys Player2LeftTrigger = Keys.Insert;
        public Keys Player2RightTrigger = Keys.Delete;
    }
}
