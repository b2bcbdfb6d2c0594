/*
 * Holds the score state of one challenge game: outs, home runs, pitches, streaks, points and
 * difficulty. Points come in through AddPoints, either at once or after a delay that Update counts
 * down. Update must run every frame, because it also moves the displayed points step by step
 * toward the real total. The Streak setter keeps the longest streak and switches between the
 * regular and bonus bat. CheckDifficulty raises the difficulty from the home-run count, Reset
 * starts a fresh game, and IsGameOver turns true once Outs reaches MaxOuts.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace HomeRunDerby
{
    public class ChallengeGameTracker
    {
        /// <summary>
        /// Also the streak length that earns the bonus bat in the Streak setter.
        /// </summary>
        public const int MaxOuts = 5;
        public bool CanPlayOutSound = true;
        public bool CanPlayCheer = true;

        // Scoring related 
        public int Outs;
        public int ConsecutiveMisses;
        string homeRunDisplay = string.Empty;

        #region Home Runs Property
        private int homeRuns;
        public int HomeRuns
        {
            get { return homeRuns; }
            set { homeRuns = value; }
        }
        #endregion //////////////

        #region HomeRunDisplay Property
        public string HomeRunDisplay
        {
            get { return homeRunDisplay; }
        }
        #endregion //////////////

        public int Pitches;

        #region DifficultyDisplay Property
        string difficultyDisplay = string.Empty;
        public string DifficultyDisplay
        {
            get { return difficultyDisplay; }
        }
        #endregion //////////////

        #region Difficulty Property
        public GameDifficulty GameDifficulty;
        #endregion /////////////////////

        #region Streak Properties
        private int longestStreak;
        public int LongestStreak
        {
            get { return longestStreak; }
        }
        
        private int streak;
        public int Streak
        {
            get { return streak; }
            set
            {
                // Setting the streak to zero ends it, and the ended streak is saved if it beats
                // the record. For example, streak 7 with longest 4 set to 0 gives longest 7. A
                // streak still running is not yet counted in LongestStreak.
                if (value == 0 && streak > longestStreak)
                {
                    longestStreak = streak;
                }
                streak = value;
                // For example, a streak of 5 or more in the full game gives the bonus bat, while
                // in trial mode the bat stays regular. Any value below 5 sets the bat back to
                // regular.
                if (streak >= MaxOuts && !Guide.IsTrialMode)
                {
                    batType = BatType.Bonus;
                }
                else
                {
                    batType = BatType.Regular;
                }
            }
        }
        #endregion /////////////

        #region BatType Properties
        private BatType batType = BatType.Regular;
        public BatType BatType
        {
            get { return batType; }
        }
        #endregion /////////////

        #region Points Properties
        /// <summary>
        /// The real total. PointsDisplay trails behind it and catches up in AdjustPointsDisplay.
        /// </summary>
        long points = 0;
        public long Points
        {
            get { return points; }
        }

        public bool Paused;

        private long displayPoints;
        public long PointsDisplay
        {
            get { return displayPoints; }
        }

        /// <summary>
        /// Counts Update calls so the displayed points change only every fifth frame.
        /// </summary>
        int displayPointsFrameCount = 0;
        /// <summary>
        /// Only one delayed award is held; a second delayed call before the first lands replaces
        /// it.
        /// </summary>
        int delayPoints;
        float elapsedDelayPoints = 0f;
        float delayPointsTime = 0f;
        bool isDelayPoints = false;

        #endregion /////////////
        public void AddPoints(int points, float delay)
        {
            // A positive delay stores the award for Update to apply later. A delay of zero or less
            // adds it at once.
            if (delay > 0)
            {
                isDelayPoints = true;
                elapsedDelayPoints = 0;
                delayPoints = points;
                delayPointsTime = delay;
            }
            else
            {
                AddPoints(points);
            }
        }

        void AddPoints(int points)
        {
            bool bonusPoints = false;
            // Awards above 6 play the bonus sound. For example, 7 is bonus and 6 is regular.
            if (points > 6)
            {
                bonusPoints = true;
            }

            AudioManager.Instance.PlayPointSound(bonusPoints);
            this.points += points;
        }


        public void Update(GameTime gameTime)
        {
            AdjustPointsDisplay();

            if (isDelayPoints)
            {
                // Seconds add up frame by frame. The award lands on the first frame where the
                // total reaches the delay, so it may arrive up to one frame late.
                this.elapsedDelayPoints += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (this.elapsedDelayPoints >= this.delayPointsTime)
                {
                    this.isDelayPoints = false;
                    AddPoints(delayPoints);
                }
            }
        }

        void AdjustPointsDisplay()
        {
            displayPointsFrameCount++;
            // The first four calls of each five-frame cycle return early without touching the
            // counter reset.
            if (displayPointsFrameCount < 5)
            {
                return;
            }

            if (displayPoints != points)
            {
                long diff = points - displayPoints;
                // A gap under 20 closes by 1 per step, a larger gap by 5. For example, points 100
                // with display 70 goes to 75, and display 85 goes to 86. Steps of 5 happen only
                // when the gap is at least 20, so the display never passes the total.
                if (diff < 20)
                {
                    displayPoints++;
                }
                else
                {
                    displayPoints += 5;
                }

                // Ends the points sound once the count has caught up.
                if (displayPoints == points)
                {
                    AudioManager.Instance.EndPoints();
                }
            }

            // Starts the next five-frame wait whether or not the display changed.
            displayPointsFrameCount = 0;            
        }

        public void Reset()
        {
            this.Outs = 0;
            this.HomeRuns = 0;
            this.Pitches = 0;
            this.streak = 0;
            this.longestStreak = 0;
            this.points = 0;
            this.displayPoints = 0;
            GameDifficulty = GameDifficulty.Easy;
            // Difficulty text starts here; CheckDifficulty changes it with the difficulty.
            this.difficultyDisplay = "Minor Leagues";
            this.batType = BatType.Regular;
            // An award still pending from the last game does not carry over.
            this.isDelayPoints = false;

            this.ConsecutiveMisses = 0;
        }

        public void CheckDifficulty()
        {
            switch (GameDifficulty)
            {
                case GameDifficulty.Easy:
                    // Easy moves to Regular at 10 home runs and Regular to Expert at 20. Each call
                    // moves at most one level, so 20 home runs starting from Easy needs two calls.
                    // Expert never changes here.
                    if (HomeRuns >= 10)
                    {
                        GameDifficulty = GameDifficulty.Regular;
                        difficultyDisplay = "Major Leagues";
                    }
                    break;
                case GameDifficulty.Regular:
                    if (HomeRuns >= 20)
                    {
                        GameDifficulty = GameDifficulty.Expert;
                        difficultyDisplay = "All-Stars";
                    }
                    break;
            }
        }

        public bool IsGameOver
        {
            get
            {
                if (Outs >= ChallengeGameTracker.MaxOuts)
                {
                    return true;
                }
                return false;
            }
        }

    }
}
