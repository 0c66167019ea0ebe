/*
 * Holds the game's scores and unlocked cards and stores them as XML in a per-profile container on
 * a chosen storage device. ChooseStorageDevice opens the system selector, and its callback stores
 * the device and reloads the shared Instance from disk. Loading and saving both go through
 * GetContainer, so they need a device first. Any failure is caught and recorded in LastException
 * instead of being thrown. A failed load yields an empty save game, so callers still get an
 * object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Matching_Pairs.GameModes.Objects;
using MetaEngine;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Matching_Pairs.GameModes.Persistence {
    [XmlRoot("MatchingPairsSaveGame")]
    public class MatchingPairsSaveGame {
        private const string SAVE_GAME_FILE = "savedGame.sav";
        private const string STORAGE_CONTAINER = "MatchingPairsScoresAndUnlocks";

        private static MatchingPairsSaveGame instance;

        private readonly List<Score> multiplayerScores = new List<Score>();

        private readonly List<Score> multiplayerSpeedScores = new List<Score>();

        private readonly List<Score> singlePlayerScores = new List<Score>();

        private readonly List<Score> singlePlayerSpeedScores = new List<Score>();

        private readonly List<int> unlockedCards = new List<int>();

        private static readonly XmlSerializer SERIALISER = new XmlSerializer(typeof(MatchingPairsSaveGame));



        /// <summary>
        /// Text of the last exception caught by any load, save or device-selection step; each new
        /// error overwrites it, and nothing here clears it.
        /// </summary>
        public static string LastException { get; private set; }

        private static StorageDevice storageDevice;

        [XmlIgnore]
        public static MatchingPairsSaveGame Instance
        {
            get
            {
                if (instance == null) {
                    // Loading needs storageDevice to be set; until it is, an empty save stands in,
                    // and the save is read again once the storage device has been chosen.
                    instance = GetSavedGame();
                }
                
            return instance;
            }
        }

        [XmlArray("UnlockedCards")]
        public List<int> UnlockedCards
        {
            get
            {
                return unlockedCards;
            }
            // The setter appends rather than replaces, so assigning a list adds its entries to
            // those already held; the other list properties behave the same way.
            set
            {
                unlockedCards.AddRange(value);
            }
        }

        [XmlArray("SinglePlayerScores")]
        public List<Score> SinglePlayerScores
        {
            get
            {
                return singlePlayerScores;
            }
            set
            {
                singlePlayerScores.AddRange(value);
            }
        }

        [XmlArray("SinglePlayerSpeedScores")]
        public List<Score> SinglePlayerSpeedScores
        {
            get
            {
                return singlePlayerSpeedScores;
            }
            set
            {
                singlePlayerSpeedScores.AddRange(value);
            }
        }

        [XmlArray("MultiPlayerSpeedScores")]
        public List<Score> MultiplayerSpeedScores
        {
            get
            {
                return multiplayerSpeedScores;
            }
            set
            {
                multiplayerSpeedScores.AddRange(value);
            }
        }

        [XmlArray("MultiPlayerScores")]
        public List<Score> MultiplayerScores
        {
            get
            {
                return multiplayerScores;
            }
            set
            {
                multiplayerScores.AddRange(value);
            }
        }

        [XmlIgnore]
        public static bool IsStorageDeviceSetup
        {
            get
            {
                // A device must be both chosen and still connected; a device that has been removed
                // counts as not set up.
                return storageDevice != null && storageDevice.IsConnected;
            }
        }

        [XmlIgnore]
        public static StorageDevice StorageDevice
        {
            get
            {
                return storageDevice;
            }
            set
            {
                storageDevice = value;
            }
        }

        [XmlIgnore]
        public static bool IsSelectStoreDevicePending { get; private set; }

        public void Save() {
            try {
                var container = GetContainer();

                try {
                    var filepath = Path.Combine(container.Path, SAVE_GAME_FILE);

                    // The new XML is written to a file of its own first, so a failed write leaves
                    // the old save as it was; only then does it take the old file's place.
                    using (var stream = File.Create(filepath + ".new")) {
                        SERIALISER.Serialize(stream, this);
                    }

                    // File.Move fails when the target already exists, so the old save is removed
                    // just before the new file is renamed into place.
                    if (File.Exists(filepath)) {
                        File.Delete(filepath);
                    }

                    File.Move(filepath + ".new", filepath);
                }
                finally {
                    container.Dispose();
                }
            }
            catch (Exception e) {
                // The caller gets no signal of failure beyond LastException, and the data held in
                // memory is left unchanged.
                LastException = e.ToString();
            }
        }


        public static void ChooseStorageDevice()
        {
            try {
                // While the Guide is already showing, the request is ignored and nothing is left
                // pending, so a later call can try again.
                if (!Guide.IsVisible)
                {

                    // Set before the call, since the callback may run before it returns; the
                    // callback clears it again whether the selection worked or failed.
                    IsSelectStoreDevicePending = true;
                    Guide.BeginShowStorageDeviceSelector(ControllerManager.playerOne, SelectStorageDeviceCallBack, null);
                }
            } catch (Exception e) {
                IsSelectStoreDevicePending = false;
                LastException = e.ToString();
            }
        }

        private static void SelectStorageDeviceCallBack(IAsyncResult result)
        {
            try {
                storageDevice = Guide.EndShowStorageDeviceSelector(result);
                // The save is read again from the newly chosen device and replaces the shared
                // instance, discarding whatever the previous instance held.
                instance = GetSavedGame();
                IsSelectStoreDevicePending = false;
            } catch (Exception e) {
                IsSelectStoreDevicePending = false;
                LastException = e.ToString();
            }
        }

        /// <summary>
        /// Returns the deserialised save, or a fresh empty one when any step fails, for example
        /// when GetContainer dereferences a null storageDevice or when the file is empty or
        /// unreadable.
        /// </summary>
        private static MatchingPairsSaveGame GetSavedGame()
        {
            try
            {
                var container = GetContainer();

                var stream = GetSavedGameStream(container);

                try
                {
                    return (MatchingPairsSaveGame)SERIALISER.Deserialize(stream);
                }
                finally
                {
                    // The stream is closed before its container is disposed, because the file
                    // lives inside that container.
                    stream.Close();
                    container.Dispose();
                }
            }
            catch (Exception e)
            {
                LastException = e.ToString();

                return new MatchingPairsSaveGame();
            }
        }

        private static Stream GetSavedGameStream(StorageContainer container)
        {
            
            var filepath = Path.Combine(container.Path, SAVE_GAME_FILE);
            // OpenOrCreate leaves an empty file when none exists; deserialising that throws, so a
            // first run ends with an empty save through the catch in GetSavedGame.
            return File.Open(filepath, FileMode.OpenOrCreate);
        }

        private static StorageContainer GetContainer()
        {
            return storageDevice.OpenContainer(GetContainerName());
        }

        private static string GetContainerName()
        {
            // The container is named after the gamertag signed in on player one's controller,
            // which gives each profile its own save; with nobody signed in there, the name becomes
            // MatchingPairsScoresAndUnlocksAllPlayers.
            SignedInGamer gamer = Gamer.SignedInGamers[ControllerManager.playerOne];
            return STORAGE_CONTAINER + (gamer == null ? "AllPlayers" : gamer.Gamertag);
        }
    }
}
