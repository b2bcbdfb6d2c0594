/*
 * Keeps one online session running for the game. Create registers the session as a game service
 * and adds a component that updates it every frame. The session's join and leave events become
 * on-screen messages when a message display service exists, and its end event records a reason
 * text. When the session reports it has ended, or an update throws a network error, the component
 * unregisters itself, disposes the session, unwinds the screen stack and shows the recorded
 * reason. Other code leaves through the static LeaveSession, optionally after a confirmation box,
 * or tears down silently through KillSession.
 */
using System;
using System.Diagnostics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;

namespace HomeRunDerby
{
    /// <summary>
    /// Helper component implements basic session handling, creating, joining, etc.
    /// </summary>
    class NetworkSessionComponent : GameComponent
    {
        #region Fields

        public const int MaxGamers = 8;
        public const int MaxLocalGamers = 1;

        ScreenManager screenManager;
        NetworkSession networkSession;

        /// <summary>
        /// Looked up from the game services in Initialize; stays null when no such service is
        /// registered.
        /// </summary>
        IMessageDisplay messageDisplay;
        // If we should show messages about players joining and leaving
        bool notifyWhenPlayersJoinOrLeave;
        /// <summary>
        /// Reason text shown after the session is torn down; null or empty means LeaveSession shows
        /// no message box. It is set by the end handler or by a network error in Update.
        /// </summary>
        private string sessionEndMessage;

        #endregion

        #region Properties


        #endregion

        #region Initialzation


        /// <summary>
        /// Constructor.
        /// </summary>
        NetworkSessionComponent(ScreenManager screenManager,
                                NetworkSession networkSession)
            : base(screenManager.Game)
        {
            // The constructor is private, so Create is the only way to build one; the event
            // subscriptions below stay attached for the life of the session.
            this.screenManager = screenManager;
            this.networkSession = networkSession;

            // Hook session events
            networkSession.GamerJoined += GamerJoined;
            networkSession.GamerLeft += GamerLeft;
            networkSession.SessionEnded += NetworkSessionEnded;

        }


        /// <summary>
        /// Creates and adds a new instance of this component.
        /// </summary>
        public static void Create(ScreenManager screenManager,
                                             NetworkSession networkSession)
        {
            // Registering the session lets other code fetch it from Game.Services; LeaveSession
            // and KillSession remove this entry again, and adding a second service of the same
            // type while one is registered throws.
            Game game = screenManager.Game;

            // Store service for easy access.
            game.Services.AddService(typeof(NetworkSession), networkSession);

            game.Components.Add(new NetworkSessionComponent(screenManager, networkSession));
        }


        /// <summary>
        /// Initializes the component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Do we ahve access to a message display?
            messageDisplay = (IMessageDisplay)
                Game.Services.GetService(typeof(IMessageDisplay));

            // Join and leave messages only appear when a display was found; the end handler later
            // clears this so no such messages appear after the session has ended.
            notifyWhenPlayersJoinOrLeave = (messageDisplay != null);
        }


        #endregion

        #region Update


        /// <summary>
        /// Overridden GameComponent.Update() method updates the network
        /// session and checks for incoming packets.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // NetworkSession is null when we are not online.
            if (networkSession == null)
                return;

            // The session must be updated every frame to process its traffic and raise the join,
            // leave and end events handled below; the end is then detected by checking
            // SessionState.
            try
            {
                networkSession.Update();
                if (networkSession.SessionState == NetworkSessionState.Ended)
                {
                    // sessionEndMessage holds whatever reason the end handler recorded, and
                    // LeaveSession shows it.
                    LeaveSession();
                }
            }
            catch (NetworkException e)
            {
                Trace.WriteLine(string.Format("NetworkSession.Update threw {0}: {1}", e, e.Message));


                // Exit the session (sets networkSession to null)...
                sessionEndMessage = "There was an error while accessing the network";
                // The error text replaces any earlier end reason; afterwards networkSession is
                // null and the component is no longer in the game's list.
                LeaveSession();
            }

        }


        #endregion

        #region Event Handlers


        /// <summary>
        /// Shows a friendly message for players joining the game
        /// </summary>
        void GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            // Show a friendly message for players joining the game
            if (notifyWhenPlayersJoinOrLeave)
            {
                messageDisplay.ShowMessage("{0} joined", e.Gamer.Gamertag);
            }
        }

        /// <summary>
        /// Shows a friendly message for players leaving the game
        /// </summary>
        void GamerLeft(object sender, GamerLeftEventArgs e)
        {
            if (notifyWhenPlayersJoinOrLeave)
            {
                messageDisplay.ShowMessage("{0} left", e.Gamer.Gamertag);
            }
        }


        /// <summary>
        /// Handles a notification that the network session has ended.
        /// </summary>
        void NetworkSessionEnded(object sender, NetworkSessionEndedEventArgs e)
        {
            // Maps the end reason to the text LeaveSession will show. A sign-out leaves it null,
            // so no box appears; Disconnected and any reason not listed share the lost-connection
            // text.
            switch (e.EndReason)
            {
                case NetworkSessionEndReason.ClientSignedOut:
                    sessionEndMessage = null;
                    break;
                case NetworkSessionEndReason.HostEndedSession:
                    sessionEndMessage = "Host ended the Session";
                    break;
                case NetworkSessionEndReason.RemovedByHost:
                    sessionEndMessage = "Host kicked you out of the Session";
                    break;
                case NetworkSessionEndReason.Disconnected:
                default:
                    sessionEndMessage = "Lost connection to the Network Session";
                    break;
            }

            // Silences join and leave messages from here on, since the session is over.
            notifyWhenPlayersJoinOrLeave = false;

        }


        /// <summary>
        /// Public API method for leaving the current session.
        /// </summary>
        public static void LeaveSession(ScreenManager screenManager, bool confirmLeave)
        {
            // Acts on the first NetworkSessionComponent in the game's component list, stopping at
            // the break below; with none present the call does nothing.
            foreach (IGameComponent component in screenManager.Game.Components)
            {
                NetworkSessionComponent networkComponent =
                    component as NetworkSessionComponent;

                if (networkComponent != null)
                {
                    if (confirmLeave)
                    {
                        string message;

                        if (networkComponent.networkSession.IsHost)
                            message = "Are you sure you want to end this session?";
                        else
                            message = "Are you sure you want to leave this session?";

                        // The box belongs to Player1; the session is left only if the box is
                        // accepted, and declining leaves everything as it was.
                        MessageBoxScreen messageBox = new MessageBoxScreen(message, DerbyGame.Player1);

                        messageBox.Accepted += delegate(object sender, EventArgs e)
                        {
                            networkComponent.LeaveSession();
                            AudioManager.Instance.PlayNavSound(NavSound.Progress);

                        };


                        screenManager.AddScreen(messageBox);
                    }
                    else
                    {
                        // Without confirmation the session is torn down at once.
                        networkComponent.LeaveSession();
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Public API method for killing the current session.
        /// </summary>
        public static void KillSession(ScreenManager screenManager)
        {
            // Tears the session down like LeaveSession, but shows no message and leaves every
            // screen in place.
            NetworkSessionComponent networkComponent = null;

            foreach (IGameComponent component in screenManager.Game.Components)
            {
                networkComponent =
                    component as NetworkSessionComponent;

                if (networkComponent != null)
                {
                    break;
                }

            }

            if (networkComponent != null)
            {

                // Removing the component first stops the game calling its Update, so nothing uses
                // the session after it is disposed below.
                screenManager.Game.Components.Remove(networkComponent);


                screenManager.Game.Services.RemoveService(typeof(NetworkSession));

                networkComponent.networkSession.Dispose();
                networkComponent.networkSession = null;
            }

        }

        /// <summary>
        /// Internal helper method for leaving the current session.
        /// </summary>
        void LeaveSession()
        {
            // Remove the session from GameComponent list
            Game.Components.Remove(this);


            // Undoes Create in reverse: the component has just left the list, the service entry
            // goes now, then the session is disposed and the field cleared.
            Game.Services.RemoveService(typeof(NetworkSession));


            networkSession.Dispose();
            networkSession = null;

            MessageBoxScreen messageBox;
            // The reason box is built before the screen stack changes and is only pushed at the
            // end, so it sits above whatever screens remain.
            if (!string.IsNullOrEmpty(sessionEndMessage))
            {
                messageBox = new MessageBoxScreen(sessionEndMessage, false, DerbyGame.Player1);
            }
            else
            {
                messageBox = null;
            }

            // Remove all screens above create multi screen

            GameScreen[] screens = screenManager.GetScreens();

            // Searches from the bottom of the stack for the first CreateOrFindSessionScreen; that
            // screen stays and every screen above it exits. For example, with [A,
            // CreateOrFindSessionScreen, B, C] only B and C exit, then the reason box goes on top.
            for (int i = 0; i < screens.Length; i++)
            {
                if (screens[i] is CreateOrFindSessionScreen)
                {

                    for (int j = i + 1; j < screens.Length; j++)
                    {
                        screens[j].ExitScreen();
                    }

                    if (messageBox != null)
                    {
                        screenManager.AddScreen(messageBox);
                    }
                    return;
                }
            }

            // Didn't find anything return to title 

            foreach (GameScreen screen in screens)
                screenManager.RemoveScreen(screen);

            // Show the title screen and the session end message

            screenManager.ShowTitleScreen();

            // Reached only when no CreateOrFindSessionScreen was found: every screen has been
            // removed and the title screen rebuilt, and the box is added after it so it appears
            // above the title.
            if (messageBox != null)
            {
                screenManager.AddScreen(messageBox);
            }
        }
        #endregion
    }
}
