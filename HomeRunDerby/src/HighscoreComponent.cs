/*
 * Keeps the high scores, shared through the static Global. Local records (this console's) live in
 * a text file in a container on the Storage device, one Highscore.Encode() line each; they are read
 * back with Decode when Storage is set and written by ForceSave. SetNewScore adds the signed-in
 * gamer's score. While the component is enabled its Update joins or creates a System Link session
 * with the given search properties and swaps local records with the other consoles in it; records
 * that arrive are kept apart with IsLocal false. Global holds every record known, Friend the
 * received ones of Live friends. When the storage device is found gone, the screen manager's
 * storage disconnected message is shown and the component switches itself off.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace HomeRunDerby
{
    /// <summary>
    /// Highscore table of this console plus the records shared by other consoles.
    /// </summary>
    public class HighscoreComponent : GameComponent
    {
        #region Fields

        /// <summary>
        /// Most records kept on each board.
        /// </summary>
        private const int MaxScores = 20;

        /// <summary>
        /// Seconds between attempts to find or create a session.
        /// </summary>
        private const float SessionRetryTime = 10.0f;

        /// <summary>
        /// Most gamers in a sharing session.
        /// </summary>
        private const int MaxSessionGamers = 31;

        private const string ContainerName = "HomeRunDerby";

        private static HighscoreComponent global;

        private NetworkSessionProperties sessionProperties;
        private string fileName;
        private StorageDevice storage;

        private List<Highscore> localScores = new List<Highscore>();
        private List<Highscore> receivedScores = new List<Highscore>();

        private NetworkSession session;
        private PacketWriter packetWriter = new PacketWriter();
        private PacketReader packetReader = new PacketReader();
        /// <summary>
        /// Set when the local records should go out to the session again: after joining, when
        /// someone joins, and when a local score is added.
        /// </summary>
        private bool sendPending;
        /// <summary>
        /// Seconds left before the next attempt to find or create a session.
        /// </summary>
        private float sessionRetryDelay;

        #endregion

        #region Events

        /// <summary>
        /// Raised whenever a board changes, with the best local record (null if none).
        /// </summary>
        public event HighscoresChanged HighscoresChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The component the game created; there is one per game.
        /// </summary>
        public static HighscoreComponent Global
        {
            get { return global; }
        }

        /// <summary>
        /// What this console is in score sharing, for trace messages: Host, Client or Offline.
        /// </summary>
        public static string HostType
        {
            get
            {
                if (global == null || global.session == null)
                    return "Offline";
                return global.session.IsHost ? "Host" : "Client";
            }
        }

        /// <summary>
        /// The device the local records are kept on. Setting it adds the records saved there.
        /// </summary>
        public StorageDevice Storage
        {
            get { return storage; }
            set
            {
                storage = value;
                Load();
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Creates the component and makes it Global.
        /// </summary>
        /// <param name="game">The game.</param>
        /// <param name="sessionProperties">Properties that mark the sharing sessions.</param>
        /// <param name="name">Name of the file the records are kept in.</param>
        public HighscoreComponent(Game game, NetworkSessionProperties sessionProperties, string name)
            : base(game)
        {
            this.sessionProperties = sessionProperties;
            this.fileName = name + ".txt";
            global = this;
        }

        #endregion

        #region Boards

        /// <summary>
        /// The records of a board, best first: Local holds this console's, Global every record
        /// known (this console's and those received from other consoles), Friend the received
        /// ones of the signed-in gamers' friends. The list is a copy.
        /// </summary>
        public IList<Highscore> GetHighscores(LeaderBoardType type)
        {
            List<Highscore> board = new List<Highscore>();
            switch (type)
            {
                case LeaderBoardType.Local:
                    board.AddRange(localScores);
                    break;
                case LeaderBoardType.Global:
                    board.AddRange(localScores);
                    board.AddRange(receivedScores);
                    board.Sort();
                    break;
                case LeaderBoardType.Friend:
                    List<string> friends = GetFriendNames();
                    foreach (Highscore score in receivedScores)
                    {
                        if (friends.Contains(score.Gamer))
                            board.Add(score);
                    }
                    break;
            }
            return board.AsReadOnly();
        }

        /// <summary>
        /// Gamertags of the friends of the gamers signed in to Live.
        /// </summary>
        private static List<string> GetFriendNames()
        {
            List<string> names = new List<string>();
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (!gamer.IsSignedInToLive)
                    continue;

                try
                {
                    foreach (FriendGamer friend in gamer.GetFriends())
                        names.Add(friend.Gamertag);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("{0}: {1}", HostType, ex.Message));
                }
            }
            return names;
        }

        /// <summary>
        /// Adds a score for the gamer signed in on the given controller.
        /// </summary>
        /// <returns>True if it is the best score on this console.</returns>
        public bool SetNewScore(PlayerIndex player, long points, string message)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
                return false;

            bool isBest = localScores.Count == 0 || points > localScores[0].Score;

            Highscore score = new Highscore();
            score.When = DateTime.Now;
            score.Gamer = gamer.Gamertag;
            score.Score = points;
            score.Message = message;
            score.IsLocal = true;

            AddScore(localScores, score);
            sendPending = true;
            OnHighscoresChanged();

            return isBest;
        }

        /// <summary>
        /// Empties the Local board (ForceSave writes the empty table).
        /// </summary>
        public void ClearHighscores()
        {
            localScores.Clear();
            OnHighscoresChanged();
        }

        /// <summary>
        /// Puts a record into the board in order, drops the worst past MaxScores, and skips a
        /// record the board already holds.
        /// </summary>
        private static bool AddScore(List<Highscore> board, Highscore score)
        {
            foreach (Highscore other in board)
            {
                if (other.When == score.When && other.Score == score.Score &&
                    other.Gamer == score.Gamer)
                    return false;
            }

            board.Add(score);
            board.Sort();
            if (board.Count > MaxScores)
                board.RemoveRange(MaxScores, board.Count - MaxScores);

            return board.Contains(score);
        }

        private void OnHighscoresChanged()
        {
            if (HighscoresChanged != null)
                HighscoresChanged(this, localScores.Count > 0 ? localScores[0] : null);
        }

        #endregion

        #region Storage

        /// <summary>
        /// Writes the Local board to the storage device now.
        /// </summary>
        public void ForceSave()
        {
            if (storage == null)
                return;

            if (!storage.IsConnected)
            {
                StorageLost();
                return;
            }

            try
            {
                using (StorageContainer container = storage.OpenContainer(ContainerName))
                {
                    string path = Path.Combine(container.Path, fileName);
                    using (StreamWriter writer = new StreamWriter(path, false))
                    {
                        foreach (Highscore score in localScores)
                            writer.WriteLine(score.Encode());
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("{0}: {1}", HostType, ex.Message));
            }
        }

        /// <summary>
        /// Adds the records saved on the storage device to the Local board, so scores made
        /// before the device was chosen are kept too.
        /// </summary>
        private void Load()
        {
            if (storage != null && storage.IsConnected)
            {
                try
                {
                    using (StorageContainer container = storage.OpenContainer(ContainerName))
                    {
                        string path = Path.Combine(container.Path, fileName);
                        if (File.Exists(path))
                        {
                            foreach (string line in File.ReadAllLines(path))
                            {
                                Highscore score = new Highscore();
                                if (score.Decode(line))
                                {
                                    score.IsLocal = true;
                                    AddScore(localScores, score);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(string.Format("{0}: {1}", HostType, ex.Message));
                }
            }

            OnHighscoresChanged();
        }

        /// <summary>
        /// The storage device went away: forget it, stop sharing and tell the player.
        /// </summary>
        private void StorageLost()
        {
            storage = null;
            Enabled = false;

            foreach (IGameComponent component in Game.Components)
            {
                ScreenManager screenManager = component as ScreenManager;
                if (screenManager != null)
                {
                    screenManager.ShowStorageDeviceDisconnected();
                    break;
                }
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Checks the storage device, then keeps a sharing session going and swaps records
        /// through it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (storage != null && !storage.IsConnected)
            {
                StorageLost();
                return;
            }

            if (session == null)
            {
                sessionRetryDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (sessionRetryDelay <= 0)
                {
                    sessionRetryDelay = SessionRetryTime;
                    StartSession();
                }
                return;
            }

            try
            {
                session.Update();
                if (session.SessionState == NetworkSessionState.Ended)
                {
                    LeaveSession();
                    return;
                }

                ReceiveScores();
                if (sendPending)
                    SendScores();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("{0}: {1}", HostType, ex.Message));
                LeaveSession();
            }
        }

        /// <summary>
        /// Leaves the sharing session when the component is switched off.
        /// </summary>
        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            base.OnEnabledChanged(sender, args);

            if (!Enabled)
                LeaveSession();
            else
                sessionRetryDelay = 0;
        }

        /// <summary>
        /// Joins a sharing session of another console or, when there is none, starts one.
        /// A session needs a signed-in gamer.
        /// </summary>
        private void StartSession()
        {
            if (Gamer.SignedInGamers.Count == 0)
                return;

            try
            {
                AvailableNetworkSessionCollection available = NetworkSession.Find(
                    NetworkSessionType.SystemLink, 1, sessionProperties);

                if (available.Count > 0)
                    session = NetworkSession.Join(available[0]);
                else
                    session = NetworkSession.Create(NetworkSessionType.SystemLink, 1,
                        MaxSessionGamers, 0, sessionProperties);

                session.GamerJoined += session_GamerJoined;
                sendPending = true;
                Trace.WriteLine(string.Format("{0}: sharing highscores", HostType));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("{0}: {1}", HostType, ex.Message));
                session = null;
            }
        }

        private void LeaveSession()
        {
            if (session == null)
                return;

            session.GamerJoined -= session_GamerJoined;
            session.Dispose();
            session = null;
            sessionRetryDelay = SessionRetryTime;
        }

        void session_GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            if (!e.Gamer.IsLocal)
                sendPending = true;
        }

        /// <summary>
        /// Sends the Local board to every gamer in the session: a count, then the records.
        /// </summary>
        private void SendScores()
        {
            if (session.LocalGamers.Count == 0)
                return;

            packetWriter.Write(localScores.Count);
            foreach (Highscore score in localScores)
                score.Write(packetWriter);

            session.LocalGamers[0].SendData(packetWriter, SendDataOptions.ReliableInOrder);
            sendPending = false;
        }

        /// <summary>
        /// Reads the records other consoles sent and keeps them as received.
        /// </summary>
        private void ReceiveScores()
        {
            bool changed = false;

            foreach (LocalNetworkGamer gamer in session.LocalGamers)
            {
                while (gamer.IsDataAvailable)
                {
                    NetworkGamer sender;
                    gamer.ReceiveData(packetReader, out sender);

                    // Our own packets come back to us too.
                    if (sender == null || sender.IsLocal)
                        continue;

                    int count = packetReader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        Highscore score = new Highscore();
                        if (!score.Read(packetReader))
                            break;

                        score.IsLocal = false;
                        if (AddScore(receivedScores, score))
                            changed = true;
                    }
                }
            }

            if (changed)
                OnHighscoresChanged();
        }

        #endregion
    }
}
