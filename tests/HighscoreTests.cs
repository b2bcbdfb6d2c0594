/*
 * Tests of HighscoreComponent's local board. Each starts the game only to have a Game to build
 * components on. GameRun.Start signs every profile out first, so a test signs in the player it
 * scores for. The first test checks what SetNewScore returns, the best-first order, the
 * HighscoresChanged event and the cap of 20. The second saves through a storage device with
 * ForceSave, reloads into fresh components given the same third argument, and clears the board.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace HomeRunDerby.Tests
{
    public class HighscoreTests
    {
        /// <summary>
        /// The local board's scores, in the order the board gives them.
        /// </summary>
        private static long[] Scores(HighscoreComponent component)
        {
            return component.GetHighscores(LeaderBoardType.Local).Select(s => s.Score).ToArray();
        }

        [Fact]
        public void ScoresAreKeptBestFirstAndReportTheBest()
        {
            GameRun run = GameRun.Start("wait 10");
            HighscoreComponent scores = new HighscoreComponent(run.Game, new NetworkSessionProperties(), "Order");
            List<Highscore> best = new List<Highscore>();
            // Each event's top entry is appended, so best.Last() is the most recent one.
            scores.HighscoresChanged += (sender, top) => best.Add(top);

            // Nobody signed in on the controller: nothing is kept.
            Assert.False(scores.SetNewScore(PlayerIndex.One, 50, string.Empty));
            Assert.Empty(scores.GetHighscores(LeaderBoardType.Local));

            Profiles.SignIn(PlayerIndex.One, "Slugger");
            Assert.True(scores.SetNewScore(PlayerIndex.One, 10, string.Empty));
            Assert.False(scores.SetNewScore(PlayerIndex.One, 5, string.Empty));
            Assert.True(scores.SetNewScore(PlayerIndex.One, 30, string.Empty));
            // SetNewScore returns true only for a new best: 10 comes first and 30 beats 10, while
            // 5 and a second 30 (a tie) do not. All four scores are still kept.
            Assert.False(scores.SetNewScore(PlayerIndex.One, 30, string.Empty));
            Assert.Equal(new long[] { 30, 30, 10, 5 }, Scores(scores));
            Assert.Equal("Slugger", scores.GetHighscores(LeaderBoardType.Local)[0].Gamer);
            Assert.Equal(30, best.Last().Score);

            // A board keeps the 20 best.
            for (int i = 0; i < 20; i++)
                scores.SetNewScore(PlayerIndex.One, 100 + i, string.Empty);
            long[] kept = Scores(scores);
            Assert.Equal(20, kept.Length);
            Assert.Equal(119, kept[0]);
            // Scores 100 to 119 fill the 20 places, 119 first and 100 last, and push out the
            // earlier 30, 30, 10 and 5.
            Assert.Equal(100, kept[19]);
        }

        [Fact]
        public void ScoresSurviveSaveAndClearEmptiesTheBoard()
        {
            GameRun run = GameRun.Start("wait 10");
            StorageDevice device = Guide.EndShowStorageDeviceSelector(
                Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null));
            HighscoreComponent scores = new HighscoreComponent(run.Game, new NetworkSessionProperties(), "Saved");
            // Storage is set before any score, and the scores are saved only by ForceSave.
            scores.Storage = device;
            Profiles.SignIn(PlayerIndex.One, "Slugger");
            scores.SetNewScore(PlayerIndex.One, 12, string.Empty);
            scores.SetNewScore(PlayerIndex.One, 47, "what a game");
            scores.ForceSave();

            HighscoreComponent reloaded = new HighscoreComponent(run.Game, new NetworkSessionProperties(), "Saved");
            Highscore best = null;
            // The handler is subscribed before Storage is set and the board is read, so the event
            // raised with the loaded records is caught.
            reloaded.HighscoresChanged += (sender, top) => best = top;
            reloaded.Storage = device;
            IList<Highscore> board = reloaded.GetHighscores(LeaderBoardType.Local);
            Assert.Equal(new long[] { 47, 12 }, Scores(reloaded));
            Assert.Equal("Slugger", board[0].Gamer);
            Assert.Equal("what a game", board[0].Message);
            // When comes back equal to the saved entry's value.
            Assert.Equal(scores.GetHighscores(LeaderBoardType.Local)[0].When, board[0].When);
            Assert.True(board[0].IsLocal);
            Assert.Equal(47, best.Score);

            // The same records loaded again are not doubled.
            reloaded.Storage = device;
            Assert.Equal(2, reloaded.GetHighscores(LeaderBoardType.Local).Count);

            reloaded.ClearHighscores();
            // Clearing raises the event with null as the top entry.
            Assert.Null(best);
            reloaded.ForceSave();
            HighscoreComponent cleared = new HighscoreComponent(run.Game, new NetworkSessionProperties(), "Saved");
            // A fresh component reading the saved, cleared board gets no entries.
            cleared.Storage = device;
            Assert.Empty(cleared.GetHighscores(LeaderBoardType.Local));
        }
    }
}
