// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.Gamer, SignedInGamer and
// SignedInGamerCollection (local profiles, never signed in to Live).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A player known by a gamertag.
    /// </summary>
    public abstract class Gamer
    {
        #region Fields
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();
        private readonly string gamertag;
        #endregion

        #region Properties
        /// <summary>The gamers signed in on this console, by controller.</summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        /// <summary>The player's name.</summary>
        public string Gamertag
        {
            get { return gamertag; }
        }
        #endregion

        #region Initialization
        internal Gamer(string gamertag)
        {
            this.gamertag = gamertag;
        }
        #endregion
    }

    /// <summary>
    /// A profile signed in on one of the controllers. Profiles here are local: not signed in to
    /// Live, so Live-only privileges are off and there are no friends.
    /// </summary>
    public sealed class SignedInGamer : Gamer
    {
        #region Fields
        private readonly PlayerIndex playerIndex;
        private readonly GamerPrivileges privileges = new GamerPrivileges();
        private readonly GamerPresence presence = new GamerPresence();
        private readonly AvatarDescription avatar = AvatarDescription.CreateRandom();
        #endregion

        #region Properties
        /// <summary>The controller the profile is signed in on.</summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        /// <summary>Whether the profile is signed in to Live: never, here.</summary>
        public bool IsSignedInToLive
        {
            get { return false; }
        }

        /// <summary>What the profile may do.</summary>
        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }

        /// <summary>What the profile shows others it is doing.</summary>
        public GamerPresence Presence
        {
            get { return presence; }
        }

        /// <summary>The profile's avatar, made when it signs in.</summary>
        public AvatarDescription Avatar
        {
            get { return avatar; }
        }
        #endregion

        #region Initialization
        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            this.playerIndex = playerIndex;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The profile's friends: none, since friends come from Live.
        /// </summary>
        public FriendCollection GetFriends()
        {
            return new FriendCollection(new List<FriendGamer>());
        }
        #endregion
    }

    /// <summary>
    /// The signed-in gamers in controller order; indexed by position or by controller.
    /// </summary>
    public sealed class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection()
            : base(new List<SignedInGamer>())
        {
        }

        /// <summary>
        /// The gamer signed in on the controller, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in Items)
                {
                    if (gamer.PlayerIndex == index)
                        return gamer;
                }
                return null;
            }
        }

        /// <summary>
        /// Adds the gamer, keeping controller order.
        /// </summary>
        internal void Add(SignedInGamer gamer)
        {
            int position = 0;
            while (position < Items.Count && Items[position].PlayerIndex < gamer.PlayerIndex)
                position++;
            Items.Insert(position, gamer);
        }

        internal void Remove(SignedInGamer gamer)
        {
            Items.Remove(gamer);
        }
    }
}
