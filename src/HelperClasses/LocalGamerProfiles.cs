/*
 * Keeps track of the local player's gamer profile. ShowSignIn asks the guide to sign player one in
 * and runs the given callback once, on the first update that finds a gamer signed in; when one is
 * already signed in, that is the next update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Seltano.HelperClasses
{
    public class LocalGamerProfiles : GameComponent
    {
        private Action signedInCallback;
        private int playerScore;

        public LocalGamerProfiles(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// The gamertag of player one, or "--" while nobody is signed in.
        /// </summary>
        public string GamerTag
        {
            get
            {
                SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.One];
                return gamer != null ? gamer.Gamertag : "--";
            }
        }

        public void ShowSignIn(Action callback)
        {
            signedInCallback = callback;
            if (Gamer.SignedInGamers[PlayerIndex.One] == null && !Guide.IsVisible)
            {
                Guide.ShowSignIn(1, false);
            }
        }

        public void SetPlayerScore(int score)
        {
            playerScore = score;
        }

        public override void Update(GameTime gameTime)
        {
            if (signedInCallback != null && Gamer.SignedInGamers[PlayerIndex.One] != null)
            {
                Action callback = signedInCallback;
                signedInCallback = null;
                callback();
            }
            base.Update(gameTime);
        }
    }
}
