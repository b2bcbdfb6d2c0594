// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.FriendGamer and FriendCollection
// (friends come from Live, so local profiles have none).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A friend of a profile.
    /// </summary>
    public sealed class FriendGamer : Gamer
    {
        internal FriendGamer(string gamertag)
            : base(gamertag)
        {
        }
    }

    /// <summary>
    /// The friends of a profile.
    /// </summary>
    public sealed class FriendCollection : ReadOnlyCollection<FriendGamer>
    {
        internal FriendCollection(IList<FriendGamer> friends)
            : base(friends)
        {
        }
    }
}
