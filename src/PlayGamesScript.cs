using UnityEngine;
using GooglePlayGames;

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
		if (PlayGamesPlatform.Instance.localUser.authenticated)
			PlayGamesPlatform.Instance.SavedGame.Write (SaveName, StageLock.Instance.SaveToBytes (StageLock.LocalSaveStat));
	}

	/// <summary>
	/// The local file is applied first and the cloud copy, when there is one, after it, so the
	/// cloud copy wins.
	/// </summary>
	public void LoadData () {
		byte[] data = null;
		if (PlayGamesPlatform.Instance.localUser.authenticated)
			data = PlayGamesPlatform.Instance.SavedGame.Read (SaveName);
		LoadLengthZero = data == null;
		if (data != null)
			StageLock.LocalSaveStat0 = StageLock.Instance.LoadFromBytes<SaveStat> (data);

		StageLock.Instance.LoadProgressLocal ();

		if (data != null) {
			StageLock.LocalSaveStat = StageLock.LocalSaveStat0;
			StageLock.Instance.LoadProgress2 ();
		}
	}
}
