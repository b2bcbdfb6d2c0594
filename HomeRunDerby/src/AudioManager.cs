/*
 * A single game component loads the game's sound effects and plays them along with its background
 * music, using XNA SoundEffect and MediaPlayer. Initialize creates the one instance and adds it to
 * the game's components, so the game calls Update each frame. PreLoadSoundFX must run before the
 * play and stop methods, because they use the fields it loads. Update drives two fades:
 * FadeIntoNewSong starts a theme fade that lowers the music over fadeTime and then restarts the
 * title theme at its earlier volume, and PlayQuietCrowd starts a three-second fade that stops the
 * music and restores its volume. One-shot effects play at soundFXVolume plus a per-effect offset,
 * clamped to 0..1, while looped sounds use SoundEffectInstance objects whose state is checked
 * before they are played or stopped.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// The constructor is private, so the only instance is the one Initialize stores in the static
    /// field and Instance returns.
    /// </summary>
    public class AudioManager : GameComponent
    {
        /// <summary>
        /// On while a theme fade is running; Update advances the fade only in this state, and
        /// PlayTitleTheme sets it back to Off.
        /// </summary>
        internal enum FadeMode
        {
            On,
            Off
        }
        
        /// <summary>
        /// Set by Initialize; it is null until then and replaced if Initialize is called again.
        /// </summary>
        static AudioManager audioManager;

        /// <summary>
        /// Base volume for all effects; the SoundFXVolume setter keeps it within 0..1.
        /// </summary>
        float soundFXVolume = 1.0f;

        #region TimedChange from on game
        //-*- TimedChange from OnGame -*-
        private float originalMusicVolume;
        /// <summary>
        /// Set by PlayQuietCrowd and cleared by Update once three seconds of game time have passed.
        /// </summary>
        private bool fadeOutMusic = false;
        /// <summary>
        /// Seconds since the crowd-triggered fade began; kept apart from fadeElapsedTime, which
        /// times the theme fade.
        /// </summary>
        private float elapsedFadeTime;
        //-*- End TimedChange -*-
        #endregion

        #region Nav SoundEffects

        SoundEffect navClick;
        SoundEffect navError;
        SoundEffect navProgress;
        SoundEffect navRollover;
        SoundEffect navAwesome;
        SoundEffect navAwesome2;
        SoundEffect navUnlock;

        #endregion

        #region In Game SoundEffects vars

        SoundEffect hitWeak;
        SoundEffect hitMedium;
        SoundEffect hitStrong;
        SoundEffect whoosh0;
        SoundEffect explos1;
        SoundEffect explos2;
        SoundEffect explos3;
        SoundEffect explos4;
        SoundEffect scoreboardSmash1;
        SoundEffect scoreboardSmash2;
        SoundEffect pitchFast;
        SoundEffect pitchRegular;
        SoundEffect pitchSlow;
        SoundEffect crowdOH;
        SoundEffect boo;
        SoundEffect cheer1;
        SoundEffect cheer2;
        SoundEffect cheer3;
        SoundEffect cheer4;
        SoundEffect cheer5;
        SoundEffect cheer6;
        SoundEffect cheer7;

        #endregion

        #region Background SoundEffects vars

        /// <summary>
        /// Instances rather than SoundEffects, so these sounds can loop, resume and stop;
        /// PreLoadSoundFX sets crowdQuiet and pointsLooped to loop.
        /// </summary>
        SoundEffectInstance crowdQuiet;
        SoundEffectInstance points;
        SoundEffectInstance pointsLooped;


        #endregion

        #region Music Theme Fade stuff

        /// <summary>
        /// Separate ContentManager used only for songs, so PlayTitleTheme can unload the previous
        /// song without touching the effects held by Game.Content.
        /// </summary>
        ContentManager themeContent = null;
        /// <summary>
        /// Real seconds played of the current song and its length; Update compares them to set
        /// changeSong one second before the song ends.
        /// </summary>
        float elapsedActiveSong = 0;
        float activeSongTime = 0;
        ThemeMusic currentTheme = ThemeMusic.Regular;
        public static AudioManager Instance
        {
            get
            {
                return audioManager;
            }
        }

        FadeMode fadeMode = FadeMode.Off;

        /// <summary>
        /// The theme fade lasts this many seconds of game time and starts from preFadeVolume.
        /// </summary>
        float fadeTime = 4f;
        float preFadeVolume;
        float fadeElapsedTime = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the music volume.
        /// </summary>
        /// <value>The music volume.</value>
        /// 
        public float MusicVolume
        {
            get
            {
                return MediaPlayer.Volume;
            }
            set
            {
                // Out-of-range values are clamped, so 1.5 gives full volume and -0.2 mutes.
                MediaPlayer.Volume = MathHelper.Clamp(value, 0.0f, 1.0f);
            }
        }

        /// <summary>
        /// Starts true so the first FadeIntoNewSong can fade; a fade request clears it, and Update
        /// sets it again near the end of the song.
        /// </summary>
        bool changeSong = true;

        public float SoundFXVolume
        {
            get
            {
                return soundFXVolume;
            }
            set
            {
                soundFXVolume = MathHelper.Clamp(value, 0.0f, 1.0f);
                // Only a crowd loop that is playing picks up the new volume at once; a stopped
                // loop gets it on its next start in PlayQuietCrowd.
                if (crowdQuiet != null && crowdQuiet.State == SoundState.Playing)
                    crowdQuiet.Volume = soundFXVolume;
            }
        }

        #endregion

        private AudioManager(Game game)
            : base(game)
        {
            themeContent = new ContentManager(game.Services, "Content");
        }

        public void PreLoadSoundFX()
        {
            hitWeak = Game.Content.Load<SoundEffect>(@"Audio/FX/hitWeak");
            hitMedium = Game.Content.Load<SoundEffect>(@"Audio/FX/hitMedium");
            hitStrong = Game.Content.Load<SoundEffect>(@"Audio/FX/hitStrong");
            whoosh0 = Game.Content.Load<SoundEffect>(@"Audio/FX/whoosh0");
            
            explos1 = Game.Content.Load<SoundEffect>(@"Audio/FX/explo1");
            explos2 = Game.Content.Load<SoundEffect>(@"Audio/FX/explo2");
            explos3 = Game.Content.Load<SoundEffect>(@"Audio/FX/explo3");
            explos4 = Game.Content.Load<SoundEffect>(@"Audio/FX/explo4");
            
            scoreboardSmash1 = Game.Content.Load<SoundEffect>(@"Audio/FX/scoreboardSmash1");
            scoreboardSmash2 = Game.Content.Load<SoundEffect>(@"Audio/FX/scoreboardSmash2");
            
            pitchFast = Game.Content.Load<SoundEffect>(@"Audio/FX/pitchFast");
            pitchRegular = Game.Content.Load<SoundEffect>(@"Audio/FX/pitchRegular");
            pitchSlow = Game.Content.Load<SoundEffect>(@"Audio/FX/pitchSlow");
            crowdOH = Game.Content.Load<SoundEffect>(@"Audio/FX/crowdOH");
            cheer1 = Game.Content.Load<SoundEffect>(@"Audio/FX/cheer1");
            cheer2 = Game.Content.Load<SoundEffect>(@"Audio/FX/cheer2");
            cheer3 = Game.Content.Load<SoundEffect>(@"Audio/FX/cheer3");
            cheer4 = Game.Content.Load<SoundEffect>(@"Audio/FX/cheer4");
            cheer5 = Game.Content.Load<SoundEffect>(@"Audio/FX/cheer5");
            cheer6 = Game.Content.Load<SoundEffect>(@"Audio/FX/cheer6");
            cheer7 = Game.Content.Load<SoundEffect>(@"Audio/FX/cheer7");
            boo = Game.Content.Load<SoundEffect>(@"Audio/FX/boo");
            
            crowdQuiet = Game.Content.Load<SoundEffect>(@"Audio/FX/crowdQuiet").CreateInstance();
            crowdQuiet.IsLooped = true;
            points = Game.Content.Load<SoundEffect>(@"Audio/FX/congrats").CreateInstance();
            // The congrats sound gets two instances, so a one-shot play and a looped play run
            // independently.
            pointsLooped = Game.Content.Load<SoundEffect>(@"Audio/FX/congrats").CreateInstance();
            pointsLooped.IsLooped = true;

            navAwesome = Game.Content.Load<SoundEffect>(@"Audio/FX/navAwesome");
            navRollover = Game.Content.Load<SoundEffect>(@"Audio/FX/navRollover");
            navError = Game.Content.Load<SoundEffect>(@"Audio/FX/navError");
            navProgress = Game.Content.Load<SoundEffect>(@"Audio/FX/navProgress");
            navClick = Game.Content.Load<SoundEffect>(@"Audio/FX/navClick");
        }

        /// <summary>
        /// Initializes the specified game.
        /// </summary>
        /// <param name="game">The game.</param>
        public static void Initialize(Game game)
        {
            // Adding the instance to Components is what makes the game call Update on it.
            audioManager = new AudioManager(game);

            if (game != null)
                game.Components.Add(audioManager);
        }

        public override void Update(GameTime gameTime)
        {
            #region THEME FADE CODE
            // Example: with fadeTime 4 and preFadeVolume 0.8, after 1 second the volume is
            // Lerp(0.8, 0, 0.25) = 0.6; at 4 seconds PlayTitleTheme restarts the theme and puts
            // the volume back to 0.8.
            if (fadeMode == FadeMode.On)
            {
                fadeElapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (fadeElapsedTime >= fadeTime)
                {
                    // PlayTitleTheme sees fadeMode On, restores preFadeVolume and turns the fade
                    // off, so this branch runs once per fade.
                    PlayTitleTheme(true);
                }
                else
                {
                    float percentage = fadeElapsedTime / fadeTime;
                    MediaPlayer.Volume = MathHelper.Lerp(preFadeVolume, 0, percentage);
                }
            }

            // Counts real time, not game time, and only while the game controls the media player.
            // Example: a 120-second song sets changeSong after 119 counted seconds, which lets the
            // next FadeIntoNewSong start a fade.
            if (!changeSong)
            {
                if (MediaPlayer.GameHasControl)
                {
                    elapsedActiveSong += (float)gameTime.ElapsedRealTime.TotalSeconds;
                    if (elapsedActiveSong >= (activeSongTime - 1.0f))
                    {
                        changeSong = true;
                    }
                }

            }
            #endregion

            #region Ongame fade code

            //-*- Event Fading Music and Overall Timing -*-
            if (fadeOutMusic == true)
            {
                this.elapsedFadeTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Example: with originalMusicVolume 0.9, the volume is 0.45 at 1.5 seconds; at 3
                // seconds the music stops and the volume goes back to 0.9, so the next song plays
                // at the earlier level.
                if (elapsedFadeTime >= 3.0f)
                {
                    if (MediaPlayer.GameHasControl)
                    {
                        MediaPlayer.Stop();
                        this.MusicVolume = originalMusicVolume;
                    }
                    // Cleared whether or not the game has media control, so this fade ends after
                    // three seconds either way.
                    fadeOutMusic = false;
                }
                else
                {
                    if (MediaPlayer.GameHasControl)
                        this.MusicVolume = MathHelper.Lerp(originalMusicVolume, 0.0f, 
                            (this.elapsedFadeTime / 3.0f));
                }
            }

            #endregion


            base.Update(gameTime);
        }

        public void RegisterEvents()
        {
        }

        void MediaPlayer_ActiveSongChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Allows at most one fade per song. The flag is cleared before the volume and state
        /// checks, so a call that returns early because the volume is below 0.1 or the player is
        /// not playing still waits until Update sets changeSong again.
        /// </summary>
        public void FadeIntoNewSong()
        {
            if (!changeSong)
                return;

            changeSong = false;

            if (MediaPlayer.Volume < .1f)
                return;

            if (MediaPlayer.GameHasControl && MediaPlayer.State == MediaState.Playing)
            {
                fadeMode = FadeMode.On;
                // Saved so that PlayTitleTheme can restore it once the fade has reached silence.
                preFadeVolume = MediaPlayer.Volume;
                fadeElapsedTime = 0;
            }
        }

        public void PlayTitleTheme(bool random)
        {
            // Unloading first means themeContent holds only the song about to play.
            themeContent.Unload();

            currentTheme = ThemeMusic.Regular;

            Song song = themeContent.Load<Song>(@"Audio/morningglory60");

            MediaPlayer.Play(song);
            elapsedActiveSong = 0;
            // The song's length feeds the end-of-song check in Update.
            activeSongTime = (float)song.Duration.TotalSeconds;

            MediaPlayer.IsRepeating = false;

            // Volume is restored only when the call comes from a running fade; a direct call keeps
            // the current volume.
            if (fadeMode == FadeMode.On)
            {
                MediaPlayer.Volume = preFadeVolume;
                fadeMode = FadeMode.Off;
            }
        }

        /// <summary>
        /// Starts the crowd loop at the effect volume, or resumes it when it is not stopped. Then,
        /// if the game controls media, it starts the three-second music fade that Update carries
        /// out.
        /// </summary>
        public void PlayQuietCrowd()
        {
            float crowdVol = soundFXVolume;
            crowdVol = MathHelper.Clamp(crowdVol, 0.0f, 1.0f);
            // Volume is set only when starting from Stopped; a resumed loop keeps the volume it
            // already had.
            if (crowdQuiet.State == SoundState.Stopped)
            {
                crowdQuiet.Volume = crowdVol;
                crowdQuiet.Play();
            }
            else
                crowdQuiet.Resume();

            if (MediaPlayer.GameHasControl == true)
            {
                // Captured so that Update can fade from it and restore it after stopping the
                // music.
                this.originalMusicVolume = this.MusicVolume;

                // -*- Start Fading Out the Music -*-
                this.elapsedFadeTime = 0.0f;
                this.fadeOutMusic = true;
            }
        }

        /// <summary>
        /// Stops the crowd loop only if it is playing; a paused loop stays paused, and the music is
        /// not restarted here.
        /// </summary>
        public void EndQuietCrowds()
        {
            if (crowdQuiet != null)
            {
                if(crowdQuiet.State == SoundState.Playing)
                    crowdQuiet.Stop();
            }

            
        }

        public void PlayCheer()
        {
            int rnd = DerbyGame.Random.Next(1, 1000);
            // rnd is positive, so the remainder by 7 falls in 0..6 and picks one of the seven
            // cheers.
            int r = rnd % 7;

            switch (r)
            {
                case 0:
                    cheer1.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case 1:
                    cheer2.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case 2:
                    cheer3.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case 3:
                    cheer4.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case 4:
                    cheer5.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case 5:
                    cheer6.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case 6:
                    cheer7.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                default:
                    cheer2.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
            }
        }

        public void PlayPointSound(bool loop)
        {
            float pointVol = soundFXVolume;
            // The point sound plays 0.275 below the effect volume, so 1.0 gives 0.725 and any
            // volume of 0.275 or less gives silence.
            pointVol = MathHelper.Clamp(pointVol - 0.275f, 0.0f, 1.0f);
            // A looped request does nothing unless the loop is stopped, so repeated calls don't
            // restart it; the one-shot instance is played again on every call.
            if (loop)
            {
                if (pointsLooped.State == SoundState.Stopped)
                {
                    pointsLooped.Volume = pointVol;
                    pointsLooped.Play();
                }
            }
            else
            {
               
                points.Volume = pointVol;
                points.Play();
            }
        }

        /// <summary>
        /// Stops the looped point sound only; the one-shot instance is left to finish.
        /// </summary>
        public void EndPoints()
        {
            if (pointsLooped.State == SoundState.Playing)
                pointsLooped.Stop();
        }

        /// <summary>
        /// Plays the sound effect.
        /// </summary>
        /// <param name="soundEffect">The sound effect.</param>
        public void PlaySoundEffect(SoundFX soundEffect)
        {
            soundFXVolume = MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f);

            // Offsets per effect: weak hit -0.35, medium hit +0.1, strong hit -0.15, whoosh -0.3,
            // and all others unchanged. The three hit sounds are skipped entirely at volume 0.
            switch (soundEffect)
            {
                case SoundFX.HitWeak:
                    // Example: at volume 0.3 the weak hit plays at 0 while the medium hit plays at
                    // 0.4.
                    if (soundFXVolume > 0) hitWeak.Play(MathHelper.Clamp(soundFXVolume - .35f, 0.0f, 1.0f),0.0f,0.0f);
                    break;
                case SoundFX.HitMedium:
                    if (soundFXVolume > 0) hitMedium.Play(MathHelper.Clamp(soundFXVolume + .1f, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.HitStrong:
                    if (soundFXVolume > 0) hitStrong.Play(MathHelper.Clamp(soundFXVolume - .15f, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.Whoosh0:
                    whoosh0.Play(MathHelper.Clamp(soundFXVolume-.3f, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.Explos1:
                    explos1.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.Explos2:
                    explos2.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.Explos3:
                    explos3.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.Explos4:
                    explos4.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.ScoreboardSmash1:
                    scoreboardSmash1.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.ScoreboardSmash2:
                    scoreboardSmash2.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.PitchFast:
                    pitchFast.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.PitchRegular:
                    pitchRegular.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.PitchSlow:
                    pitchSlow.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.CrowdOH:
                    crowdOH.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.Boo:
                    boo.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                // CheerClap and CheerLoud reuse the fourth and second cheer assets.
                case SoundFX.CheerClap:
                    cheer4.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case SoundFX.CheerLoud:
                    cheer2.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
            }
        }

        public void PlayNavSound(NavSound navSound)
        {
            switch (navSound)
            {
                case NavSound.Click:
                    navClick.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case NavSound.Error:
                    navError.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case NavSound.Progress:
                    navProgress.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case NavSound.Rollover:
                    // Rollover plays 0.2 below the effect volume, so it is silent at 0.2 or less;
                    // the other menu sounds use the effect volume unchanged.
                    navRollover.Play(MathHelper.Clamp(soundFXVolume - .2f, 0.0f, 1.0f), 0.0f, 0.0f);
                    break;
                case NavSound.Awesome:
                    navAwesome.Play(MathHelper.Clamp(soundFXVolume, 0.0f, 1.0f), 0.0f, 0.0f);

                    break;
                case NavSound.Awesome2:
                case NavSound.Unlock:
                    break;
            }
        }
        /// <summary>
        /// Disposes only the song ContentManager; effects loaded through Game.Content stay with the
        /// game's own manager.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                themeContent.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
