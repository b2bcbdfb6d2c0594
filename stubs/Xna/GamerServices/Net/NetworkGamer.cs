// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Net.NetworkGamer, LocalNetworkGamer and
// GamerCollection (the gamers of a session; with no peers, packets go nowhere).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// A gamer in a network session.
    /// </summary>
    public class NetworkGamer : Gamer
    {
        private readonly bool isHost;

        internal NetworkGamer(string gamertag, bool isHost)
            : base(gamertag)
        {
            this.isHost = isHost;
        }

        /// <summary>Whether the gamer plays on this console.</summary>
        public virtual bool IsLocal
        {
            get { return false; }
        }

        /// <summary>Whether the gamer hosts the session.</summary>
        public bool IsHost
        {
            get { return isHost; }
        }
    }

    /// <summary>
    /// A gamer of this console in a network session. There are no other consoles, so what it
    /// sends reaches nobody and nothing arrives for it.
    /// </summary>
    public sealed class LocalNetworkGamer : NetworkGamer
    {
        private readonly SignedInGamer signedInGamer;

        internal LocalNetworkGamer(SignedInGamer signedInGamer, bool isHost)
            : base(signedInGamer.Gamertag, isHost)
        {
            this.signedInGamer = signedInGamer;
        }

        public override bool IsLocal
        {
            get { return true; }
        }

        /// <summary>The profile playing as this gamer.</summary>
        public SignedInGamer SignedInGamer
        {
            get { return signedInGamer; }
        }

        /// <summary>Whether a packet has arrived: never, with no peers.</summary>
        public bool IsDataAvailable
        {
            get { return false; }
        }

        /// <summary>
        /// Sends the written packet to the session's other consoles (there are none) and empties
        /// the writer for the next packet.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            data.Clear();
        }

        /// <summary>
        /// Reads the next arrived packet into the reader. None ever arrives here.
        /// </summary>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            throw new InvalidOperationException("No network data is available.");
        }
    }

    /// <summary>
    /// The gamers of a session.
    /// </summary>
    public sealed class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection(IList<T> gamers)
            : base(gamers)
        {
        }
    }
}
