// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Input.GamePadState and its parts (buttons, DPad, sticks, triggers).

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// The state of one controller at the start of a frame.
    /// </summary>
    public struct GamePadState
    {
        #region Fields
        private bool isConnected;
        private Buttons down;
        private GamePadThumbSticks thumbSticks;
        private GamePadTriggers triggers;
        #endregion

        #region Properties
        /// <summary>Whether the controller is plugged in.</summary>
        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>The face, shoulder, stick and menu buttons.</summary>
        public GamePadButtons Buttons
        {
            get { return new GamePadButtons(down); }
        }

        /// <summary>The directional pad.</summary>
        public GamePadDPad DPad
        {
            get { return new GamePadDPad(down); }
        }

        /// <summary>The thumbsticks.</summary>
        public GamePadThumbSticks ThumbSticks
        {
            get { return thumbSticks; }
        }

        /// <summary>The triggers.</summary>
        public GamePadTriggers Triggers
        {
            get { return triggers; }
        }
        #endregion

        /// <summary>
        /// A connected controller with the given sticks, triggers and buttons down.
        /// </summary>
        internal GamePadState(GamePadThumbSticks thumbSticks, GamePadTriggers triggers, Buttons down)
        {
            isConnected = true;
            this.thumbSticks = thumbSticks;
            this.triggers = triggers;
            this.down = down;
        }
    }

    /// <summary>
    /// The state of the controller's buttons.
    /// </summary>
    public struct GamePadButtons
    {
        private Buttons down;

        internal GamePadButtons(Buttons down)
        {
            this.down = down;
        }

        /// <summary>Whether the A button is down.</summary>
        public ButtonState A { get { return State(Input.Buttons.A); } }
        /// <summary>Whether the B button is down.</summary>
        public ButtonState B { get { return State(Input.Buttons.B); } }
        /// <summary>Whether the X button is down.</summary>
        public ButtonState X { get { return State(Input.Buttons.X); } }
        /// <summary>Whether the Y button is down.</summary>
        public ButtonState Y { get { return State(Input.Buttons.Y); } }
        /// <summary>Whether the Start button is down.</summary>
        public ButtonState Start { get { return State(Input.Buttons.Start); } }
        /// <summary>Whether the Back button is down.</summary>
        public ButtonState Back { get { return State(Input.Buttons.Back); } }
        /// <summary>Whether the LeftShoulder button is down.</summary>
        public ButtonState LeftShoulder { get { return State(Input.Buttons.LeftShoulder); } }
        /// <summary>Whether the RightShoulder button is down.</summary>
        public ButtonState RightShoulder { get { return State(Input.Buttons.RightShoulder); } }
        /// <summary>Whether the LeftStick button is down.</summary>
        public ButtonState LeftStick { get { return State(Input.Buttons.LeftStick); } }
        /// <summary>Whether the RightStick button is down.</summary>
        public ButtonState RightStick { get { return State(Input.Buttons.RightStick); } }

        private ButtonState State(Buttons button)
        {
            return (down & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    /// <summary>
    /// The state of the directional pad.
    /// </summary>
    public struct GamePadDPad
    {
        private Buttons down;

        internal GamePadDPad(Buttons down)
        {
            this.down = down;
        }

        /// <summary>Whether the Up button is down.</summary>
        public ButtonState Up { get { return State(Buttons.DPadUp); } }
        /// <summary>Whether the Down button is down.</summary>
        public ButtonState Down { get { return State(Buttons.DPadDown); } }
        /// <summary>Whether the Left button is down.</summary>
        public ButtonState Left { get { return State(Buttons.DPadLeft); } }
        /// <summary>Whether the Right button is down.</summary>
        public ButtonState Right { get { return State(Buttons.DPadRight); } }

        private ButtonState State(Buttons button)
        {
            return (down & button) != 0 ? ButtonState.Pressed : ButtonState.Released;
        }
    }

    /// <summary>
    /// The positions of the thumbsticks: no command moves them, so they rest at the centre.
    /// </summary>
    public struct GamePadThumbSticks
    {
        /// <summary>Position of the left stick.</summary>
        public Vector2 Left { get { return Vector2.Zero; } }
        /// <summary>Position of the right stick.</summary>
        public Vector2 Right { get { return Vector2.Zero; } }
    }

    /// <summary>
    /// How far the triggers are pulled, from 0 to 1.
    /// </summary>
    public struct GamePadTriggers
    {
        private float left;
        private float right;

        /// <summary>Triggers pulled by the given amounts.</summary>
        internal GamePadTriggers(float leftTrigger, float rightTrigger)
        {
            left = leftTrigger;
            right = rightTrigger;
        }

        /// <summary>How far the left trigger is pulled.</summary>
        public float Left { get { return left; } }
        /// <summary>How far the right trigger is pulled.</summary>
        public float Right { get { return right; } }
    }
}
