// A plain stand-in for XNA's GamerServices, a sign-in and billing service that MonoGame does not
// have and that is not rebuilt here. It holds only the members the game calls. ShowSignIn signs in
// local profiles (not guests, not signed in to Live). The game stays in trial mode and
// ShowMarketplace buys nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class SignedInGamer
    {
        public bool IsGuest
        {
            get { return false; }
        }

        public bool IsSignedInToLive
        {
            get { return false; }
        }
    }

    public class SignedInGamerCollection
    {
        internal Dictionary<PlayerIndex, SignedInGamer> gamers = new Dictionary<PlayerIndex, SignedInGamer>();

        /// <summary>
        /// Null for a player who has not signed in.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                SignedInGamer gamer;
                gamers.TryGetValue(index, out gamer);
                return gamer;
            }
        }
    }

    public static class Gamer
    {
        static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public static class Guide
    {
        static bool trialMode = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static bool IsTrialMode
        {
            get { return trialMode; }
        }

        /// <summary>
        /// Signs in one local profile on each of the first paneCount players that has none.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (PlayerIndex p = PlayerIndex.One; p < PlayerIndex.One + paneCount; p++)
            {
                if (Gamer.SignedInGamers[p] == null)
                {
                    Gamer.SignedInGamers.gamers[p] = new SignedInGamer();
                }
            }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivilegeException : Exception
    {
    }
}
