using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;

namespace CrossSums
{
    /// <summary>
    /// Makes sure the controlling player is signed in: shows the sign-in guide until a profile is
    /// signed in, then raises ProfileSignedIn once and goes away.
    /// </summary>
    class ProfileSignInScreen : GameScreen
    {
        readonly NetworkSessionType sessionType;
        bool signedIn;

        public event EventHandler<EventArgs> ProfileSignedIn;

        public ProfileSignInScreen(NetworkSessionType sessionType)
        {
            this.sessionType = sessionType;
            IsPopup = true;
        }

        public override void LoadContent()
        {
            IsDoneLoading = true;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (signedIn || IsExiting)
                return;

            if (Gamer.SignedInGamers[ControllingPlayer.Value] != null)
            {
                signedIn = true;
                ExitScreen();
                if (ProfileSignedIn != null)
                    ProfileSignedIn(this, EventArgs.Empty);
            }
            else if (!Guide.IsVisible)
            {
                // Only a local session can be played without an online profile.
                Guide.ShowSignIn(1, sessionType != NetworkSessionType.Local);
            }
        }
    }
}
