using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HomeRunDerby;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HomeRunDerby.Tests
{
    /// <summary>
    /// Runs the game from the start, as Program.Main does, with controller commands, and keeps
    /// what it printed; the game is left undisposed so a test can read its state after quit.
    /// </summary>
    public sealed class GameRun
    {
        public DerbyGame Game;
        public string Output;
        public string Storage;

        public ScreenManager Screens
        {
            get { return Game.Components.OfType<ScreenManager>().First(); }
        }

        public T Screen<T>() where T : GameScreen
        {
            return Screens.GetScreens().OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Runs the commands (one per line); quit is added at the end. A storage folder of its
        /// own unless one is given; every profile signed out first, no storage device chosen yet.
        /// beforeRun, if given, sees the game before it runs (e.g. to add a component).
        /// </summary>
        public static GameRun Start(string commands, string storage = null, Action<DerbyGame> beforeRun = null)
        {
            GameRun run = new GameRun();
            run.Storage = storage ?? Path.Combine(Path.GetTempPath(), "hrd-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XNA_STORAGE", run.Storage);
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
                Profiles.SignOut(i);
            DerbyGame.StorageDevice = null;

            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                GamePad.Commands = new StringReader(commands + "\nquit\n");
                run.Game = new DerbyGame();
                if (beforeRun != null)
                    beforeRun(run.Game);
                run.Game.Run();
            }
            finally
            {
                Console.SetOut(console);
                GamePad.Commands = null;
            }
            run.Output = output.ToString();
            return run;
        }

        /// <summary>
        /// The marketplace stand-in answers unpaid; a test alone sets it to paid (or back).
        /// </summary>
        public static void SetPaid(bool paid)
        {
            typeof(Guide).GetField("isTrialMode", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, !paid);
        }
    }
}
