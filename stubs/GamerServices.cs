// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, the guide
// and the marketplace), which MonoGame does not have. A local profile is signed in for
// PlayerIndex.One when the sign-in guide is shown; the marketplace is not available, and the
// game always runs as a trial unless test code sets SimulateTrialMode to false.
using System;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode
    {
        None,
        UsingMenus,
        WatchingCredits,
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class SignedInGamer
    {
        public SignedInGamer(string gamertag, PlayerIndex playerIndex)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            Presence = new GamerPresence();
        }

        public string Gamertag { get; private set; }
        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPresence Presence { get; private set; }

        /// <summary>Raised when a profile signs out; the local profile here stays signed in.</summary>
        public static event EventHandler<SignedOutEventArgs> SignedOut;
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedOutEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedInGamerCollection
    {
        private readonly SignedInGamer[] gamers = new SignedInGamer[4];

        /// <summary>The gamer signed in on that controller, or null.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
        }

        internal void SignIn(SignedInGamer gamer)
        {
            gamers[(int)gamer.PlayerIndex] = gamer;
        }
    }

    public static class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException(string message) : base(message) { }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        /// <summary>Billing stand-in: the game is unpaid. Only test code sets this to false.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>The guide never stays on screen here: every call completes at once.</summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>Signs in the local profile for the first controller.</summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
                Gamer.SignedInGamers.SignIn(new SignedInGamer(Environment.UserName, PlayerIndex.One));
        }

        /// <summary>There is no marketplace: the local profile may never buy.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new GamerPrivilegeException("The local profile has no marketplace privileges.");
        }

        /// <summary>The selector picks the one storage device there is.</summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(state, new StorageDevice());
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }
    }

    /// <summary>An asynchronous call that has already finished.</summary>
    internal class CompletedResult : IAsyncResult
    {
        public CompletedResult(object state, object value)
        {
            AsyncState = state;
            Value = value;
        }

        public object Value { get; private set; }
        public Exception Error { get; set; }
        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The one storage device: a folder named by XNA_STORAGE_ROOT, or else the user's local
    /// application data folder. Each container is a folder inside it.
    /// </summary>
    public class StorageDevice
    {
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
                return string.IsNullOrEmpty(root)
                    ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create)
                    : root;
            }
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(Root, titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public void Dispose() { }
    }
}
