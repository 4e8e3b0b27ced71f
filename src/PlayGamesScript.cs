using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Play Games sign-in and the cloud copy of the save. StageLock fills the save and keeps the
/// local file. Lives on the persistent "Master" object.
/// </summary>
public class PlayGamesScript : MonoBehaviour {

	public static PlayGamesScript Instance;

	// Set when the cloud holds no save; every LoadProgress2 clears it again.
	public bool LoadLengthZero;

	const string SaveName = "SaveProgress";

	void Awake () {
		// A second Master (scene 0 loaded again) is being destroyed and must not take over.
		if (Instance == null)
			Instance = this;
	}

	// At launch: sign in, then load the progress, whether or not sign-in worked.
	void Start () {
		PlayGamesPlatform.Instance.localUser.Authenticate ((bool success) => {
			StageLock.Instance.LoadProgress ();
		});
	}

	public void SignInOnly () {
		PlayGamesPlatform.Instance.localUser.Authenticate ((bool success) => { });
	}

	public void SaveData () {
		StageLock.Instance.SaveProgress1 ();
		StageLock.Instance.Save2Local ();
		if (PlayGamesPlatform.Instance.localUser.authenticated) {
			byte[] data = StageLock.Instance.SaveToBytes (StageLock.LocalSaveStat);
			PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution (SaveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus status, ISavedGameMetadata game) => {
				if (status == SavedGameRequestStatus.Success)
					PlayGamesPlatform.Instance.SavedGame.CommitUpdate (game, new SavedGameMetadataUpdate.Builder ().Build (), data, (SavedGameRequestStatus written, ISavedGameMetadata saved) => { });
			});
		}
	}

	/// <summary>
	/// The local file is applied first and the cloud copy, when there is one, after it, so the
	/// cloud copy wins.
	/// </summary>
	public void LoadData () {
		StageLock.Instance.LoadProgressLocal ();

		if (PlayGamesPlatform.Instance.localUser.authenticated)
			PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution (SaveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus status, ISavedGameMetadata game) => {
				if (status == SavedGameRequestStatus.Success)
					PlayGamesPlatform.Instance.SavedGame.ReadBinaryData (game, (SavedGameRequestStatus read, byte[] data) => {
						LoadLengthZero = read == SavedGameRequestStatus.Success && data.Length == 0;
						if (read == SavedGameRequestStatus.Success && !LoadLengthZero) {
							StageLock.LocalSaveStat0 = StageLock.Instance.LoadFromBytes<SaveStat> (data);
							StageLock.LocalSaveStat = StageLock.LocalSaveStat0;
							StageLock.Instance.LoadProgress2 ();
						}
					});
			});
	}
}
