// Stand-in for XNA 3.1: Microsoft.Xna.Framework.GamerServices.Guide (the system guide: no UI is
// ever shown; the marketplace answers unpaid, so the game stays in trial mode).
using System;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Where the system's notification pop-ups appear.
    /// </summary>
    public enum NotificationPosition
    {
        TopLeft,
        TopCenter,
        TopRight,
        CenterLeft,
        Center,
        CenterRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>
    /// The system guide. Nothing of it is ever visible here. The marketplace stand-in answers
    /// unpaid: the game is in trial mode and nothing can be bought.
    /// </summary>
    public static class Guide
    {
        #region Fields
        /// <summary>
        /// The licence answer of the marketplace stand-in: unpaid. Nothing in the stand-in changes
        /// it.
        /// </summary>
        private static bool isTrialMode = true;

        private static NotificationPosition notificationPosition = NotificationPosition.BottomCenter;
        #endregion

        #region Properties
        /// <summary>
        /// Whether the game runs as a trial: always, since nothing can be bought here.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return isTrialMode; }
        }

        /// <summary>Whether the guide is on screen: never, here.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>Where notifications pop up.</summary>
        public static NotificationPosition NotificationPosition
        {
            get { return notificationPosition; }
            set { notificationPosition = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Holds back notifications for the given time. There are no notifications here.
        /// </summary>
        public static void DelayNotifications(TimeSpan delay)
        {
        }

        /// <summary>
        /// Opens the sign-in panes. No guide is shown here: profiles are signed in with the
        /// controller stand-in's `signin NAME` command.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// Opens the marketplace for the player. Nothing can be bought here, so nothing happens
        /// and the game stays in trial mode.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Asks the player for a storage device. There is one device, so the selector completes at
        /// once with it: the returned result is complete and the callback has run.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player,
            AsyncCallback callback, object state)
        {
            return CompletedAsyncResult.Complete(StorageDevice.Create(), callback, state);
        }

        /// <summary>
        /// The storage device chosen in the selector.
        /// </summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)CompletedAsyncResult.End(result);
        }
        #endregion
    }
}
