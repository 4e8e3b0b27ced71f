// Stand-in for Google Play Games: a local player signs in, and saved games are kept as files under persistentDataPath.
using System;
using System.IO;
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

        private PlayGamesPlatform()
        {
            SavedGame = new SavedGameClient(user);
        }

        /// <summary>The player on this device; signed out until Authenticate is called.</summary>
        public ILocalUser localUser
        {
            get { return user; }
        }

        public SavedGameClient SavedGame { get; }

        /// <summary>Signs the player out (a test uses it to reach the signed-out paths).</summary>
        public void SignOut()
        {
            user.SignOut();
        }
    }

    /// <summary>The player's saved games, each one a file "cloud-NAME.bin" under persistentDataPath.</summary>
    public class SavedGameClient
    {
        private readonly ILocalUser user;

        internal SavedGameClient(ILocalUser user)
        {
            this.user = user;
        }

        /// <summary>
        /// Stores <paramref name="data"/> as the saved game <paramref name="name"/>. Only a signed-in
        /// player can write; otherwise nothing is written and false is returned.
        /// </summary>
        public bool Write(string name, byte[] data)
        {
            if (!user.authenticated)
            {
                global::UnityEngine.Debug.Log("PlayGamesPlatform: not signed in, saved game \"" + name + "\" not written.");
                return false;
            }
            string path = PathOf(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data ?? Array.Empty<byte>());
            return true;
        }

        /// <summary>The saved game <paramref name="name"/>, or null when there is none.</summary>
        public byte[] Read(string name)
        {
            string path = PathOf(name);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        private static string PathOf(string name)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            char[] chars = (name ?? "").ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                    chars[i] = '_';
            }
            return Path.Combine(global::UnityEngine.Application.persistentDataPath, "cloud-" + new string(chars) + ".bin");
        }
    }
}
