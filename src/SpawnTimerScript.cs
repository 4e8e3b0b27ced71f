/*
 * A one-shot delayed spawner. Once hasUpdatedData is set, it counts cd down, then creates one
 * enemy at a position built from vx, zfloat and the tile shift, sets its level, gives it a health
 * bar and destroys itself. A spawner flagged lastSpawn also advances EnemySpawn's wave state, and
 * StageWin's enemy count rises with each spawn.
 */
using UnityEngine;

public class SpawnTimerScript : MonoBehaviour {

	public float cd;
	public float zfloat;
	public float vx, vy;
	public int SpawnEnemyLevel;
	public GameObject EnemyObj;
	public GameObject healthCanvas;
	public TileCreate tcscr;
	public bool hasUpdatedData;
	public int Spawn;
	public bool hasSpawned;
	public bool lastSpawn;

	void Start () {
		hasSpawned = false;
		StageWin.Instance.SpawnStarted = true;
	}
	
	void Update () {

		// Nothing happens until hasUpdatedData has been set by whatever configures this spawner.
		if (hasUpdatedData == true) {
			if (cd > 0) {
				cd -= Time.deltaTime;
			} else if (Spawn < 1) {
				StageWin.Instance.EnemyCount++;


				vy = 0f;

				// Offset by half a unit in x and z and shifted back by TileCreate.Zshift; y is
				// forced to 0.
				Vector3 pos = new Vector3 (vx - 0.5f, vy, zfloat + 0.5f - tcscr.Zshift);
				GameObject go = Instantiate (EnemyObj, pos, Quaternion.identity);
				EnemyStats estat = go.GetComponent<EnemyStats> ();
				estat.EnemyLevel = SpawnEnemyLevel;
				estat.updateStats ();

				// The bar is created at the screen point HpBarHeight above the enemy, placed under
				// HealthBarHolder, and set to follow the enemy's transform.
				GameObject hbar = Instantiate (healthCanvas, Camera.main.WorldToScreenPoint(new Vector3(pos.x, pos.y + estat.HpBarHeight, pos.z)),Quaternion.identity,EnemySpawn.Instance.HealthBarHolder.transform);


				hbar.GetComponent<HealthCanvas> ().parentTransform = go.transform;
				hbar.GetComponent<HealthCanvas> ().StartFollow = true;


				// Boss bars are scaled 1.5x for rooster or bull, left unchanged for monkey, and 3x
				// for other bosses.
				if (estat.IsBoss) {
					Vector3 hbarNewScale;
					if (estat.IsBossRooster || estat.IsBossBull) {
						hbarNewScale = hbar.transform.localScale * 1.5f;
					} else if (estat.IsBossMonkey) {
						hbarNewScale = hbar.transform.localScale * 1f;
					} else {
						hbarNewScale = hbar.transform.localScale * 3f;
					}
					hbar.transform.localScale = hbarNewScale;
				}
				estat.HealthBar = hbar;


				// On a wave's last spawn, if delays remain, WaveDelay[WaveCount] becomes the next
				// countdown and ArrayX resets; otherwise SpawnedAll is set. With 3 delays and
				// WaveCount 2, Wavecd becomes WaveDelay[2] and WaveCount becomes 3, so the next
				// last spawn sets SpawnedAll.
				if (lastSpawn == true && MasterScript.Instance.EndlessMode == false) {
					if (EnemySpawn.Instance.WaveCount < EnemySpawn.Instance.WaveDelay.Length) {
						EnemySpawn.Instance.Wavecd = EnemySpawn.Instance.WaveDelay [EnemySpawn.Instance.WaveCount];
						EnemySpawn.Instance.ArrayX = 0;
						EnemySpawn.Instance.RunWaveTimer = true;
					}
					EnemySpawn.Instance.RunWave = false;
					if (EnemySpawn.Instance.WaveCount >= EnemySpawn.Instance.WaveDelay.Length) {
						EnemySpawn.Instance.SpawnedAll = true;
					}
					EnemySpawn.Instance.WaveCount += 1;
				}
				// Endless mode advances the wave the same way but leaves RunWave unchanged.
				if (MasterScript.Instance.EndlessMode == true && lastSpawn == true) {
					if (EnemySpawn.Instance.WaveCount < EnemySpawn.Instance.WaveDelay.Length) {
						EnemySpawn.Instance.Wavecd = EnemySpawn.Instance.WaveDelay [EnemySpawn.Instance.WaveCount];
						EnemySpawn.Instance.ArrayX = 0;
						EnemySpawn.Instance.RunWaveTimer = true;
					}
					if (EnemySpawn.Instance.WaveCount >= EnemySpawn.Instance.WaveDelay.Length) {
						EnemySpawn.Instance.SpawnedAll = true;
					}
					EnemySpawn.Instance.WaveCount += 1;
				}
				Spawn++;
				Destroy (this.gameObject);
			}
		}
	}
}
