// Stand-in for XNA 3.1 gamer profiles: signs local profiles in and out on the controllers, as the
// controller stand-in's `signin NAME` / `signout` commands ask (not part of XNA).

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Signs local profiles in and out, keeping Gamer.SignedInGamers.
    /// </summary>
    public static class Profiles
    {
        /// <summary>
        /// Signs the profile in on the controller; a different profile already there is signed
        /// out first. Signing in the one already there changes nothing.
        /// </summary>
        public static void SignIn(PlayerIndex index, string gamertag)
        {
            SignedInGamer current = Gamer.SignedInGamers[index];
            if (current != null)
            {
                if (current.Gamertag == gamertag)
                    return;
                SignOut(index);
            }

            SignedInGamer gamer = new SignedInGamer(gamertag, index);
            Gamer.SignedInGamers.Add(gamer);
        }

        /// <summary>
        /// Signs out the profile on the controller, if any.
        /// </summary>
        public static void SignOut(PlayerIndex index)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[index];
            if (gamer == null)
                return;

            Gamer.SignedInGamers.Remove(gamer);
        }
    }
}
