// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Net.NetworkSession. System Link only, in memory:
// the sessions created in this process find and join each other, as consoles on one link do; Live
// session types need the online privilege, which local profiles lack. No sockets.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A network game session. A created session hosts; a joined one is linked to its host's, and
    /// packets reach every gamer of the linked sessions. A session ends when its gamers have all
    /// signed out, or when its host leaves.
    /// </summary>
    public sealed class NetworkSession : IDisposable
    {
        #region Fields
        /// <summary>The host sessions open in this process, which Find searches.</summary>
        private static readonly List<NetworkSession> openHosts = new List<NetworkSession>();

        private readonly List<LocalNetworkGamer> localGamers = new List<LocalNetworkGamer>();
        private readonly GamerCollection<LocalNetworkGamer> localGamersView;
        private readonly Queue<NetworkGamer> joinedToReport = new Queue<NetworkGamer>();
        private readonly Queue<NetworkGamer> leftToReport = new Queue<NetworkGamer>();
        private readonly NetworkSessionType sessionType;
        private readonly NetworkSessionProperties sessionProperties;
        private readonly bool isHost;
        /// <summary>The host's session and those joined to it; shared by all of them.</summary>
        private readonly List<NetworkSession> linked;
        private NetworkSessionState sessionState = NetworkSessionState.Lobby;
        private bool hostEnded;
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

        /// <summary>Whether this console hosts the session: it does when it created it.</summary>
        public bool IsHost
        {
            get { return isHost; }
        }

        /// <summary>The gamers of this console in the session.</summary>
        public GamerCollection<LocalNetworkGamer> LocalGamers
        {
            get { return localGamersView; }
        }

        #endregion

        #region Initialization
        private NetworkSession(NetworkSessionType sessionType, NetworkSessionProperties sessionProperties,
            int maxLocalGamers, NetworkSession host)
        {
            this.sessionType = sessionType;
            this.sessionProperties = sessionProperties;
            isHost = host == null;
            linked = isHost ? new List<NetworkSession>() : host.linked;
            localGamersView = new GamerCollection<LocalNetworkGamer>(localGamers);

            foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
            {
                if (localGamers.Count == maxLocalGamers)
                    break;

                LocalNetworkGamer gamer = new LocalNetworkGamer(this, signedInGamer);
                localGamers.Add(gamer);
                joinedToReport.Enqueue(gamer);
            }

            // Each side learns of the other's gamers.
            foreach (NetworkSession other in linked)
            {
                foreach (LocalNetworkGamer gamer in other.localGamers)
                    joinedToReport.Enqueue(gamer.Remote);
                foreach (LocalNetworkGamer gamer in localGamers)
                    other.joinedToReport.Enqueue(gamer.Remote);
            }
            linked.Add(this);
        }

        /// <summary>
        /// Creates and hosts a session holding up to maxLocalGamers of the signed-in gamers.
        /// Online (Live) session types need the online privilege, which local profiles lack.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers,
            int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            CheckCanUse(sessionType);

            NetworkSession session = new NetworkSession(sessionType, sessionProperties, maxLocalGamers, null);
            openHosts.Add(session);
            return session;
        }

        /// <summary>
        /// The open host sessions of the type whose properties match every property set in the
        /// search; a session whose gamers have all signed out is over and is not found.
        /// </summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType,
            int maxLocalGamers, NetworkSessionProperties searchProperties)
        {
            CheckCanUse(sessionType);

            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            foreach (NetworkSession host in openHosts)
            {
                if (host.sessionType == sessionType && host.Matches(searchProperties) &&
                    host.localGamers.Exists(gamer => Gamer.SignedInGamers.Contains(gamer.SignedInGamer)))
                    found.Add(new AvailableNetworkSession(host, maxLocalGamers));
            }
            return new AvailableNetworkSessionCollection(found);
        }

        /// <summary>
        /// The sessions found by BeginFind.
        /// </summary>
        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return (AvailableNetworkSessionCollection)CompletedAsyncResult.End(result);
        }

        /// <summary>
        /// Joins a found session: a client session linked to the host's, holding up to the
        /// searched number of signed-in gamers.
        /// </summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            if (availableSession == null)
                throw new ArgumentNullException("availableSession");

            NetworkSession host = availableSession.Host;
            if (!openHosts.Contains(host))
                throw new NetworkException("The session is no longer available.");
            CheckCanUse(host.sessionType);

            return new NetworkSession(host.sessionType, host.sessionProperties, availableSession.MaxLocalGamers, host);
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

        /// <summary>
        /// Whether every property set in the search has the same value in this session.
        /// </summary>
        private bool Matches(NetworkSessionProperties searchProperties)
        {
            for (int i = 0; i < 8; i++)
            {
                if (searchProperties[i].HasValue && searchProperties[i] != sessionProperties[i])
                    return false;
            }
            return true;
        }
        #endregion

        #region Data
        /// <summary>
        /// Hands a packet to every gamer of the linked sessions: the sender's own session sees
        /// the sender, the others its remote view.
        /// </summary>
        internal void Send(LocalNetworkGamer sender, byte[] packet)
        {
            foreach (NetworkSession session in linked)
            {
                foreach (LocalNetworkGamer gamer in session.localGamers)
                    gamer.Deliver(packet, session == this ? sender : sender.Remote);
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Reports who joined and who left, removes local gamers who signed out (reporting them as
        /// left), and ends the session once none are left or its host has gone.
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

            while (leftToReport.Count > 0)
            {
                NetworkGamer left = leftToReport.Dequeue();
                if (GamerLeft != null)
                    GamerLeft(this, new GamerLeftEventArgs(left));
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

            if (localGamers.Count == 0 || hostEnded)
            {
                sessionState = NetworkSessionState.Ended;
                if (SessionEnded != null)
                    SessionEnded(this, new NetworkSessionEndedEventArgs(hostEnded ?
                        NetworkSessionEndReason.HostEndedSession : NetworkSessionEndReason.ClientSignedOut));
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Leaves the session: its gamers leave the other linked sessions, and a host that leaves
        /// ends the session for them.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
                return;

            isDisposed = true;
            sessionState = NetworkSessionState.Ended;
            openHosts.Remove(this);
            linked.Remove(this);
            foreach (NetworkSession other in linked)
            {
                foreach (LocalNetworkGamer gamer in localGamers)
                    other.leftToReport.Enqueue(gamer.Remote);
                other.hostEnded |= isHost;
            }
        }
        #endregion
    }
}
