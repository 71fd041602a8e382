using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace CrossSums
{
    /// <summary>
    /// Ties the current network session to the game: it is the game component that owns the
    /// session, and the session is registered as the game's NetworkSession service while it lasts.
    /// </summary>
    class NetworkSessionComponent : GameComponent
    {
        public delegate void LeaveDelegate();

        readonly NetworkSession networkSession;

        NetworkSessionComponent(Game game, NetworkSession networkSession)
            : base(game)
        {
            this.networkSession = networkSession;
        }

        /// <summary>Hooks a new session up to the game.</summary>
        public static void Create(ScreenManager screenManager, NetworkSession networkSession)
        {
            Game game = screenManager.Game;
            game.Services.AddService(typeof(NetworkSession), networkSession);
            game.Components.Add(new NetworkSessionComponent(game, networkSession));
        }

        /// <summary>The gamers who take part: every signed-in profile for a local session, else only the controlling one.</summary>
        public static IEnumerable<SignedInGamer> ChooseGamers(NetworkSessionType sessionType, PlayerIndex playerIndex)
        {
            List<SignedInGamer> gamers = new List<SignedInGamer>();
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                SignedInGamer gamer = Gamer.SignedInGamers[index];
                if (gamer != null && (sessionType == NetworkSessionType.Local || index == playerIndex))
                    gamers.Add(gamer);
            }
            return gamers;
        }

        /// <summary>Ends the current session, if there is one, and then calls leave.</summary>
        public static void LeaveSessionWithoutConfirmation(ScreenManager screenManager, PlayerIndex playerIndex, LeaveDelegate leave)
        {
            foreach (IGameComponent component in screenManager.Game.Components)
            {
                NetworkSessionComponent sessionComponent = component as NetworkSessionComponent;
                if (sessionComponent != null)
                {
                    sessionComponent.Dispose();
                    break;
                }
            }
            leave();
        }

        /// <summary>An invitation cannot be followed: this build has no network to join it through.</summary>
        public static void InviteAccepted(ScreenManager screenManager, InviteAcceptedEventArgs e)
        {
            screenManager.AddScreen(new NetworkErrorScreen(new NetworkNotAvailableException()), e.Gamer.PlayerIndex);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Game.Components.Remove(this);
                Game.Services.RemoveService(typeof(NetworkSession));
                networkSession.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
