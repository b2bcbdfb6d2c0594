// Stand-in for XNA 3.1: the small types of Microsoft.Xna.Framework.Net (session types, states,
// properties, found sessions, event args, exceptions).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>Where a session is played.</summary>
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked
    }

    /// <summary>The stage a session is in.</summary>
    public enum NetworkSessionState
    {
        Creating,
        Lobby,
        Playing,
        Ended
    }

    /// <summary>Why a session ended.</summary>
    public enum NetworkSessionEndReason
    {
        ClientSignedOut,
        HostEndedSession,
        RemovedByHost,
        Disconnected
    }

    /// <summary>How a packet is delivered.</summary>
    [Flags]
    public enum SendDataOptions
    {
        None = 0,
        Reliable = 1,
        InOrder = 2,
        ReliableInOrder = Reliable | InOrder,
        Chat = 4
    }

    /// <summary>
    /// Eight optional numbers describing a session, used to create and to search for sessions.
    /// </summary>
    public class NetworkSessionProperties
    {
        private readonly int?[] values = new int?[8];

        /// <summary>The property at the index (0 to 7); null when unset.</summary>
        public int? this[int index]
        {
            get { return values[index]; }
            set { values[index] = value; }
        }
    }

    /// <summary>
    /// A host session found by a search, with the number of local gamers that join it.
    /// </summary>
    public sealed class AvailableNetworkSession
    {
        internal readonly NetworkSession Host;
        internal readonly int MaxLocalGamers;

        internal AvailableNetworkSession(NetworkSession host, int maxLocalGamers)
        {
            Host = host;
            MaxLocalGamers = maxLocalGamers;
        }
    }

    /// <summary>
    /// The sessions a search found.
    /// </summary>
    public sealed class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }

        /// <summary>Releases the search results.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The gamer who joined.</summary>
    public class GamerJoinedEventArgs : EventArgs
    {
        private readonly NetworkGamer gamer;

        public GamerJoinedEventArgs(NetworkGamer gamer)
        {
            this.gamer = gamer;
        }

        public NetworkGamer Gamer
        {
            get { return gamer; }
        }
    }

    /// <summary>The gamer who left.</summary>
    public class GamerLeftEventArgs : EventArgs
    {
        private readonly NetworkGamer gamer;

        public GamerLeftEventArgs(NetworkGamer gamer)
        {
            this.gamer = gamer;
        }

        public NetworkGamer Gamer
        {
            get { return gamer; }
        }
    }

    /// <summary>Why the session ended.</summary>
    public class NetworkSessionEndedEventArgs : EventArgs
    {
        private readonly NetworkSessionEndReason endReason;

        public NetworkSessionEndedEventArgs(NetworkSessionEndReason endReason)
        {
            this.endReason = endReason;
        }

        public NetworkSessionEndReason EndReason
        {
            get { return endReason; }
        }
    }

    /// <summary>Thrown when a network operation fails.</summary>
    public class NetworkException : Exception
    {
        public NetworkException(string message)
            : base(message)
        {
        }
    }
}
