// Stand-in for XNA 3.1's GamerServices (Xbox LIVE sign-in, presence and marketplace), which is not
// rebuilt here. Nobody can sign in, the game is unpaid (trial mode), and the storage selector
// hands back the one folder-backed storage device at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        /// <summary>
        /// The body is empty in this stub, whereas XNA's component starts gamer services for the
        /// game.
        /// </summary>
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public enum GamerPresenceMode
    {
        Multiplayer
    }

    public class GamerPresence
    {
        public int PresenceValue { get; set; }
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; set; }
    }

    public class SignedInGamer
    {
        public string Gamertag { get; set; }
        public bool IsSignedInToLive { get; set; }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
        public GamerPresence Presence { get; } = new GamerPresence();
    }

    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        private readonly List<SignedInGamer> gamers = new List<SignedInGamer>();

        /// <summary>
        /// Nobody is signed in, so every pad gives null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }

        public IEnumerator<SignedInGamer> GetEnumerator()
        {
            return gamers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public static class Guide
    {
        private static readonly StorageDevice storageDevice = new StorageDevice();

        /// <summary>
        /// The game is unpaid here; only a test sets this false.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible
        {
            // Always false in this stub, whereas XNA's Guide reports true while its overlay is on
            // screen.
            get { return false; }
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            IAsyncResult result = new StorageSelectorResult(state);
            callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            // The result is ignored and the one folder-backed device always comes back, whereas
            // XNA gives null when the player cancels.
            return storageDevice;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Guide.ShowMarketplace({0}): no marketplace here, nothing sold", player);
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("Guide.ShowSignIn({0}, {1}): nobody can sign in here", paneCount, onlineOnly);
        }

        private class StorageSelectorResult : IAsyncResult
        {
            public StorageSelectorResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
