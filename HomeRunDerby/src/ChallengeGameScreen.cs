#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System;
#endregion

namespace HomeRunDerby
{
    public class ChallengeGameScreen : GameScreen
    {
        internal enum ChallengeStatus
        {
            Init,
            StartCutScene,
            InGame
        }

        internal enum ChallengeGameStatus
        {
            PitchSelection,
            Pitch,
            BallFlight,
            EndGameAnimation,
            CollisionAnimation,
            BallOut
        }

        ChallengeStatus status;
        ChallengeGameStatus gameStatus;
        ChallengeGameTracker gameTracker;
        string player;
        bool canDraw;
        int timesPlayed;
        Texture2D baseballTexture;
        Texture2D outTexture;
        BonusDisplayManager bonusDisplay;
        SwingNotificationDisplay swingNotificationDisplay;
        float elapsedCollisionAnimation;
        float collisionAnimationTime;
        Texture2D playerBackground;
        Texture2D[] numbers;

        #region Games Objects
        PitcherAI pitcherAI;
        Baseball baseball;
        Swing swing;
        BallFlightTrail ballTrail;
        List<IHitViewer> hitViewers;
        IHitViewer activeViewer;
        Collision collision = new Collision();
        TimeSpan notificationDelay;
        string homeRunLabel = "Home Runs";
        #endregion

        /// <summary>
        /// The primary game screen class. this is where all the gameplay takes
        /// place
        /// </summary>
        public ChallengeGameScreen()
        {
            if (Gamer.SignedInGamers[DerbyGame.Player1] != null)
                player = Gamer.SignedInGamers[DerbyGame.Player1].Gamertag;
            else
                player = "Not Signed In";

            Guide.NotificationPosition = NotificationPosition.BottomLeft;
            notificationDelay = TimeSpan.FromMilliseconds(2500);
        }

        #region Load Content
        public override void LoadContent()
        {
            base.LoadContent();

            baseballTexture = ScreenManager.Game.Content.Load<Texture2D>( "Textures/baseballsmall" );
            outTexture = ScreenManager.Game.Content.Load<Texture2D>( "Textures/strike" );
            playerBackground = ScreenManager.Game.Content.Load<Texture2D>( "Textures/playerBackground" );

            baseball = new Baseball( ScreenManager.Game );
            baseball.Initialize( );

            ballTrail = new BallFlightTrail( ScreenManager.Game, baseball );
            ballTrail.Initialize( );

            pitcherAI = new PitcherAI( );
            pitcherAI.PitchSelected += pitcherAI_PitchSelected;
            pitcherAI.Pitch.PitchReleased += Pitch_PitchReleased;
            pitcherAI.Pitch.PitchCompleted += Pitch_PitchCompleted;

            swing = new Swing( );
            swing.SwingComplete += swing_SwingComplete;

            hitViewers = new List<IHitViewer>( );
            hitViewers.Add( new FollowHitViewer( baseball ) );
            hitViewers.Add( new SideHitViewer( baseball ) );
            hitViewers.Add( new BatterHitViewer( ) );

            gameTracker = new ChallengeGameTracker( );
            gameTracker.Reset( );

            bonusDisplay = new BonusDisplayManager( ScreenManager );
            bonusDisplay.Initialize( );

            swingNotificationDisplay = new SwingNotificationDisplay( ScreenManager );
            swingNotificationDisplay.Initialize( );

            DerbyGame.TargetManager.ResetTargets( );

            numbers = new Texture2D[10];
            numbers[0] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/0");
            numbers[1] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/1");
            numbers[2] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/2");
            numbers[3] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/3");
            numbers[4] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/4");
            numbers[5] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/5");
            numbers[6] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/6");
            numbers[7] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/7");
            numbers[8] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/8");
            numbers[9] = ScreenManager.Game.Content.Load<Texture2D>("Textures/numbers/9");
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Swing has completed. If the pitch has already completed too,
        /// the player swung at a bad time in the pitch
        /// </summary>
        void swing_SwingComplete( object sender, EventArgs e )
        {
            if( pitcherAI.Pitch.PitchHasCompleted )
            {
                //we already know this is a miss!
                swingNotificationDisplay.DisplayNotification( swing.SwingMissResult );
                DoOut( );
                gameTracker.ConsecutiveMisses++; //for boos
                if( gameTracker.ConsecutiveMisses >= 3 )
                    AudioManager.Instance.PlaySoundEffect( SoundFX.Boo );
                else
                    AudioManager.Instance.PlaySoundEffect( SoundFX.CrowdOH );
                DerbyGame.Stadium.DoCrowdBoo( 4 );
            }
        }

        /// <summary>
        /// Pitch has been completed. user didn't swing
        /// </summary>
        void Pitch_PitchCompleted( object sender, EventArgs e )
        {
            if( swing.SwingMode == SwingMode.SwingWait ||
                swing.SwingMode == SwingMode.SwingCompleted )
            {
                //when the pitch completes, this is always a miss because the
                //player didn't swing
                if( swing.SwingMode == SwingMode.SwingWait )
                    swingNotificationDisplay.DisplayNotification( SwingMissResult.None );
                else
                    swingNotificationDisplay.DisplayNotification( SwingMissResult.Early );
                DoOut( );
                gameTracker.ConsecutiveMisses++; //for boos
                if( gameTracker.ConsecutiveMisses >= 3 )
                    AudioManager.Instance.PlaySoundEffect( SoundFX.Boo );
                else
                    AudioManager.Instance.PlaySoundEffect( SoundFX.CrowdOH );
                DerbyGame.Stadium.DoCrowdBoo( 4 );
            }
        }


        /// <summary>
        /// Some failed swing was detected, so we increment the out count.
        /// If the game is over we end the game, otherwise we call
        /// DoNextPitch() to do a new pitch with a count of one more pitch
        /// on the scoreboard
        /// </summary>
        void DoOut( )
        {
            gameTracker.Outs++;
            if( gameTracker.IsGameOver )
                EndGame( );
            else
            {
                gameTracker.Streak = 0;
                DoNextPitch( );
            }
        }

        /// <summary>
        /// Sets up the for the next pitch, centrally from calling code
        /// </summary>
        void DoNextPitch( )
        {
            //reset some properties
            gameStatus = ChallengeGameStatus.PitchSelection;
            gameTracker.CheckDifficulty( );
            pitcherAI.Difficulty = gameTracker.GameDifficulty;
            pitcherAI.StartPitch( );

            //reset some object positions
            baseball.Position = DerbyGame.AvatarManager.GetPitcherHandPosition( );
            DerbyGame.AvatarManager.Batter.SetRotationForStance();
            swing.ResetSwing( );
            DerbyGame.Camera.SetToPlayPosition( );
            DerbyGame.TargetManager.AdjustTargets( );
        }


        /// <summary>
        /// The game has ended, which means there is an end game animation
        /// to show and then make a check for the database highscore.
        /// Then show a menu to the user, where they can try again, view
        /// the scoreboard, or return to title.
        /// </summary>
        void EndGame( )
        {
            swing.ResetSwing( );
            gameStatus = ChallengeGameStatus.EndGameAnimation;

            //first rotate the player 180. This is how we celebrate!
            //then select the right animation for the player 
            DerbyGame.AvatarManager.Batter.Rotation = 180;
            AvatarAnimationPreset batterAnimation = AvatarAnimationPreset.Celebrate;
            bool isMale = DerbyGame.AvatarManager.Batter.AvatarDescription.BodyType ==
                AvatarBodyType.Male;

            if( gameTracker.Points < 1 )
            {
                //no points, what a goober
                if( isMale )
                    batterAnimation = AvatarAnimationPreset.MaleCry;
                else
                    batterAnimation = AvatarAnimationPreset.FemaleCry;
            }
            else if( gameTracker.Points < 20 )
            {
                bool isEven = DerbyGame.Random.Next( 0, 100 ) % 2 == 0;
                //chance he's female...
                if( isMale )
                {
                    if( isEven )
                        batterAnimation = AvatarAnimationPreset.MaleAngry;
                    else
                        batterAnimation = AvatarAnimationPreset.MaleConfused;
                }
                else
                {
                    if( isEven )
                        batterAnimation = AvatarAnimationPreset.FemaleAngry;
                    else
                        batterAnimation = AvatarAnimationPreset.FemaleConfused;
                }
            }
            else if( gameTracker.Points < 200 )
            {
                int index = DerbyGame.Random.Next( 0, 200 ) % 5;
                if( isMale )
                {
                    switch( index )
                    {
                        case 0:
                            batterAnimation = AvatarAnimationPreset.MaleIdleCheckHand;
                            break;
                        case 1:
                            batterAnimation = AvatarAnimationPreset.MaleIdleLookAround;
                            break;
                        case 2:
                            batterAnimation = AvatarAnimationPreset.MaleIdleShiftWeight;
                            break;
                        case 3:
                            batterAnimation = AvatarAnimationPreset.MaleIdleStretch;
                            break;
                        case 4:
                            batterAnimation = AvatarAnimationPreset.MaleYawn;
                            break;
                    }
                }
                else
                {
                    switch( index )
                    {
                        case 0:
                            batterAnimation = AvatarAnimationPreset.FemaleIdleCheckNails;
                            break;
                        case 1:
                            batterAnimation = AvatarAnimationPreset.FemaleIdleFixShoe;
                            break;
                        case 2:
                            batterAnimation = AvatarAnimationPreset.FemaleIdleLookAround;
                            break;
                        case 3:
                            batterAnimation = AvatarAnimationPreset.FemaleIdleShiftWeight;
                            break;
                        case 4:
                            batterAnimation = AvatarAnimationPreset.FemaleYawn;
                            break;
                    }
                }
            }
            else if( gameTracker.Points < 500 )
            {
                int index = DerbyGame.Random.Next( 0, 200 ) % 2;
                if( isMale )
                {
                    switch( index )
                    {
                        case 0:
                            batterAnimation = AvatarAnimationPreset.MaleLaugh;
                            break;
                        case 1:
                            batterAnimation = AvatarAnimationPreset.Clap;
                            break;
                    }
                }
                else
                {
                    switch( index )
                    {
                        case 0:
                            batterAnimation = AvatarAnimationPreset.FemaleLaugh;
                            break;
                        case 1:
                            batterAnimation = AvatarAnimationPreset.Clap;
                            break;
                    }
                }
            }
            else if( gameTracker.Points < 1000 )
                batterAnimation = AvatarAnimationPreset.Celebrate;
            else
            {
                if( isMale )
                    batterAnimation = AvatarAnimationPreset.MaleSurprised;
                else
                    batterAnimation = AvatarAnimationPreset.FemaleShocked;
            }

            if( gameTracker.Points < 1 )
            {
                DerbyGame.Stadium.DoCrowdBoo( 6 );
                AudioManager.Instance.PlaySoundEffect( SoundFX.Boo );
            }
            else
            {
                if( gameTracker.Points >= 1000 )
                {
                    //awesome, fireworks!
                    DerbyGame.Stadium.AddFireworks( 6 );
                    DerbyGame.Stadium.DoCrowdCheer( 6 );
                    AudioManager.Instance.PlaySoundEffect( SoundFX.CheerLoud );
                }
                else
                {
                    AudioManager.Instance.PlaySoundEffect( SoundFX.CheerClap );
                    DerbyGame.Stadium.DoCrowdCheer( 6 );
                }
            }

            DerbyGame.AvatarManager.BatterCelebration = new AvatarAnimation( batterAnimation );

            //this is the time consuming section, so it is done before the
            //end game menu is added
            bool isNewHighscore = false;
            if( !Guide.IsTrialMode ) //trialmode can't process scores
                isNewHighscore = HighscoreComponent.Global.SetNewScore( DerbyGame.Player1, gameTracker.Points, string.Empty );
            
            //only some data changes, in this case we'll immediately FORCE
            //the system to write the data
            if( gameTracker.Points > 0 )
                HighscoreComponent.Global.ForceSave( );

            GameOverScreen gameOver = new GameOverScreen( gameTracker.Streak,
                gameTracker.Points, isNewHighscore, timesPlayed );
            gameOver.TryAgain += gameOver_TryAgain;
            ScreenManager.AddScreen( gameOver );
        }


        /// <summary>
        /// The player has opted to to "Try Again" to start a new game.
        /// Set some variables and then do the next pitch
        /// </summary>
        void gameOver_TryAgain( object sender, EventArgs e )
        {
            if( Gamer.SignedInGamers[DerbyGame.Player1] != null )
                player = Gamer.SignedInGamers[DerbyGame.Player1].Gamertag;
            else
                player = "Not Signed In";

            DerbyGame.TargetManager.ResetTargets( );
            gameTracker.Reset( );
            DoNextPitch( );
            SetPresenceMode( );
            timesPlayed++;
            GC.Collect( );
        }

        /// <summary>
        /// event hooked up to the pitch that fires when the pitch "releases"
        /// this sets up all subsequent data for the ball, pitch, and swing,
        /// including the follow through of the pitcher, the ball spin, etc
        /// </summary>
        void Pitch_PitchReleased( object sender, EventArgs e )
        {
            //setup ball starting position
            pitcherAI.Pitch.StartLocation = DerbyGame.AvatarManager.GetPitcherHandPosition( );

            //where is pitch finishing - bat or strike zone, the bat position is +5 on z
            Vector3 home = DerbyGame.Stadium.HomePlatePosition;
            home.Z += 5;
            home.Y += 1;
            pitcherAI.Pitch.EndLocation = home;

            swing.StartSwingLoad( );

            gameTracker.Pitches++;
            gameTracker.CanPlayOutSound = true;
            gameTracker.CanPlayCheer = true;
            switch( pitcherAI.Pitch.Speed )
            {
                case PitchSpeed.Fast:
                    AudioManager.Instance.PlaySoundEffect( SoundFX.PitchFast );
                    break;
                case PitchSpeed.Normal:
                    AudioManager.Instance.PlaySoundEffect( SoundFX.PitchRegular );
                    break;
                case PitchSpeed.Slow:
                    AudioManager.Instance.PlaySoundEffect( SoundFX.PitchSlow );
                    break;
            }

            Guide.DelayNotifications( notificationDelay );
        }

        /// <summary>
        /// Event hooked up to the pitcher that runs once the pitch is selected.
        /// This is where the pitcher's glowing ball's color is set and the
        /// avatar pitching animation is set back to frame 0, preparing for
        /// the actual release animation. Subsequent code handles the playing
        /// of the animation.
        /// </summary>
        void pitcherAI_PitchSelected( object sender, EventArgs e )
        {
            //now we have a pitch, so start playing the throwing animation
            gameStatus = ChallengeGameStatus.Pitch;
            DerbyGame.AvatarManager.ThrowAnimation.CurrentPosition = TimeSpan.Zero;
            baseball.SetDiffuseColor( pitcherAI.Pitch.GamePadKey,
                gameTracker.GameDifficulty );
        }
        #endregion

        /// <summary>
        /// Process input for the hitters swing
        /// </summary>
        public override void HandleInput( GameTime gameTime )
        {
            base.HandleInput( gameTime );

            GamePadHelper gamePad = InputHelper.GamePads[DerbyGame.Player1];

            if( ScreenManager.CheckGamePadConnected( gamePad, DerbyGame.Player1 ) )
                DoPause();

            //i've mapped pause here instead of in the screen manager because
            //this screen needs to handle the pause screen differently from the
            //  title screen
            if( gamePad.StartPressed && !gameTracker.Paused)
            {
                DoPause( );
                AudioManager.Instance.PlayNavSound( NavSound.Click );
            }

            if (swing.SwingMode == SwingMode.SwingWait)
            {
                //OK, simple way of swing input, is the user pressing and
                //is the batter not currently swinging
                if( gamePad.AHeldDown )
                {
                    swing.StartSwing( );
                    swing.HitKey = GamePadKeys.A;
                    AudioManager.Instance.PlaySoundEffect(SoundFX.Whoosh0);
                    return;
                }
                if( gamePad.XHeldDown )
                {
                    swing.StartSwing( );
                    swing.HitKey = GamePadKeys.X;
                    return;
                }
                if( gamePad.BHeldDown )
                {
                    swing.StartSwing( );
                    swing.HitKey = GamePadKeys.B;
                    return;
                }
                if( gamePad.YHeldDown )
                {
                    swing.StartSwing( );
                    swing.HitKey = GamePadKeys.Y;
                }
            }
        }

        public override void Update( GameTime gameTime, bool otherScreenHasFocus,
            bool coveredByOtherScreen )
        {
            base.Update( gameTime, otherScreenHasFocus, coveredByOtherScreen );

            if (Guide.IsVisible && !gameTracker.Paused && ScreenManager.ScreenCount == 1 )
                DoPause();

            if (status == ChallengeStatus.Init)
            {
                //starting cut scene with 3 2 1 Go
                GameStartScreen gameStart = new GameStartScreen();
                gameStart.SceneComplete += gameStart_SceneComplete;
                ScreenManager.AddScreen(gameStart);

                status = ChallengeStatus.StartCutScene;
            }
            else if( status == ChallengeStatus.InGame  &&
                    !gameTracker.Paused)
            {
                swing.Update( gameTime );

                //at each point in the game, we have a current status, and this
                //switch handles the current state, once the game begins
                switch( gameStatus )
                {
                    case ChallengeGameStatus.PitchSelection:
                        pitcherAI.Update( gameTime );
                        break;
                    case ChallengeGameStatus.Pitch:
                        DerbyGame.AvatarManager.ThrowAnimation.Update(
                            gameTime.ElapsedGameTime, false );
                        DerbyGame.AvatarManager.Pitcher.BoneTransforms =
                            DerbyGame.AvatarManager.ThrowAnimation.BoneTransforms;

                        pitcherAI.Pitch.Update( gameTime );
                        if( pitcherAI.Pitch.PitchMode == PitchMode.HeldByPitcher )
                            baseball.Position = DerbyGame.AvatarManager.GetPitcherHandPosition();
                        else
                        {
                            baseball.Position = pitcherAI.Pitch.BallPosition;
                            baseball.Rotation.X += pitcherAI.Pitch.RPM * (float)gameTime.ElapsedGameTime.TotalSeconds;
                        }

                        //check to see if the swing makes contact with the baseball
                        if( swing.SwingMode == SwingMode.Swing &&
                            swing.CheckContact( baseball.Position ) )
                        {
                            gameStatus = ChallengeGameStatus.BallFlight;
                            ballTrail.Reset( );
                            swing.ProcessBallFlight( baseball, pitcherAI.Pitch,
                                gameTracker.BatType );

                            int index = DerbyGame.Random.Next( 1, 100 ) % hitViewers.Count;
                            if( swing.SwingResult == SwingResult.Out &&
                                index == 2 )
                                index = DerbyGame.Random.Next( 0, 2 );

                            activeViewer = hitViewers[index];
                            activeViewer.Reset( swing.BallFlightRotation );

                            baseball.SetDiffuseColor( GamePadKeys.A,
                                GameDifficulty.Easy );
                            AudioManager.Instance.PlaySoundEffect( swing.SoundFX );
                            gameTracker.ConsecutiveMisses = 0;
                        }
                        break;
                    case ChallengeGameStatus.BallFlight:
                        bool finished = Physics.Instance.ProcessBall(
                            baseball, gameTime.ElapsedGameTime,
                            DerbyGame.TargetManager, DerbyGame.Stadium, collision);
                        
                        if( finished )
                        {
                            //first we check for a homerun, and we always get
                            //1 point for a HR
                            if( swing.SwingResult == SwingResult.Homerun )
                            {
                                int points = 1;
                                bonusDisplay.DisplayHomeRunBonus( );
                                float zoomStrength = 0.0f;

                                //then we check if the ball struck any targets
                                if( collision.CollisionType == CollisionType.Target )
                                {
                                    zoomStrength = 1.25f;
                                    bonusDisplay.DisplayTargetBonus(collision.TargetType);
                                    switch( collision.TargetType )
                                    {
                                        case TargetType.Red:
                                            points += 5;
                                            AudioManager.Instance.PlaySoundEffect(
                                                SoundFX.Explos1 );
                                            break;
                                        case TargetType.Green:
                                            points += 10;
                                            AudioManager.Instance.PlaySoundEffect(
                                                SoundFX.Explos2 );
                                            break;
                                        case TargetType.Blue:    
                                            points += 15;
                                            AudioManager.Instance.PlaySoundEffect(
                                                SoundFX.Explos3 );
                                            break;
                                    }
                                    collisionAnimationTime = 2.5f;
                                }
                                //then we check if the ball struck the scoreboard
                                else if( collision.CollisionType == CollisionType.ScoreBoard )
                                {
                                    zoomStrength = 1.25f;
                                    points += 20;
                                    bonusDisplay.DisplayScoreBoardBonus();
                                    collisionAnimationTime = 1.75f;
                                    if (DerbyGame.Random.Next(1, 1000) % 2 == 0)
                                        AudioManager.Instance.PlaySoundEffect(SoundFX.ScoreboardSmash1);
                                    else
                                        AudioManager.Instance.PlaySoundEffect(SoundFX.ScoreboardSmash2);
                                    
                                }
                                else
                                    //then it's just a regular old homer
                                    collisionAnimationTime = 1;
                                //set up some bonus totals based on collisions/
                                //special accomplishments

                                //add a crowd cheer if the ball collided with
                                //something, as opposed to nothing at all
                                if( collision.CollisionType != CollisionType.None )
                                    if( gameTracker.CanPlayCheer )
                                        PlayCrowdCheer( );

                                //clutch bonus
                                if (gameTracker.Outs == 4)
                                {
                                    points += 2;
                                    bonusDisplay.DisplayClutchHitBonus();
                                }

                                gameTracker.HomeRuns++;
                                //player uses a special bat
                                if (gameTracker.BatType == BatType.Bonus)
                                {
                                    points += 3;
                                    bonusDisplay.DisplayBonusBat();
                                }

                                //these are some streak based calculations
                                int tempStreak = gameTracker.Streak + 1;
                                gameTracker.Streak = tempStreak;
                                if (tempStreak % 10 == 0)
                                {
                                    DerbyGame.Stadium.AddFireworks(4);
                                    points += tempStreak;
                                    bonusDisplay.DisplayAwesomeStreakBonus(tempStreak);
                                }
                                if (tempStreak > 1)
                                {
                                    bonusDisplay.DisplayStreakBonus(tempStreak);
                                    points *= tempStreak;
                                }

                                gameTracker.AddPoints(points, zoomStrength);
                                elapsedCollisionAnimation = 0;
                                gameStatus = ChallengeGameStatus.CollisionAnimation;
                                SetPresenceMode( );
                            }
                            //now check for an out with the ball
                            else if( swing.SwingResult == SwingResult.Out )
                            {
                                //no matter the result, we want to play an "out"
                                //sound, even if the ball lands too far away to see it
                                //this is sorta my way of polling for a ball that
                                //the player swung and ran past, but didn't quite
                                //get far enough to see it
                                if( gameTracker.CanPlayOutSound )
                                {
                                    AudioManager.Instance.PlaySoundEffect( SoundFX.CrowdOH );
                                    gameTracker.CanPlayOutSound = false;
                                    DerbyGame.Stadium.DoCrowdBoo( 4 );
                                }

                                //wait for the ball to have come to rest before
                                //restaring the next pitch with an out
                                if( baseball.Velocity.Length() < 1 )
                                {
                                    swingNotificationDisplay.DisplayNotification( swing.SwingMissResult );
                                    DoOut( );
                                }
                            }
                        }
                        else
                        {
                            //until the ball is finished, still have to process
                            //and update some things
                            ballTrail.Update( gameTime );
                            activeViewer.Update( gameTime );

                            //a cheer for homers always goes down as they approach
                            //the stands
                            if( swing.SwingResult == SwingResult.Homerun &&
                                gameTracker.CanPlayCheer &&
                                baseball.Position.Y < 30f &&
                                baseball.Velocity.Y < 0)

                                PlayCrowdCheer( );
                        }
                        break;
                    case ChallengeGameStatus.CollisionAnimation:
                        //keep updating the physics of the ball, and continue to move
                        //it through space
                        Physics.Instance.ProcessBallFlight( baseball,
                            gameTime.ElapsedGameTime );

                        //cleanup and start next pitch
                        elapsedCollisionAnimation +=
                            (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if(  elapsedCollisionAnimation > collisionAnimationTime )
                        {
                            //reset camera and do next pitch
                            DerbyGame.Camera.SetToPlayPosition( );
                            DoNextPitch( );
                        }
                        break;
                    case ChallengeGameStatus.EndGameAnimation:
                        DerbyGame.AvatarManager.BatterCelebration.Update( gameTime.ElapsedGameTime, true );
                        break;
                }

                //update the time element
                gameTracker.Update( gameTime );
            }
            //update objects
            DerbyGame.TargetManager.Update( gameTime );
            bonusDisplay.Update( gameTime );
            swingNotificationDisplay.Update( gameTime );
        }

        /// <summary>
        /// Create the screen and setup the event chain for the pause screen
        /// </summary>
        void DoPause()
        {
            gameTracker.Paused = true;
            PauseScreen pauseScreen = new PauseScreen(DerbyGame.Player1);
            pauseScreen.ScreenExited += pauseScreen_ScreenExited;
            pauseScreen.QuitGame += pauseScreen_QuitGame;
            ScreenManager.AddScreen(pauseScreen);
        }

        /// <summary>
        /// the player opted to quit the game from the pause screen, so
        /// reset the type back to the title screen
        /// </summary>
        void pauseScreen_QuitGame(object sender, EventArgs e)
        {
            GameScreen [] screens = ScreenManager.GetScreens();
            foreach (GameScreen s in screens)
                ScreenManager.RemoveScreen(s);

            ScreenManager.ShowTitleScreen();
            AudioManager.Instance.EndPoints();
        }


        /// <summary>
        /// the pause screen had an option to close itself, in this case the
        /// game will continue, so unpause the game
        /// </summary>
        void pauseScreen_ScreenExited(object sender, EventArgs e)
        {
            gameTracker.Paused = false;
        }

        /// <summary>
        /// A home run or a great event occured in game, so play a crowd
        /// cheer sound and have the avatars cheer about it
        /// </summary>
        private void PlayCrowdCheer( )
        {
            AudioManager.Instance.PlayCheer( );
            gameTracker.CanPlayCheer = false;
            DerbyGame.Stadium.DoCrowdCheer( 6.5f );
        }

        /// <summary>
        /// the game intro screen is finished, so set the status to start
        /// the game
        /// </summary>
        void gameStart_SceneComplete( object sender, EventArgs e )
        {
            canDraw = true;
            status = ChallengeStatus.InGame;
            pitcherAI.StartPitch( );
            SetPresenceMode( );

        }

        /// <summary>
        /// Sets the presence mode and value shown for the signed in
        /// player while on this screen
        /// </summary>
        private void SetPresenceMode( )
        {
            if( Gamer.SignedInGamers[DerbyGame.Player1] != null )
            {
                SignedInGamer gamer = Gamer.SignedInGamers[DerbyGame.Player1];
                if( gamer.Presence.PresenceMode != GamerPresenceMode.Score )
                    gamer.Presence.PresenceMode = GamerPresenceMode.Score;

                gamer.Presence.PresenceValue = (int)gameTracker.Points;
            }
        }

        public override void Draw( GameTime gameTime )
        {
            if( canDraw )
            {
                DerbyGame.AvatarManager.DrawBatterShadowMap( );
                DerbyGame.Stadium.Draw( gameTime );
                DerbyGame.AvatarManager.DrawBatterShadow( );

                if( DerbyGame.AvatarManager.Batter.AvatarRenderer != null &&
                    DerbyGame.AvatarManager.Batter.BoneTransforms != null )
                    if( gameStatus != ChallengeGameStatus.EndGameAnimation )
                        DrawBatter( );
                    else
                        DrawBatterCelebration( );

                if( DerbyGame.AvatarManager.Pitcher.AvatarRenderer != null &&
                    DerbyGame.AvatarManager.Pitcher.BoneTransforms != null )
                {
                    AvatarRenderer renderer = DerbyGame.AvatarManager.Pitcher.AvatarRenderer;
                    renderer.View = DerbyGame.Camera.View;
                    renderer.Projection = DerbyGame.Camera.Projection;
                    renderer.LightDirection = Vector3.Normalize( new Vector3( 0, -1, -1 ) );

                    renderer.World = Matrix.CreateScale( DerbyGame.AvatarManager.Pitcher.Scale ) *
                        Matrix.CreateRotationY( MathHelper.ToRadians(
                            DerbyGame.AvatarManager.Pitcher.Rotation ) ) *
                        Matrix.CreateTranslation( DerbyGame.AvatarManager.Pitcher.Position);

                    renderer.Draw( DerbyGame.AvatarManager.Pitcher.BoneTransforms,
                        DerbyGame.AvatarManager.Pitcher.Expression );
                }

                DerbyGame.TargetManager.Draw( gameTime );

                if (gameStatus != ChallengeGameStatus.PitchSelection)
                    baseball.Draw(gameTime);

                if (gameStatus != ChallengeGameStatus.EndGameAnimation)
                    DerbyGame.AvatarManager.DrawBat( gameTime,
                        gameTracker.BatType );

                if( gameStatus == ChallengeGameStatus.BallFlight )
                    ballTrail.Draw( gameTime );

                DerbyGame.Bloom.Draw(gameTime);
                DerbyGame.Stadium.ResolveJumboScreen();

                if( gameStatus != ChallengeGameStatus.EndGameAnimation )
                {
                    DrawOuts( );
                    bonusDisplay.Draw( gameTime );
                    swingNotificationDisplay.Draw( gameTime );

                    SpriteBatch batch = ScreenManager.SpriteBatch;
                    SpriteFont font = ScreenManager.Font;

                    batch.Begin( );

                    Vector2 size = font.MeasureString( player );
                    size.X *= 1.25f;
                    size.Y *= 1.1f;
                    int buffer = 30;
                    int rightDiff = 1280 - ScreenManager.TitleSafeArea.Right;
                    Rectangle namePlate = new Rectangle( ScreenManager.TitleSafeArea.Right - (int)size.X - buffer,
                        ScreenManager.TitleSafeArea.Top - 2,
                        (int)size.X + buffer + rightDiff, playerBackground.Height + 2 );
                    
                    batch.Draw( playerBackground, namePlate, Color.White );
                    batch.DrawString( font, player,
                        new Vector2(namePlate.Left + buffer + 1, ScreenManager.TitleSafeArea.Top), Color.White, 0,
                        Vector2.Zero, new Vector2( 1.2f, 1.1f ), SpriteEffects.None, 0 );
                    batch.DrawString( font, player,
                        new Vector2( namePlate.Left + buffer + 1, ScreenManager.TitleSafeArea.Top+1 ), Color.White, 0,
                        Vector2.Zero, new Vector2( 1.2f, 1.1f ), SpriteEffects.None, 0 );

                    batch.DrawString(font, player,
                        new Vector2(namePlate.Left + buffer, ScreenManager.TitleSafeArea.Top), Color.Orange, 0,
                        Vector2.Zero, new Vector2( 1.2f, 1.1f ), SpriteEffects.None, 0 );

                    buffer = 50;
                    int rectanglePointsWidth = GetPointBGWidth();
                    namePlate = new Rectangle( ScreenManager.TitleSafeArea.Right - rectanglePointsWidth - 5 - buffer,
                        namePlate.Bottom, rectanglePointsWidth + 5 + buffer + rightDiff, 60 );
                    batch.Draw(playerBackground, namePlate, Color.White );

                    DrawPoints( );

                    batch.End( );
                }
            }
        }


        /// <summary>
        /// determine the length of the scoreboard string, which affects the
        /// width of the string background texture
        /// </summary>
        private int GetPointBGWidth( )
        {
            int width = 30;
            long points = gameTracker.Points;
            while( points > 9 )
            {
                width += 30;
                points /= 10;
            }
            return width;
        }

        /// <summary>
        /// draws the batter without the bat
        /// </summary>
        private void DrawBatter(  )
        {
            AvatarRenderer renderer = DerbyGame.AvatarManager.Batter.AvatarRenderer;
            renderer.View = DerbyGame.Camera.View;
            renderer.Projection = DerbyGame.Camera.Projection;
            renderer.LightDirection = Vector3.Normalize( new Vector3( 0, -1, -1 ) );
            renderer.World = Matrix.CreateScale( DerbyGame.AvatarManager.Batter.Scale ) *
                Matrix.CreateRotationY( MathHelper.ToRadians(
                    DerbyGame.AvatarManager.Batter.Rotation ) ) *
                Matrix.CreateTranslation( DerbyGame.AvatarManager.Batter.Position);

            IList<Matrix> bones =DerbyGame.AvatarManager.Batter.BoneTransforms;

            renderer.Draw( bones, DerbyGame.AvatarManager.Batter.Expression );
        }

        /// <summary>
        /// draws the batter's celebration animation without the bat
        /// </summary>
        private void DrawBatterCelebration( )
        {
            AvatarRenderer renderer = DerbyGame.AvatarManager.Batter.AvatarRenderer;
            renderer.View = DerbyGame.Camera.View;
            renderer.Projection = DerbyGame.Camera.Projection;
            renderer.LightDirection = Vector3.Normalize( new Vector3( 0, -1, -1 ) );
            renderer.World = Matrix.CreateScale( DerbyGame.AvatarManager.Batter.Scale ) *
                Matrix.CreateRotationY( MathHelper.ToRadians(
                    DerbyGame.AvatarManager.Batter.Rotation ) ) *
                Matrix.CreateTranslation( DerbyGame.AvatarManager.Batter.Position);

            renderer.Draw( DerbyGame.AvatarManager.BatterCelebration.BoneTransforms,
                DerbyGame.AvatarManager.BatterCelebration.Expression );
        }


        /// <summary>
        /// draws the balls representing the outs
        /// </summary>
        private void DrawOuts()
        {
            Vector2 position = new Vector2( ScreenManager.TitleSafeArea.Right - 64, 556 );
            ScreenManager.SpriteBatch.Begin();
            for (int i = 0; i < ChallengeGameTracker.MaxOuts; i++)
            {
                ScreenManager.SpriteBatch.Draw(baseballTexture, position, Color.White);
                if (i < gameTracker.Outs)
                    ScreenManager.SpriteBatch.Draw(outTexture, position, Color.White);

                if (i == 4)
                {
                    //move left
                    position.X -= 64;
                    position.Y = 556;
                }
                else //otherwise up
                    position.Y -= 64;
            }
            ScreenManager.SpriteBatch.End();
        }

        /// <summary>
        /// draws the points on the scoreboard, one digit texture at a time
        /// </summary>
        private void DrawPoints()
        {
            //the distance from the right title safe point and the right edge of the game
            float xSpacing = 12;

            Vector2 position;
            Rectangle scoreboardRect = ScreenManager.TitleSafeArea;
            position = new Vector2( scoreboardRect.Right - xSpacing,
                ScreenManager.TitleSafeArea.Top + ScreenManager.Font.LineSpacing + 2 );

            //this algorithm displays the points, right to left formatting on a digit
            // by digit basis
            long points = gameTracker.PointsDisplay;
            if (points == 0)
            {
                position.X -= (numbers[0].Width - xSpacing);
                ScreenManager.SpriteBatch.Draw( numbers[0], position, Color.White);
            }
            while (points > 0)
            {
                int digit = (int)points % 10;
                position.X -= (numbers[digit].Width -xSpacing);
                ScreenManager.SpriteBatch.Draw( numbers[digit], position, Color.White);
                points /= 10;
            }
        }
    }
}
