/*
 * Base class for one layer in a stack of screens, holding the timing and state of its fade on and
 * off. The screen manager calls Update each frame, passing whether another screen has focus and
 * whether this one is covered. Update moves transitionPosition between 1 (off) and 0 (on) through
 * UpdateTransition and derives ScreenState from it, and TransitionAlpha turns that position into a
 * draw alpha. ExitScreen either removes the screen at once or sets isExiting, after which Update
 * runs the off transition and calls ScreenManager.RemoveScreen when it ends. VisibleChanged is
 * raised on changes between hidden and visible, found by comparing with the state remembered from
 * the previous Update.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace HomeRunDerby
{
    /// <summary>
    /// A screen is a single layer that has update and draw logic, and which
    /// can be combined with other layers to build up a complex menu system.
    /// For instance the main menu, the options menu, the "are you sure you
    /// want to quit" message box, and the main game itself are all implemented
    /// as screens.
    /// </summary>
    public abstract class GameScreen
    {
        #region Properties
        private bool isPopup = false;
        /// <summary>
        /// Normally when one screen is brought up over the top of another,
        /// the first screen will transition off to make room for the new
        /// one. This property indicates whether the screen is only a small
        /// popup, in which case screens underneath it do not need to bother
        /// transitioning off.
        /// </summary>
        public bool IsPopup
        {
            get { return isPopup; }
            protected set { isPopup = value; }
        }


        /// <summary>
        /// Starts as an empty list created in the constructor. The public setter replaces the whole
        /// list rather than its contents.
        /// </summary>
        private List<CommandItem> commands;
        /// <summary>
        /// Returns the commands which can be issued by this player
        /// and the button the command is bound to. For example"A: Buy Item or B: Cancel".
        /// </summary>
        public List<CommandItem> Commands
        {
            get { return commands; }
            set { commands = value; }
        }


        private string status = string.Empty;
        /// <summary>
        /// Returns the instructions to this screen. For example:
        /// "Press A to buy an item and press B to cancel."
        /// </summary>
        public string Status
        {
            get { return status; }
            set { status = value; }
        }


        private TimeSpan transitionOnTime = TimeSpan.Zero;
        /// <summary>
        /// Gets the amount of time it takes for the screen
        /// to transition to its on screen position.
        /// </summary>
        public TimeSpan TransitionOnTime
        {
            get { return transitionOnTime; }
            protected set { transitionOnTime = value; }
        }

        private TimeSpan transitionOffTime = TimeSpan.Zero;
        /// <summary>
        /// Gets the amount of time it takes for the screen to
        /// transition off of the screen.
        /// </summary>
        public TimeSpan TransitionOffTime
        {
            get { return transitionOffTime; }
            protected set { transitionOffTime = value; }
        }

        /// <summary>
        /// Starts at 1, fully off, so a newly added screen fades in from transparent. Update keeps
        /// it within 0 to 1 whenever a transition ends.
        /// </summary>
        private float transitionPosition = 1;
        /// <summary>
        /// Gets the position this screen is in for its transition.
        /// 0 is on screen. 1 is off screen.
        /// </summary>
        public float TransitionPosition
        {
            get { return transitionPosition; }
            protected set { transitionPosition = value; }
        }        

        /// <summary>
        /// This is used by the gamescreen manager to fade out the screen below when
        /// popup windows are drawn in front of it.
        /// </summary>
        public byte TransitionAlpha
        {
            // Inverts the position into a byte alpha: position 0 gives 255 (opaque), 1 gives 0,
            // and 0.5 gives 127.5, which the cast truncates to 127.
            get { return (byte)(255f - TransitionPosition * 255); }
        }

        /// <summary>
        /// Returns the current screen state from
        /// the transition off to the onscreen state.
        /// </summary>
        private ScreenState screenState = ScreenState.TransitionOn;
        /// <summary>
        /// Because the field starts at TransitionOn, a screen counts as Visible before its first
        /// Update, and as IsActive too unless focus is elsewhere.
        /// </summary>
        public ScreenState ScreenState
        {
            get { return screenState; }
            protected set { screenState = value; }
        }

        private bool isExiting = false;
        /// <summary>
        /// Gets the whether this screen is exiting
        /// both the exit processess have completed.
        /// </summary>
        public bool IsExiting
        {
            get { return isExiting; }
            protected set { isExiting = value; }
        }

        /// <summary>
        /// Whether another screen currently has the input focus.
        /// </summary>
        private bool otherScreenHasFocus;

        /// <summary>
        /// Returns true if this screen is either in the on screen state
        /// or in the transition into the on screen state.
        /// </summary>
        public bool IsActive
        {
            get
            {
                // Reads the focus flag stored by the most recent Update call. A screen in
                // TransitionOff or Hidden is never active, even when it has focus.
                return !otherScreenHasFocus &&
                    (screenState == ScreenState.TransitionOn ||
                        screenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// Raised when this screen becomes visible or hidden.
        /// </summary>
        public event EventHandler VisibleChanged;

        /// <summary>
        /// Returns whether this screen is considered to be visible.
        /// A screen that is transitioning on or is fully in its
        /// onscreen state is considered visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                // Same state test as IsActive but without the focus check, so a screen that has
                // lost focus but is not covered still counts as visible.
                return (screenState == ScreenState.TransitionOn ||
                    screenState == ScreenState.Active);
            }
        }

        private ScreenManager screenManager;
        /// <summary>
        /// Gets the screen manager that owns this screen.
        /// </summary>
        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            // Assigned only by code in the same assembly. Update, ExitScreen and subclass
            // LoadContent methods dereference it, so it must be set before any of them run.
            internal set { screenManager = value; }
        }                

        /// <summary>
        /// Returns the last screen state this screen was in.
        /// </summary>
        private ScreenState lastScreenState = ScreenState.Hidden;

        #endregion
        /// <summary>
        /// Create our screen
        /// </summary>       
        public GameScreen()
        {
            commands = new List<CommandItem>();
        }
        /// <summary>
        /// Load graphics content for the screen. This is called when the screen
        /// is added to the ScreenManager
        /// </summary>
        public virtual void LoadContent() { }
        /// <summary>
        /// Unload graphics content for the screen. This is called when the screen
        /// is removed from the ScreenManager
        /// </summary>
        public virtual void UnloadContent() { }
        /// <summary>
        /// Allows the screen to update itself. The screen is also told
        /// if another screen has focus input and if it is covered by
        /// another screen.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Stored before anything else so that IsActive reflects this frame's focus for the
            // rest of the frame.
            this.otherScreenHasFocus = otherScreenHasFocus;

            // Exiting wins over the covered and uncovered cases, so a screen that asked to leave
            // keeps fading off even if it is uncovered again.
            if(isExiting)
            {
                // The screen is going away. Update the transition.
                screenState = ScreenState.TransitionOff;

                // UpdateTransition returns false once the position has reached 1, so the screen is
                // removed only after the fade is complete.
                if(!UpdateTransition(gameTime,transitionOffTime,1))
                {
                    // When the transition finishes, remove the screen.
                    this.ScreenManager.RemoveScreen(this);
                    // Cleared after the hand-off to RemoveScreen, so any later Update on this
                    // instance takes the covered or transition-on path instead of calling
                    // RemoveScreen again.
                    isExiting = false;
                }
            }
            else
            if(coveredByOtherScreen)
            {
                // If the screen is covered by another, it should transition off.
                if(UpdateTransition(gameTime,transitionOffTime,1))
                    screenState = ScreenState.TransitionOff;
                else
                {
                    // Pause ourselves because we are covered.
                    screenState = ScreenState.Hidden;

                    // The screen has just been hidden.
                    if(lastScreenState != ScreenState.Hidden && VisibleChanged != null)
                        VisibleChanged(this, EventArgs.Empty);
                }
            }
            else
            {
                // Otherwise the screen should transition on.
                if(UpdateTransition(gameTime,transitionOnTime,-1))
                    screenState = ScreenState.TransitionOn;
                else
                    screenState = ScreenState.Active;

                // The screen has just become visible.
                if(lastScreenState == ScreenState.Hidden && VisibleChanged != null)
                    VisibleChanged(this, EventArgs.Empty);
            }

            // Remembered for the edge tests above. The hidden event fires only when the previous
            // frame was not Hidden, and the visible event only when it was Hidden.
            lastScreenState = screenState;
        }
        /// <summary>
        /// Helper that assists in updating how far along the transition is.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="time"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            // How much should transition this time.
            float transitionDelta;

            // Instant transition. Don't update it.
            if(time == TimeSpan.Zero)
                transitionDelta = 1;
            else // Process
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            // direction is -1 toward on (0) and +1 toward off (1). Example: a 500 ms transition
            // with a 16.67 ms frame gives a delta of about 0.033, so a fade takes about 30 frames.
            // A zero duration uses a delta of 1 and finishes in one step.
            transitionPosition += transitionDelta * direction;

            // Reaching or passing either end counts as finished. For example, position 0.02 moving
            // on by 0.033 gives -0.013, which is clamped to 0, and false is returned, so Update
            // switches to Active.
            if((transitionPosition <= 0 ) || (transitionPosition >= 1))
            {
                transitionPosition = MathHelper.Clamp(transitionPosition, 0,1);
                return false;
            }

            // True means the transition is still in progress, which Update maps to TransitionOn or
            // TransitionOff.
            return true;
        }

        /// <summary>
        /// Allows the screen to handle user input. Unlike Update,
        /// this method is only called when the screen is active.
        /// </summary>
        /// <param name="gameTime"></param>
        public virtual void HandleInput(GameTime gameTime) { }

        /// <summary>
        /// Draw to our screen
        /// </summary>
        /// <param name="gameTime"></param>
        public abstract void Draw(GameTime gameTime);
        /// <summary>
        /// Tells the screen to go away. Unlike ScreenManager.RemoveScreen
        /// which instantly kills the screen, this method respects the transition
        /// timings and will give the screen a chance to gradually transition
        /// off.
        /// </summary>
        public void ExitScreen()
        {
            // Screen is killing itself
            if(TransitionOffTime == TimeSpan.Zero)            
                this.ScreenManager.RemoveScreen(this);            
            else
                // Screen is using a transition, kill itself later after that has been
                // completed.
                isExiting = true;
        }        

    }
}
