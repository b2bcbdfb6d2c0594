/*
 * Picks the next pitch after a countdown. StartPitch resets the timer, adjusts the decision time
 * and speed modifiers by difficulty, and enters PitchSelect. Update then adds game time each
 * frame. When the countdown runs out, it fills the single Pitch instance with a speed and gamepad
 * key, starts it, raises PitchSelected and returns to Idle. StartPitch must be called before every
 * pitch, because Update does nothing while Idle.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// Pitcher AI determines what pitch to throw with a level of
    /// randomness to throw straight, fast, or slow.
    /// </summary>
    public class PitcherAI
    {
        internal enum PitchStatus
        {
            Idle,
            PitchSelect
        };

        private PitchStatus pitchStatus = PitchStatus.Idle;
        private GameDifficulty difficulty;
        private Pitch pitch;

        private float pitchSelectElapsed = 0.0f;
        /// <summary>
        /// Seconds to wait before choosing a pitch; Easy and Regular reset it to this value each
        /// pitch, while Expert lowers it by 0.10 each pitch.
        /// </summary>
        private float pitchDecisionTime = 3.25f;

        public GameDifficulty Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }
        }

        public PitcherAI()
        {
            pitch = new Pitch();
        }

        public Pitch Pitch
        {
            get { return pitch; }
        }

        /// <summary>
        /// These two modifiers only move away from 1.0 on Expert, once the decision time has hit
        /// its floor.
        /// </summary>
        private float slowPitchModifier = 1.0f;
        private float fastPitchModifier = 1.0f;

        /// <summary>
        /// Update AI.  Pitch is randomly selected based on difficulty.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Determining the next pitch to be selected.
            if (pitchStatus == PitchStatus.PitchSelect)
            {
                pitchSelectElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (pitchSelectElapsed >= pitchDecisionTime)
                {
                    //Default pitch to fastball
                    pitch.GamePadKey = GamePadKeys.A;
                    // Easy skips the random block below, so it always throws a Normal pitch on key
                    // A.
                    pitch.Speed = PitchSpeed.Normal;
                    if (difficulty == GameDifficulty.Regular ||
                        difficulty == GameDifficulty.Expert)
                    {
                        //Randomly modify the speed of the pitch
                        int range = 4;
                        if (difficulty == GameDifficulty.Expert)
                        {
                            range = 3;
                        }
                        // Next(1, 100) returns 1 to 99. With range 4 (Regular), 0 and 3 both give
                        // Normal, so Normal comes up 48 times in 99. With range 3 (Expert), each
                        // speed comes up 33 times; for example, 50 % 3 = 2 gives Slow.
                        int value = DerbyGame.Random.Next(1, 100) % range;

                        switch (value)
                        {
                            case 0:
                                pitch.Speed = PitchSpeed.Normal;
                                pitch.PitchSpeedModifier = 1.0f;
                                break;
                            case 1:
                                pitch.Speed = PitchSpeed.Fast;
                                pitch.PitchSpeedModifier = fastPitchModifier;
                                break;
                            case 2:
                                pitch.Speed = PitchSpeed.Slow;
                                pitch.PitchSpeedModifier = slowPitchModifier;
                                break;
                            case 3:
                                pitch.Speed = PitchSpeed.Normal;
                                break;
                            default:
                                break;
                        }
                        //Map the game key for the selected speed
                        switch (pitch.Speed)
                        {
                            case PitchSpeed.Normal:
                                pitch.GamePadKey = GamePadKeys.A;
                                break;
                            case PitchSpeed.Fast:
                                pitch.GamePadKey = GamePadKeys.B;
                                break;
                            case PitchSpeed.Slow:
                                pitch.GamePadKey = GamePadKeys.X;
                                break;
                            default:
                                break;
                        }
                    }
                    // The pitch is started before listeners are notified of the selection.
                    pitch.StartPitch();
                    if (PitchSelected != null)
                    {
                        PitchSelected(this, EventArgs.Empty);
                    }
                    // Back to Idle, so no further pitch is chosen until StartPitch is called
                    // again.
                    pitchStatus = PitchStatus.Idle;
                }
            }
        }

        /// <summary>
        /// Start the countdown to the next pitch selection; on harder
        /// difficulties the decision time shrinks with every pitch.
        /// </summary>
        public void StartPitch()
        {
            pitchSelectElapsed = 0.0f;
            if (difficulty == GameDifficulty.Easy ||
                difficulty == GameDifficulty.Regular)
            {
                pitchDecisionTime = 3.25f;
                fastPitchModifier = 1.0f;
                slowPitchModifier = 1.0f;
            }
            else
            {
                // From 3.25, the 32nd Expert call leaves 0.05 and the 33rd goes below zero, which
                // triggers the clamp below.
                pitchDecisionTime -= 0.10f;
            }

            // Only Expert reaches this. After that, every Expert call clamps again, so each pitch
            // lowers the fast modifier and raises the slow one by 0.025.
            if (pitchDecisionTime < 0.01f)
            {
                pitchDecisionTime = 0.01f;
                fastPitchModifier -= 0.025f;
                slowPitchModifier += 0.025f;
            }
            pitchStatus = PitchStatus.PitchSelect;
        }

        public event EventHandler PitchSelected;
    }
}
