/*
 * Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (the Xbox LIVE services), which
 * MonoGame 3.8 does not have. Only the members the game calls are here.
 * - Guide is the marketplace: the game is unpaid (IsTrialMode is true) and ShowMarketplace
 *   completes no purchase. Only test code sets SimulateTrialMode to false.
 * - Nobody is signed in until ShowSignIn, which signs in one local profile, named after the
 *   OS user, at PlayerIndex.One.
 * - The storage device selector completes at once and hands back the one local StorageDevice.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode
    {
        AtMenu, AtMenus, GameOver, Leaderboards, NewHighScore, Paused, SinglePlayer, WatchingCredits
    }

    public static class Guide
    {
        /// <summary>True while the game is unpaid: the marketplace stand-in never sells it.</summary>
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        /// <summary>The stand-in's guide panes complete at once, so none is ever on screen.</summary>
        public static bool IsVisible { get { return false; } }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
                Gamer.SignedInGamers.SignIn(new SignedInGamer(Environment.UserName, PlayerIndex.One));
        }

        /// <summary>Whom the offer was last shown to (null before any), for the tests to see.</summary>
        public static PlayerIndex? MarketplaceShownTo { get; private set; }

        /// <summary>Opens the offer and completes no purchase: the game stays a trial.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            MarketplaceShownTo = player;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return StorageDevice.Local;
        }

        class CompletedResult : IAsyncResult
        {
            public CompletedResult(object state) { AsyncState = state; }
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public abstract class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }
    }

    public class GamerProfile
    {
        /// <summary>Local profiles carry no picture.</summary>
        public Texture2D GamerPicture { get { return null; } }
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return true; } }
    }

    public class SignedInGamer : Gamer
    {
        public SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            Presence = new GamerPresence();
            Privileges = new GamerPrivileges();
        }

        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPresence Presence { get; private set; }
        public GamerPrivileges Privileges { get; private set; }
    }

    public class SignedInGamerCollection
    {
        readonly SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index] { get { return gamers[(int)index]; } }

        public int Count { get { return Array.FindAll(gamers, g => g != null).Length; } }

        internal void SignIn(SignedInGamer gamer)
        {
            gamers[(int)gamer.PlayerIndex] = gamer;
        }
    }
}
