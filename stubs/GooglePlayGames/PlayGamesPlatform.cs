// Stand-in for Google Play Games: a local player signs in, and saved games are kept as files under persistentDataPath, each callback answered on the next frame.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        private readonly LocalUser user = new LocalUser();

        /// <summary>The player on this device; signed out until Authenticate is called.</summary>
        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame { get; } = new SavedGameClient();

        /// <summary>Signs the player out (a test uses it to reach the signed-out paths).</summary>
        public void SignOut()
        {
            user.SignOut();
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Every callback here reports Success, as this stub has no other status; the library's enum
    /// also has timeout, internal, authentication and bad-input errors.
    /// </summary>
    public enum SavedGameRequestStatus { Success }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
    }

    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    /// <summary>The player's saved games, each one a file "cloud-NAME.bin" under persistentDataPath.</summary>
    internal class SavedGameClient : ISavedGameClient
    {
        private class Metadata : ISavedGameMetadata
        {
            public string Filename;
        }

        /// <summary>
        /// This stub ignores source and resolutionStrategy and never meets a conflict, unlike the
        /// library, which resolves conflicting copies by the given strategy.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            UnityEngine.PlayerLoop.Post(() => callback(SavedGameRequestStatus.Success, new Metadata { Filename = filename }));
        }

        /// <summary>A saved game never written reads as empty.</summary>
        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = PathOf(metadata);
            UnityEngine.PlayerLoop.Post(() => completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]));
        }

        /// <summary>
        /// updateForMetadata is ignored here; the library applies it to the saved game's metadata.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            string path = PathOf(metadata);
            UnityEngine.PlayerLoop.Post(() =>
            {
                File.WriteAllBytes(path, updatedBinaryData);
                callback(SavedGameRequestStatus.Success, metadata);
            });
        }

        private static string PathOf(ISavedGameMetadata metadata)
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, "cloud-" + ((Metadata)metadata).Filename + ".bin");
        }
    }
}
