// Stand-in for XNA 3.1: Microsoft.Xna.Framework.Net.NetworkGamer, LocalNetworkGamer and
// GamerCollection (the gamers of a session; packets go to the gamers of the linked sessions).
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
        internal NetworkGamer(string gamertag)
            : base(gamertag)
        {
        }

        /// <summary>Whether the gamer plays on this console.</summary>
        public virtual bool IsLocal
        {
            get { return false; }
        }
    }

    /// <summary>
    /// A gamer of this console in a network session. The other linked sessions see it as its
    /// Remote gamer; what it is sent waits in order until it is received.
    /// </summary>
    public sealed class LocalNetworkGamer : NetworkGamer
    {
        private readonly NetworkSession session;
        private readonly SignedInGamer signedInGamer;
        private readonly NetworkGamer remote;
        private readonly Queue<KeyValuePair<byte[], NetworkGamer>> arrived = new Queue<KeyValuePair<byte[], NetworkGamer>>();

        internal LocalNetworkGamer(NetworkSession session, SignedInGamer signedInGamer)
            : base(signedInGamer.Gamertag)
        {
            this.session = session;
            this.signedInGamer = signedInGamer;
            remote = new NetworkGamer(signedInGamer.Gamertag);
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

        /// <summary>This gamer as the other consoles' sessions see it.</summary>
        internal NetworkGamer Remote
        {
            get { return remote; }
        }

        /// <summary>Whether a packet has arrived.</summary>
        public bool IsDataAvailable
        {
            get { return arrived.Count > 0; }
        }

        /// <summary>
        /// Sends the written packet to every gamer of the session, this one included, and
        /// empties the writer for the next packet.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            session.Send(this, data.ToArray());
            data.Clear();
        }

        /// <summary>
        /// Reads the next arrived packet into the reader.
        /// </summary>
        /// <returns>The packet's length in bytes.</returns>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            if (arrived.Count == 0)
                throw new InvalidOperationException("No network data is available.");

            KeyValuePair<byte[], NetworkGamer> packet = arrived.Dequeue();
            data.Load(packet.Key);
            sender = packet.Value;
            return packet.Key.Length;
        }

        internal void Deliver(byte[] packet, NetworkGamer sender)
        {
            arrived.Enqueue(new KeyValuePair<byte[], NetworkGamer>(packet, sender));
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
