// Stand-in for Google Play Games (GooglePlayGames): signs in the device's one local user (UnityEngine.Social) and
// keeps saved games as files in a folder under Application.persistentDataPath (copy the folder to carry them to
// another device). With one device there is never a second version of a save, so no conflict is reported.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }

    public class PlayGamesClientConfiguration
    {
        internal bool SavedGamesEnabled { get; private set; }

        public class Builder
        {
            private bool _savedGames;

            public Builder EnableSavedGames()
            {
                _savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { SavedGamesEnabled = _savedGames };
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// The plugin also reports timeouts, internal errors and bad input; only these two statuses can
    /// occur here.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original, byte[] originalData,
        ISavedGameMetadata unmerged, byte[] unmergedData);

    public interface ISavedGameClient
    {
        void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
            ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    /// <summary>
    /// The save's description as the player's save list shows it.
    /// </summary>
    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }

        public class Builder
        {
            private string _description;

            public Builder WithUpdatedDescription(string description)
            {
                _description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { UpdatedDescription = _description };
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform(new PlayGamesClientConfiguration())); }
        }

        private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            SavedGame = configuration.SavedGamesEnabled ? new FolderSavedGameClient() : null;
        }

        /// <summary>
        /// Null unless saved games were enabled in the configuration.
        /// </summary>
        public ISavedGameClient SavedGame { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = new PlayGamesPlatform(configuration);
        }

        /// <summary>
        /// Social.localUser is already the Google Play user.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            // Unlike the plugin, this does not set Social.Active; it only returns the instance.
            return Instance;
        }

        public void SignOut()
        {
            Social.SignOut();
        }

        private class Metadata : ISavedGameMetadata
        {
            public string Filename { get; set; }
        }

        private class FolderSavedGameClient : ISavedGameClient
        {
            private static string PathOf(string filename)
            {
                return Path.Combine(Application.persistentDataPath, "SavedGames", filename);
            }

            public void OpenWithManualConflictResolution(string filename, DataSource source, bool prefetchDataOnConflict,
                ConflictCallback conflictCallback, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
            {
                // The result arrives before this method returns, unlike the plugin's network
                // request, and source and prefetchDataOnConflict are never used.
                if (!Social.localUser.authenticated)
                {
                    completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                completedCallback(SavedGameRequestStatus.Success, new Metadata { Filename = filename });
            }

            /// <summary>
            /// A save never written reads as no bytes, as a newly opened one does.
            /// </summary>
            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                if (!Social.localUser.authenticated)
                {
                    completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                var path = PathOf(metadata.Filename);
                completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (!Social.localUser.authenticated)
                {
                    callback(SavedGameRequestStatus.AuthenticationError, null);
                    return;
                }
                var path = PathOf(metadata.Filename);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, updatedBinaryData);
                // The description only goes to the log here, while the plugin keeps it with the
                // save for the player's save list.
                Debug.Log("[PlayGames] saved game " + metadata.Filename + " written: " + updateForMetadata.UpdatedDescription);
                callback(SavedGameRequestStatus.Success, metadata);
            }
        }
    }
}
