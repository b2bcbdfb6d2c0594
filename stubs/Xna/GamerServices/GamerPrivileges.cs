// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.GamerPrivileges,
// GamerPrivilegeSetting and GamerPrivilegeException (local profiles: Live privileges off).
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Whether a privilege is allowed for everyone, for friends only, or not at all.
    /// </summary>
    public enum GamerPrivilegeSetting
    {
        Blocked,
        Everyone,
        FriendsOnly
    }

    /// <summary>
    /// What a profile may do. These are Live privileges and the stand-in's profiles are local, so
    /// every one is off.
    /// </summary>
    public sealed class GamerPrivileges
    {
        internal GamerPrivileges()
        {
        }

        /// <summary>Buying from the marketplace: off.</summary>
        public bool AllowPurchaseContent
        {
            get { return false; }
        }

        /// <summary>Playing in online sessions: off.</summary>
        public bool AllowOnlineSessions
        {
            get { return false; }
        }

        /// <summary>Trading content: off.</summary>
        public bool AllowTradeContent
        {
            get { return false; }
        }

        /// <summary>Voice and text chat: blocked.</summary>
        public GamerPrivilegeSetting AllowCommunication
        {
            get { return GamerPrivilegeSetting.Blocked; }
        }

        /// <summary>Viewing other profiles: blocked.</summary>
        public GamerPrivilegeSetting AllowProfileViewing
        {
            get { return GamerPrivilegeSetting.Blocked; }
        }

        /// <summary>Content made by other players: blocked.</summary>
        public GamerPrivilegeSetting AllowUserCreatedContent
        {
            get { return GamerPrivilegeSetting.Blocked; }
        }
    }

    /// <summary>
    /// Thrown when a profile lacks the privilege an operation needs.
    /// </summary>
    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException(string message)
            : base(message)
        {
        }
    }
}
