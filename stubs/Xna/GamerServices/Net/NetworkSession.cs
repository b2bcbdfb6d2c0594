// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Net.NetworkSession (no System Link or Live peers:
// finding finds nothing, and a created session holds only the local signed-in gamers).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A network game session. There are no other consoles here, so a session only ever holds
    /// the gamers signed in on this one; it ends when they have all signed out.
    /// </summary>
    public sealed class NetworkSession : IDisposable
    {
        #region Fields
        private readonly List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();
        private readonly GamerCollection<LocalNetworkGamer> localGamersView;
        private readonly Queue<NetworkGamer> joinedToReport = new Queue<NetworkGamer>();
        private NetworkSessionState sessionState = NetworkSessionState.Lobby;
        private bool isDisposed;
        #endregion

        #region Events
        /// <summary>Raised from Update for each gamer that joined, the local ones included.</summary>
        public event EventHandler<GamerJoinedEventArgs> GamerJoined;

        /// <summary>Raised from Update for each gamer that left.</summary>
        public event EventHandler<GamerLeftEventArgs> GamerLeft;

        /// <summary>Raised from Update when the session ends.</summary>
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;
        #endregion

        #region Properties
        /// <summary>Lobby while it runs, Ended once over.</summary>
        public NetworkSessionState SessionState
        {
            get { return sessionState; }
        }

        /// <summary>Whether this console hosts the session: it does, having created it.</summary>
        public bool IsHost
        {
            get { return true; }
        }

        /// <summary>The gamers of this console in the session.</summary>
        public GamerCollection<LocalNetworkGamer> LocalGamers
        {
            get { return localGamersView; }
        }

        #endregion

        #region Initialization
        private NetworkSession()
        {
            localGamersView = new GamerCollection<LocalNetworkGamer>(localGamers);
        }

        /// <summary>
        /// Creates and hosts a session holding up to maxLocalGamers of the signed-in gamers.
        /// Online (Live) session types need the online privilege, which local profiles lack.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers,
            int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            CheckCanUse(sessionType);

            NetworkSession session = new NetworkSession();
            foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
            {
                if (session.localGamers.Count == maxLocalGamers)
                    break;

                LocalNetworkGamer gamer = new LocalNetworkGamer(signedInGamer, session.localGamers.Count == 0);
                session.localGamers.Add(gamer);
                session.joinedToReport.Enqueue(gamer);
            }
            return session;
        }

        /// <summary>
        /// Searches for sessions of other consoles: there are none, so the collection is empty.
        /// </summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType,
            int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            CheckCanUse(sessionType);
            return new AvailableNetworkSessionCollection(new List<AvailableNetworkSession>());
        }

        /// <summary>
        /// The sessions found by BeginFind.
        /// </summary>
        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return (AvailableNetworkSessionCollection)CompletedAsyncResult.End(result);
        }

        /// <summary>
        /// Joins a session found on another console. Find never finds one here.
        /// </summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            if (availableSession == null)
                throw new ArgumentNullException("availableSession");
            throw new NetworkException("The session is not available: there are no other consoles.");
        }

        /// <summary>
        /// The session joined by BeginJoin; throws what joining threw.
        /// </summary>
        public static NetworkSession EndJoin(IAsyncResult result)
        {
            return Join((AvailableNetworkSession)CompletedAsyncResult.End(result));
        }

        /// <summary>
        /// Sessions need a signed-in gamer; Live sessions also need the online privilege.
        /// </summary>
        private static void CheckCanUse(NetworkSessionType sessionType)
        {
            if (Gamer.SignedInGamers.Count == 0)
                throw new InvalidOperationException("A network session needs a signed-in gamer.");

            if (sessionType == NetworkSessionType.PlayerMatch || sessionType == NetworkSessionType.Ranked)
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if (!gamer.Privileges.AllowOnlineSessions)
                        throw new GamerPrivilegeException(gamer.Gamertag + " may not play online sessions.");
                }
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Reports who joined, removes local gamers who signed out (reporting them as left), and
        /// ends the session once none are left.
        /// </summary>
        public void Update()
        {
            if (isDisposed)
                throw new ObjectDisposedException("NetworkSession");
            if (sessionState == NetworkSessionState.Ended)
                return;

            while (joinedToReport.Count > 0)
            {
                NetworkGamer joined = joinedToReport.Dequeue();
                if (GamerJoined != null)
                    GamerJoined(this, new GamerJoinedEventArgs(joined));
            }

            for (int i = localGamers.Count - 1; i >= 0; i--)
            {
                LocalNetworkGamer gamer = localGamers[i];
                if (Gamer.SignedInGamers.Contains(gamer.SignedInGamer))
                    continue;

                localGamers.RemoveAt(i);
                if (GamerLeft != null)
                    GamerLeft(this, new GamerLeftEventArgs(gamer));
            }

            if (localGamers.Count == 0)
            {
                sessionState = NetworkSessionState.Ended;
                if (SessionEnded != null)
                    SessionEnded(this, new NetworkSessionEndedEventArgs(NetworkSessionEndReason.ClientSignedOut));
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Leaves the session.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
            sessionState = NetworkSessionState.Ended;
        }
        #endregion
    }
}
