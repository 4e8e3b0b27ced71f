/*
 * Builds a checkerboard grid of tile objects in TileArray, indexed [column, row], and uses it to
 * aim, hit areas, run tile effects and spawn boss minions. TileAim and the SkillNN methods share
 * currentAimX/Z and hightlightTiles, and rebuild highlights only when the aimed cell changes. When
 * fired, the skills or their coroutines box-cast up from each target tile, resolve stats on the
 * hit object or a parent, drop duplicates and apply effects. EnemyAOE and AllyAOE do the same for
 * patterns chosen by AOEchoice. Coroutines carry tile fire, Skill05's hits and minion spawning.
 * Update starts flagged Skill04 fire and death spawns, and Start must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TileCreate: MonoBehaviour {

	/// <summary>
	/// Shared instance that other scripts call through; assigned in Start.
	/// </summary>
	public static TileCreate Instance;
	/// <summary>
	/// Grid size in columns (X) and rows (Z). Start sizes TileArray from these before CreateTile
	/// runs, so they must be set beforehand. Many methods instead use the literals 10 and 9 as
	/// board edges, and those match the grid only when both sizes are 10.
	/// </summary>
	public int XTileSize;
	public int ZTileSize;
	/// <summary>
	/// Subtracted from each tile's world X (Zshift from Z) in CreateTile, so column x is centered
	/// at x + 0.5 - Xshift.
	/// </summary>
	public float Xshift;
	public float Zshift;
	/// <summary>
	/// Raised by one for each tile CreateTile makes; CreateTile does not reset it.
	/// </summary>
	public int TotalTiles;
	/// <summary>
	/// Marker prefabs indexed by CreateAlly's current selection; TileAim places the chosen one on
	/// the aimed cell.
	/// </summary>
	public GameObject[] AllyHL;
	/// <summary>
	/// Parent of every tile and of TileAim's highlights.
	/// </summary>
	public GameObject TilesMaster;
	/// <summary>
	/// Parent of the particles that EnemyAOE and AllyAOE create.
	/// </summary>
	public GameObject AOEParticleMaster;
	/// <summary>
	/// Used on cells where x + z is odd; AssignedTile2 is used where it is even. Both prefabs must
	/// carry a Taken component.
	/// </summary>
	public GameObject AssignedTile;
	public GameObject AssignedTile2;
	/// <summary>
	/// Every area method finds world positions for highlights, particles and box casts here, and
	/// bounds-checks offsets against its lengths.
	/// </summary>
	public GameObject[,] TileArray;
	public int arrayX;
	public int arrayZ;
	/// <summary>
	/// Prefab that TileAim clones along the aimed row and column.
	/// </summary>
	public GameObject InstOnTile;
	/// <summary>
	/// Start overwrites these and the particle prefabs below from Resources, so values set in the
	/// inspector are replaced.
	/// </summary>
	public GameObject TileAir;
	public GameObject TileEarth;
	public GameObject TileFire;
	public GameObject TileWater;
	public GameObject Particle01;
	public GameObject Particle02;
	public GameObject Particle04;
	public GameObject Particle05;
	public GameObject Particle06;
	public GameObject Particle10;
	public GameObject Particle11;
	public GameObject Particle12;
	public GameObject ParticleEnemyAOE;
	public GameObject ParticleAllyAOE;
	/// <summary>
	/// Effect shown while AllyTileFire or EnemyTileFire runs. Start does not load it, so it must be
	/// assigned in the inspector.
	/// </summary>
	public GameObject TileOnFireObj;
	private int FireDamageCap;
	public bool TileAimIsOn;
	/// <summary>
	/// Last cell an aim method built highlights for. Every aim method shares it, so switching from
	/// TileAim to a skill on the same cell does not rebuild highlights. Both start at 0, so a first
	/// aim at (0, 0) also skips the rebuild.
	/// </summary>
	private int currentAimX;
	private int currentAimZ;
	private Color TileColor1;
	/// <summary>
	/// Applied as _Color by TileAimChangeColor; TileColor3 is the same hue at full alpha and is
	/// applied as _EmissionColor.
	/// </summary>
	private Color32 TileColor2;
	private Color32 TileColor3;
	/// <summary>
	/// Set by TileWipe and cleared when TileAim rebuilds. While it is set, a repeat TileAim on the
	/// same cell does not recolor, because the list still holds the destroyed objects.
	/// </summary>
	private bool Tiledestroyed;
	/// <summary>
	/// True while a BossSpawn coroutine runs. BossSpawnCall will not start another run, and the
	/// spawn loop exits when this turns false.
	/// </summary>
	public bool IsSpawning;
	/// <summary>
	/// Set outside this class; the repeating spawn loop runs only while it is true.
	/// </summary>
	public bool BossAlive;
	/// <summary>
	/// While true, Update calls BossSpawnCall every frame with the fields below, until a BossSpawn
	/// run clears it after its death spawns. StartBossDieSpawn2 queues one more request, which
	/// Update promotes once the first flag is clear.
	/// </summary>
	public bool StartBossDieSpawn;
	public bool StartBossDieSpawn2;

	private GameObject healthCanvas;
	private Material TileHighlight;
	/// <summary>
	/// Objects the current aim has placed. Each aim method destroys and clears them before it
	/// rebuilds. A firing skill destroys them without clearing the list.
	/// </summary>
	public List<GameObject> hightlightTiles = new List<GameObject> ();
	private GameObject newTile;
	/// <summary>
	/// Arguments that Update passes to BossSpawnCall when StartBossDieSpawn is set.
	/// </summary>
	public GameObject Spawn;
	public EnemyStats BossEnemyStats;
	public float SpawnInterval;
	public int EnemyLevel;
	public int SpawnxOffset;
	public int SpawnQty;
	public int DieSpawnQty;

	// Skill04
	private bool Skill04FireTrigger;
	/// <summary>
	/// Column and row used when Update starts Skill04's fires. Skill04 sets Skill04j, and the next
	/// Update reads it.
	/// </summary>
	private int Skill04i;
	private int Skill04j;
	private bool Skill04EndTrigger;

	// Skill05
	private int Skill05Count;
	/// <summary>
	/// A field rather than a local, so the Skill05RapidAttack coroutine can read it on every round
	/// after Skill05 returns. It is read live, so a later Skill05 call that clears or refills it
	/// changes whom a running attack hits.
	/// </summary>
	private List<EnemyStats> Skill05enemS = new List<EnemyStats> ();

	// Use this for initialization
	void Start () {

		// Only the first TileCreate to start claims Instance. A second one still builds its own
		// grid, but other scripts reach only the first.
		if (Instance == null) {
			Instance = this;
		}

		// TileArray must exist before CreateTile fills it. CreateTile clones only AssignedTile and
		// AssignedTile2 and parents to TilesMaster, so it does not depend on the Resources loads
		// below.
		TileArray = new GameObject[XTileSize, ZTileSize];
		CreateTile ();
		// A path with no asset gives null, and a later Instantiate of that prefab then throws.
		TileAir = Resources.Load<GameObject> ("Prefabs/TileAir");
		TileWater = Resources.Load<GameObject> ("Prefabs/TileWater");
		TileFire = Resources.Load<GameObject> ("Prefabs/TileFire");
		TileEarth = Resources.Load<GameObject> ("Prefabs/TileEarth");
		Particle01 = Resources.Load<GameObject> ("Prefabs/Particle01");
		Particle02 = Resources.Load<GameObject> ("Prefabs/Particle02");
		Particle04 = Resources.Load<GameObject> ("Prefabs/Particle04");
		Particle05 = Resources.Load<GameObject> ("Prefabs/Particle05");
		Particle06 = Resources.Load<GameObject> ("Prefabs/Particle06");
		Particle10 = Resources.Load<GameObject> ("Prefabs/Particle10");
		Particle11 = Resources.Load<GameObject> ("Prefabs/Particle11");
		Particle12 = Resources.Load<GameObject> ("Prefabs/Particle12");
		ParticleEnemyAOE = Resources.Load<GameObject> ("Prefabs/ParticleEnemyAOE");
		ParticleAllyAOE = Resources.Load<GameObject> ("Prefabs/ParticleAllyAOE");
		TileColor1 = new Color (120, 233, 250, 30);
		TileColor2 = new Color32 (0, 139, 255, 130); // opacity
		TileColor3 = new Color32 (0, 139, 255, 255);
		// Health bar prefab that BossSpawn clones for each minion it creates.
		healthCanvas = Resources.Load<GameObject>("Prefabs/HealthHome/HealthEnemy");
		FireDamageCap = 50;
	}
		
	//Tile Creation
	public void CreateTile(){
		
		// Visits every cell once, column by column, so TileArray ends fully filled. On a 10 by 10
		// grid TotalTiles grows by 100.
		for (int x = 0; x < XTileSize; x++) {
			for (int z = 0; z < ZTileSize; z++) {
				// True when x + z is odd. For example, (1, 0) and (0, 1) get AssignedTile, while
				// (0, 0) and (1, 1) get AssignedTile2, so the two prefabs alternate like a
				// checkerboard.
				if (((x % 2 != 0) && (z % 2 == 0)) || ((x % 2 == 0) && (z % 2 != 0))) {
					newTile = Instantiate (AssignedTile);
					// The 0.5 centers each tile in its unit cell, and the shifts move the whole
					// board. With Xshift 5, column 0 sits at x = -4.5 and column 9 at x = 4.5.
					newTile.transform.position = new Vector3 (x+0.5f-Xshift, -0.05f, z+0.5f-Zshift);
				} else {
					newTile = Instantiate (AssignedTile2);
					newTile.transform.position = new Vector3 (x+0.5f-Xshift, -0.05f, z+0.5f-Zshift);
				}
				TileArray [x, z] = newTile; // array of location of tiles..

				// coordinates
				newTile.GetComponent<Taken> ().XArrayLocation = x;
				// Lets a tile report its own grid cell. If either prefab lacks Taken, GetComponent
				// returns null and this line throws.
				newTile.GetComponent<Taken> ().ZArrayLocation = z;
				TotalTiles++;
				newTile.transform.SetParent (TilesMaster.transform);
			}
		}
	}

	//TileAim
	public void TileAim(int X2, int Z2){
		// Does work only when the aimed cell changes, so calling this every frame on one cell does
		// not recreate objects. TileWipe sets currentAimX to -1 to force a rebuild.
		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			// Old highlights are destroyed and the list is emptied before the new set is added, so
			// the list then holds only this aim's objects.
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			Tiledestroyed = false;
			hightlightTiles.Clear ();
			// Places InstOnTile along the aimed row and column but not on the aimed cell, where
			// the ally marker goes. On a 10 by 10 grid that makes 9 + 9 = 18 cross tiles.
			for (int i = 0; i < XTileSize; i++) {
				if (i != X2) {
					GameObject HLT = Instantiate (InstOnTile, TileArray [i, Z2].transform.position, Quaternion.identity);
					HLT.transform.SetParent (TilesMaster.transform);
					hightlightTiles.Add (HLT);
				}
			}
			for (int j = 0; j < ZTileSize; j++) {
				if (j != Z2) {
					GameObject HLT = Instantiate (InstOnTile, TileArray [X2, j].transform.position, Quaternion.identity);
					HLT.transform.SetParent (TilesMaster.transform);
					hightlightTiles.Add (HLT);
				}
			}
			// Runs before the marker is added, so here TileAimChangeColor's loop, which stops one
			// short of the end, leaves the last cross tile unpainted. Later calls on the same cell
			// paint it and leave out the marker instead.
			TileAimChangeColor();
			// ally colliders
			Quaternion HlRotation = new Quaternion(0, 180, 0, 0);
			// The marker is added last, so on later calls it is the entry that
			// TileAimChangeColor's loop does not reach.
			GameObject HLT2 = Instantiate (AllyHL[CreateAlly.Instance.CurrentSelection], TileArray [X2, Z2].transform.position, HlRotation);
			HLT2.transform.SetParent (TilesMaster.transform);
			hightlightTiles.Add (HLT2);
		}
		else if (Tiledestroyed == false) {
			TileAimChangeColor();
		}
	}
	/// <summary>
	/// Paints the highlights with TileColor2 and TileColor3 when Upgrades' Starlight covers the
	/// cost of the ally CreateAlly has selected. When it does not, nothing is reset, so the
	/// highlights keep the colors they already have.
	/// </summary>
	public void TileAimChangeColor(){
		// Setting tile Color
		if (Upgrades.Instance.Starlight >= CreateAlly.Instance.Costs[CreateAlly.Instance.CurrentSelection] && hightlightTiles.Count > 0) {
			// Stops at Count - 1, so the final entry is never painted.
			for (int i = 0; i < hightlightTiles.Count - 1; i++) {
				// Renderer.material gives each highlight its own material copy, so coloring one
				// leaves the prefab's shared material unchanged.
				hightlightTiles [i].GetComponent<Renderer>().material.SetColor("_Color", TileColor2);
				hightlightTiles [i].GetComponent<Renderer>().material.SetColor("_EmissionColor", TileColor3);
			}
		}
	}

	/// <summary>
	/// An enemy's area attack or enemy heal around cell (X2, Z2). The pattern chosen by AOEchoice
	/// lists column and row offsets, and each in-bounds tile gets a particle and an upward box
	/// cast. Allies hit are damaged, with optional stun and poison. With AOEHeal, only Enemy-tagged
	/// hits count, they are healed by damage, and the stun and poison arguments are not used.
	/// </summary>
	public void EnemyAOE(int X2, int Z2, float damage, int AOEchoice, bool stun, float stunDuration, bool stunTrigger, bool hasPoison, float poisonDuration, float poisonPercentage, bool AOEHeal){
		// ==================================== TILES =======================================
		int[,] array = new int[10,2];
		// Enemy patterns use negative column offsets, reaching toward lower columns; AllyAOE
		// mirrors them with positive ones. This one is a plus sign of five cells centered one
		// column toward lower X.
		int[,] array1 = new int[,] {
			{-1, 0}, 
			{-2, 0},
			{-1, 1},
			{-1, -1}, 
			{0, 0},
		};
		// Same cells as case 0. Case 1 differs only in the extra fire tile it starts after the
		// hits.
		int[,] array2 = new int[,] {
			{-1, 0}, 
			{-2, 0},
			{-1, 1},
			{-1, -1}, 
			{0, 0},
		};
		// A straight line of four cells: the target and the three columns toward lower X.
		int[,] array3 = new int[,] {
			{0, 0}, 
			{-1, 0},
			{-2, 0},
			{-3, 0},
		};
		// A single row {0, 0}, so only the target cell is hit.
		int[,] array4 = new int[1,2];

		//AA-Foxtrot Hero
		int[,] array5 = new int[,] {
			{0, 0},
			{0, 1}, {0, 2}, {0, -1}, {0, -2},
			{-1, 0}, {-1, 1}, {-1, 2}, {-1, -1}, {-1, -2},
			{1, 0}, {1, 1}, {1, 2}, {1, -1}, {1, -2},
			{-2, 0}, {-2, 1}, {-2, 2}, {-2, -1}, {-2, -2},
			{-3, 0}, {-3, 1}, {-3, 2}, {-3, -1}, {-3, -2},
		};
		//bishop
		int[,] array6 = new int[,] {
			{0, 0},
			{0, 1}, {0, -1},
			{1, 0}, {1, 1}, {1, -1},
			{2, 0}, {2, 1}, {2, -1}, 
			{3, 0}, {3, 1}, {3, -1}, 
			{-1, 0}, {-1, 1}, {-1, -1},
			{-2, 0}, {-2, 1}, {-2, -1}, 
			{-3, 0}, {-3, 1}, {-3, -1},
			{-4, 0}, {-4, 1}, {-4, -1}
		};
		//bomber
		int[,] array7 = new int[,] {
			{0, 0},
			{0, 1}, {0, -1}, {0, 2}, {0, -2},
			{1, 0}, {1, 1}, {1, -1}, {1, 2}, {1, -2},
			{2, 0}, {2, 1}, {2, -1}, {2, 2}, {2, -2},
			{3, 0}, {3, 1}, {3, -1}, {3, 2}, {3, -2},
			{-1, 0}, {-1, 1}, {-1, -1}, {-1, 2}, {-1, -2},
			{-2, 0}, {-2, 1}, {-2, -1}, {-2, 2}, {-2, -2},
			{-3, 0}, {-3, 1}, {-3, -1}, {-3, 2}, {-3, -2},
			{-4, 0}, {-4, 1}, {-4, -1}, {-4, 2}, {-4, -2}
		};
		//golemboss
		int[,] array8 = new int[,] {
			{0, 0},
			{0, 1}, {0, -1},
			{1, 0}, {1, 1}, {1, -1},
			{2, 0}, {2, 1}, {2, -1}, 
			{3, 0}, {3, 1}, {3, -1}, 
			{-1, 0}, {-1, 1}, {-1, -1},
			{-2, 0}, {-2, 1}, {-2, -1}, 
		};
		// ======================================== SELECT =============================================
		int removeX2 = 0; //default
		// Must equal the row count of the chosen pattern, because the loop reads array[i, 0] for
		// every i below it and a larger value throws IndexOutOfRangeException. Case 4 is 5 columns
		// by 5 rows (25), case 5 is 8 by 3 (24), case 6 is 8 by 5 (40) and case 7 is 6 by 3 (18).
		int ArraySize = 4;

		// removeX2 is 0 in every case here, so the minus in the hit loop and the plus in the fire
		// block give the same column.
		switch (AOEchoice){
		case 0:
			array = array1;
			removeX2 = 0;
			ArraySize = 5;
			break;
		case 1:
			array = array2;
			removeX2 = 0;
			ArraySize = 5;
			break;
		case 2:
			array = array3;
			removeX2 = 0;
			ArraySize = 4;
			break;
		case 3:
			array = array4;
			removeX2 = 0;
			ArraySize = 1;
			break;
		case 4:
			array = array5;
			removeX2 = 0;
			ArraySize = 25;
			break;
		case 5:
			array = array6;
			removeX2 = 0;
			ArraySize = 24;
			break;
		case 6:
			array = array7;
			removeX2 = 0;
			ArraySize = 40;
			break;
		case 7:
			array = array8;
			removeX2 = 0;
			ArraySize = 18;
			break;
		}
		// ======================================== DEFAULT =======================================
		RaycastHit[] hit;
		List<Transform> hitAlly = new List<Transform> ();
		List<Transform> hitEnemy = new List<Transform> ();
		List<AllyStats> allyS = new List<AllyStats> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		List<GameObject> particle = new List<GameObject> ();
		hitAlly.Clear();
		hitEnemy.Clear ();
		allyS.Clear ();
		enemS.Clear ();
		// For each offset, place a particle and cast on the tile if it is on the board, then
		// resolve the hits gathered so far.
		for (int i = 0; i < ArraySize; i++) {
			int AT2x = (X2 + array [i, 0]) - removeX2;
			int AT2z = Z2 + array [i, 1];
			// Off-board offsets are skipped, so a target near an edge hits fewer tiles instead of
			// throwing.
			if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
				GameObject particleAIn = Instantiate (ParticleEnemyAOE, TileArray [AT2x, AT2z].transform.position, Quaternion.Euler(-90f,0f,0f), AOEParticleMaster.transform);
				particle.Add (particleAIn);

				// The box has half-size 0.45, so it is 0.9 wide, less than one tile, and the boxes
				// of adjacent tiles do not overlap. It is swept 3 units straight up from the tile
				// center.
				hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
				foreach (RaycastHit a in hit) {
					if (AOEHeal) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					} else {
						if (a.transform.tag == "Ally") {
							hitAlly.Add (a.transform);
						}
					}
				}
			}
			// This resolve loop runs inside the tile loop, so each pass rescans every hit
			// collected so far. Contains keeps each stats component once, whether it sits on the
			// hit object or is found with GetComponentInParent for a child. A unit spanning
			// several tiles is therefore affected once.
			if (AOEHeal) {
				for (int j = 0; j < hitEnemy.Count; j++) {
					if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
						if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
							if (enemS.Contains (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
								enemS.Add (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> ());
							}
						}
					} else {
						if (enemS.Contains (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
							enemS.Add (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> ());
						}
					}
				}
			} else {
				for (int j = 0; j < hitAlly.Count; j++) {
					if (hitAlly [j].transform.gameObject.GetComponent<AllyStats> () == null) {
						if (hitAlly [j].transform.gameObject.GetComponentInParent<AllyStats> () != null) {
							if (allyS.Contains (hitAlly [j].transform.gameObject.GetComponentInParent<AllyStats> ()) == false) {
								allyS.Add (hitAlly [j].transform.gameObject.GetComponentInParent<AllyStats> ());
							}
						}
					} else {
						if (allyS.Contains (hitAlly [j].transform.gameObject.GetComponent<AllyStats> ()) == false) {
							allyS.Add (hitAlly [j].transform.gameObject.GetComponent<AllyStats> ());
						}
					}
				}
			}
		}
		// ================================= DAMAGE APPLY ==========================================
		float damageApply = damage;	
		// Effects are applied once per unit, after all tiles have been scanned.
		if (AOEHeal) {
			for (int j = 0; j < enemS.Count; j++) {
				enemS [j].Healed (damageApply);
			}
		} else {
			for (int j = 0; j < allyS.Count; j++) {
				allyS [j].Damaged (damageApply, false);
				// Stun needs both flags. IsStunned is set before Stun is called.
				if (stun == true && stunTrigger == true) {
					allyS [j].IsStunned = true;
					allyS [j].Stun (stunDuration);
				}
				if (hasPoison == true) {
					allyS [j].Poison (poisonDuration, poisonPercentage);
				}
			}
		}
		// ================================= BOMBER SKILL EXCEPTION ================================
		if (AOEchoice == 1) {
			// Only in case 1, one of the five pattern cells also starts EnemyTileFire. The cell is
			// picked by Random.Range(0, 5), which gives 0 to 4. Its bounds check uses the literal
			// 10, not TileArray's size.
			int TileSkip = Random.Range (0, 5);
			int AT2x = X2 + array [TileSkip, 0] + removeX2;
			int AT2z = Z2 + array [TileSkip, 1];
			if (AT2x >= 0 && AT2x < 10 && AT2z >= 0 && AT2z < 10) {
				StartCoroutine (EnemyTileFire (AT2x, AT2z));
			}
		}
		// ========================== REMOVES PARTICLES ================================================
		for (int i = 0; i < particle.Count; i++) {
			Destroy (particle [i], 1.5f);
		}
	}

	/// <summary>
	/// Mirror of EnemyAOE for allies' attacks: patterns reach toward higher columns, and only
	/// Enemy-tagged hits count. AOEHeal switches between Healed and Damaged on those enemies. Case
	/// 101 is an extra pattern.
	/// </summary>
	public void AllyAOE(int X2, int Z2, float damage, int AOEchoice, bool stun, float stunDuration, bool stunTrigger, bool hasPoison, float poisonDuration, float poisonPercentage, bool AOEHeal){
		// ============================ TILES ================================================
		int[,] array = new int[10,2];
		// A plus sign of five cells centered one column toward higher X. Case 1 uses the same
		// offsets, shifted by removeX2.
		int[,] array1 = new int[,] {{1, 0}, {2, 0},{1, 1},{1, -1}, {0, 0}};
		int[,] array2 = new int[,] {{1, 0}, {2, 0},{1, 1},{1, -1}, {0, 0}};
		int[,] array3 = new int[,] {{0, 0}, {1, 0},{2, 0},{3, 0}};
		int[,] array4 = new int[1,2];
		// After the next line, its rows are {1, 0} and {0, 0}. array6 refers to the same array, so
		// case 101 hits the target and the cell one column ahead.
		int[,] array5 = new int[2,2];
		// Healer AA Skill
		array5 [0, 0] = 1;
		int[,] array6 = array5;
		// ========================= SELECT ==============================================
		int removeX2 = 0; //default
		int ArraySize = 4;
		switch (AOEchoice){
		case 0:
			array = array1;
			removeX2 = 0;
			ArraySize = 5;
			break;
		case 1:
			array = array2;
			// Shifts case 1 back one column. With X2 = 5, the offsets 1, 2, 1, 1, 0 give columns
			// 5, 6, 5, 5, 4, so the plus is centered on the target instead of one column ahead.
			removeX2 = -1;
			ArraySize = 5;
			break;
		case 2:
			array = array3;
			removeX2 = 0;
			ArraySize = 4;
			break;
		case 3:
			array = array4;
			removeX2 = 0;
			ArraySize = 1;
			break;
		case 101:
			array = array6;
			removeX2 = 0;
			ArraySize = 2;
			break;
		}
		// ====================================== DEFAULT ===========================================
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		List<GameObject> particle = new List<GameObject> ();
		hitEnemy.Clear ();
		enemS.Clear ();
		for (int i = 0; i < ArraySize; i++) {
			int AT2x = X2 + array [i, 0] + removeX2;
			int AT2z = Z2 + array [i, 1];
			if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
				GameObject particleAIn = Instantiate (ParticleAllyAOE, TileArray [AT2x, AT2z].transform.position, Quaternion.Euler(-90f,0f,0f), AOEParticleMaster.transform);
				particle.Add (particleAIn);

				hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
				foreach (RaycastHit a in hit) {
					if (a.transform.tag == "Enemy") {
						hitEnemy.Add (a.transform);
					}
				}
			}
			for (int j = 0; j < hitEnemy.Count; j++) {
				if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
					if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
						if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
							enemS.Add (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ());
						}
					}
				} else {
					if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
						enemS.Add (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ());
					}
				}
			}
		}
		// ===================================== DAMAGE APPLY ================================
		float damageApply = damage;	
		for (int j = 0; j < enemS.Count; j++) {
			if (AOEHeal) {
				enemS [j].Healed (damageApply);
			} else {
				enemS [j].Damaged (damageApply, false);
			}
			// Stun and poison sit outside the heal check, so a heal call with these flags set also
			// stuns or poisons the enemies it heals.
			if (stun == true && stunTrigger == true) {
				enemS [j].IsStunned = true;
				enemS [j].Stun (stunDuration);
			}
			if (hasPoison == true) {
				enemS [j].Poison (poisonDuration, poisonPercentage);
			}
		}
		// ================================= BOMBER SKILL EXCEPTION ================================
		if (AOEchoice == 1) {
			int TileSkip = Random.Range (0, 5);
			// Uses the same shifted column as the hits, so the fire tile is one of the five struck
			// cells. The bounds check uses the literal 10.
			int AT2x = X2 + array [TileSkip, 0] + removeX2;
			int AT2z = Z2 + array [TileSkip, 1];
			if (AT2x >= 0 && AT2x < 10 && AT2z >= 0 && AT2z < 10) {
				StartCoroutine (AllyTileFire (AT2x, AT2z));
			}
		}
		// ========================== REMOVES PARTICLES ================================================
		for (int i = 0; i < particle.Count; i++) {
			Destroy (particle [i], 1.5f);
		}
	}

	/// <summary>
	/// Three-row line attack. While aiming, it highlights all ten columns of row Z2 and two
	/// neighboring rows with TileEarth. With skillUse true, it casts on the same cells, subtracts
	/// damage from Hp and pushes each enemy back. It then shows one popup at the aimed cell, turns
	/// the skill button off and removes the highlights.
	/// </summary>
	public void Skill01 (int X2, int Z2, bool skillUse){
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		List<GameObject> ParticleGone = new List<GameObject> ();

		// Highlights are rebuilt only on a new cell. With skillUse true on a new cell, both
		// branches run in one call, so highlights are created and then destroyed.
		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			hightlightTiles.Clear ();
			// Columns 0 to 9 are literal. The bounds checks keep a smaller grid from throwing, but
			// a wider grid's extra columns are never covered.
			for (int i = 0; i < 10; i++) {
				int AT2x = i;
				int AT2z = Z2;
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileEarth, TileArray [AT2x, AT2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
				// Picks the other two rows so all three stay on a 10-row board. Row 0 uses rows 2
				// and 1, row 9 uses rows 8 and 7, and any other row uses Z2 - 1 and Z2 + 1.
				if (Z2 == 0) {
					AT2z = Z2 + 2;
				} else {
					AT2z = Z2 - 1;
				}
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileEarth, TileArray [AT2x, AT2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
				if (Z2 == 9) {
					AT2z = Z2 - 2;
				} else {
					AT2z = Z2 + 1;
				}
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileEarth, TileArray [AT2x, AT2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
			}
		}
		// The firing pass works out the same three rows again and places Particle01 0.3 units
		// above each tile.
		if (skillUse == true) {
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int i = 0; i < 10; i++) {
				int AT2x = i;
				int AT2z = Z2;
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					Vector3 ParticlePos = new Vector3 (TileArray [AT2x, AT2z].transform.position.x, TileArray [AT2x, AT2z].transform.position.y+0.3f, TileArray [AT2x, AT2z].transform.position.z);
					GameObject ParticleG1 = Instantiate (Particle01, ParticlePos, Quaternion.Euler(0f,90f,0f));
					ParticleGone.Add (ParticleG1);
					hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				if (Z2 == 0) {
					AT2z = Z2 + 2;
				} else {
					AT2z = Z2 - 1;
				}
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					Vector3 ParticlePos = new Vector3 (TileArray [AT2x, AT2z].transform.position.x, TileArray [AT2x, AT2z].transform.position.y+0.3f, TileArray [AT2x, AT2z].transform.position.z);
					GameObject ParticleG1 = Instantiate (Particle01, ParticlePos, Quaternion.Euler(0f,90f,0f));
					ParticleGone.Add (ParticleG1);
					hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				if (Z2 == 9) {
					AT2z = Z2 - 2;
				} else {
					AT2z = Z2 + 1;
				}
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					Vector3 ParticlePos = new Vector3 (TileArray [AT2x, AT2z].transform.position.x, TileArray [AT2x, AT2z].transform.position.y+0.3f, TileArray [AT2x, AT2z].transform.position.z);
					GameObject ParticleG1 = Instantiate (Particle01, ParticlePos, Quaternion.Euler(0f,90f,0f));
					ParticleGone.Add (ParticleG1);
					hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				for (int j = 0; j < hitEnemy.Count; j++) {
					if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
						if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
							if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
								enemS.Add (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ());
							}
						}
					} else {
						if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
							enemS.Add (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ());
						}
					}
				}
			}
			// Base attack plus CoinAtk, raised by StardustAtk percent, then times 2. With bAtk 40,
			// CoinAtk 10 and StardustAtk 20: 50 * 120 / 100 * 2 = 120. Skills 02, 05, 06, 10, 11
			// and 12 use the same formula with their own AllyStats and multiplier.
			float SkillDmg = (AllyStats01.Instance.bAtk + Upgrades.Instance.CoinAtk)*(100 + Upgrades.Instance.StardustAtk) / 100 * 2;
			for (int i = 0; i < enemS.Count; i++) {
				// Writes Hp directly instead of calling Damaged, the path that AllyAOE uses.
				enemS [i].Hp -= SkillDmg;
				// Bosses are pushed back by 1, other enemies by 2.
				if (enemS[i].IsBoss == false){
				enemS [i].Pushback (2);	
				} else {
				enemS [i].Pushback (1);	
				}
			}
			// A single popup at the aimed cell shows the per-enemy damage, not a total.
			PopupController.CreatePopupSkill (SkillDmg, TileArray [X2, Z2].transform);
			for (int i = 0; i < ParticleGone.Count; i++) {
				Destroy (ParticleGone [i], 2);
			}
			SkillButtonStat.Instance.toggleOff();
			// The highlights are destroyed, but the list is not cleared and currentAimX/Z keep
			// this cell. A later aim on the same cell does not rebuild them until the cell changes
			// or TileWipe runs.
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
		}
	}
	/// <summary>
	/// Single-row attack. While aiming, it highlights row Z2 with TileAir. When fired, it deals
	/// twice the formula and stuns non-bosses for 10 seconds and bosses for 5. Its Particle02
	/// effects stay for 9 seconds.
	/// </summary>
	public void Skill02 (int X2, int Z2, bool skillUse){
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		List<GameObject> ParticleGone = new List<GameObject> ();

		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			hightlightTiles.Clear ();
			for (int i = 0; i < 10; i++) {
				int AT2x = i;
				int AT2z = Z2;
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileAir, TileArray [AT2x, AT2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
			}
		}
		if (skillUse == true) {
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int i = 0; i < 10; i++) {
				int AT2x = i;
				int AT2z = Z2;
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject ParticleG2 = Instantiate (Particle02, TileArray [AT2x, AT2z].transform.position, Quaternion.Euler(-90f,0f,0f));
					ParticleGone.Add (ParticleG2);
					hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				for (int j = 0; j < hitEnemy.Count; j++) {
					if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
						if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
							if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
								enemS.Add (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ());
							}
						}
					} else {
						if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
							enemS.Add (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ());
						}
					}
				}
			}
			float SkillDmg = (AllyStats02.Instance.bAtk + Upgrades.Instance.CoinAtk)*(100 + Upgrades.Instance.StardustAtk) / 100 * 2;
			for (int i = 0; i < enemS.Count; i++) {
				enemS [i].Hp -= SkillDmg;
				if (enemS[i].IsBoss == false){
				enemS [i].Stun (10f);	
				} else {
				enemS [i].Stun (5f);	
				}
			}
			PopupController.CreatePopupSkill (SkillDmg, TileArray [X2, Z2].transform);
			for (int i = 0; i < ParticleGone.Count; i++) {
				Destroy (ParticleGone [i], 9);
			}
			SkillButtonStat.Instance.toggleOff();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
		}
	}
	/// <summary>
	/// Highlights row Z2 with TileFire. Firing does no damage itself: it stores the row in Skill04j
	/// and raises Skill04FireTrigger, so the next Update starts Skill04TileFire on each column of
	/// that row.
	/// </summary>
	public void Skill04 (int X2, int Z2, bool skillUse){
		List<GameObject> ParticleGone = new List<GameObject> ();

		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			hightlightTiles.Clear ();
			for (int i = 0; i < 10; i++) {
				int AT2x = i;
				int AT2z = Z2;
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileFire, TileArray [AT2x, AT2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
			}
		}
		if (skillUse == true) {
			// Only the row is kept; X2 no longer matters once fired, because the whole row burns.
			Skill04j = Z2;
			Skill04FireTrigger = true;
			SkillButtonStat.Instance.toggleOff();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
		}
	}
	/// <summary>
	/// Close-range multi-hit. Enemies found on the pattern cells go into the Skill05enemS field,
	/// and one Skill05RapidAttack coroutine then hits them repeatedly, showing its own popups and
	/// particle.
	/// </summary>
	public void Skill05 (int X2, int Z2, bool skillUse){
		//===================================== TILE ARRAY ================================================
		int[,] array = {
			{0,0},
			{1, 0}, {0, 1}, {0, -1}, {1, -1}, {1, 1},
			{2, 0}, {0, 2}, {0, -2},
			{3, 0}, {0, 3}, {0, -3}
		};
		// Only the first six offsets are read: the target, the cells above and below it, and the
		// same three cells one column ahead, which makes a 2 by 3 block. Skill10 and Skill11 use
		// the same block.
		int ArraySizeSkill05 = 6;
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();

		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			hitEnemy.Clear ();
			Skill05enemS.Clear ();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			hightlightTiles.Clear ();
			for (int i = 0; i < ArraySizeSkill05; i++) {
				int Q2x = X2 + array [i, 0];
				int Q2z = Z2 + array [i, 1];
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileEarth, TileArray [Q2x, Q2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
			}
		}
		//================================ TILE ATTACK ==================================
		if (skillUse == true) {
			// Reset on each firing, so the check in the loop starts exactly one
			// Skill05RapidAttack.
			Skill05Count = 0;
			hitEnemy.Clear ();
			Skill05enemS.Clear ();
			// Multiplier 1. The coroutine deals half of this per hit over six rounds, so a run
			// with no crits totals 3 times this value per enemy.
			float SkillDmg = (AllyStats05.Instance.bAtk + Upgrades.Instance.CoinAtk)*(100 + Upgrades.Instance.StardustAtk) / 100 * 1;
			for (int i = 0; i < ArraySizeSkill05; i++) {
				int Q2x = X2 + array [i, 0];
				int Q2z = Z2 + array [i, 1];
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1)) {
					hit = Physics.BoxCastAll (TileArray [Q2x, Q2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				for (int j = 0; j < hitEnemy.Count; j++) {
					if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
						if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
							if (Skill05enemS.Contains (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
								Skill05enemS.Add (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ());
							}
						}
					} else {
						if (Skill05enemS.Contains (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
							Skill05enemS.Add (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ());
						}
					}
				}

				// Starts at the first in-bounds pattern cell, which is the target unless it is off
				// the board. StartCoroutine runs the first round immediately, so when it starts at
				// i = 0 that round reaches only enemies on the target cell. The later rounds reach
				// everyone added afterwards.
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1) && Skill05Count<1) {
					StartCoroutine (Skill05RapidAttack (Q2x, Q2z, SkillDmg));
					Skill05Count++;
				}

			}
			SkillButtonStat.Instance.toggleOff();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
		}
	}
	/// <summary>
	/// Same three-row shape as Skill01, with Particle06 effects for 3 seconds and three times the
	/// formula in damage. It applies no pushback or status.
	/// </summary>
	public void Skill06 (int X2, int Z2, bool skillUse){
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		List<GameObject> ParticleGone = new List<GameObject> ();

		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			hightlightTiles.Clear ();
			for (int i = 0; i < 10; i++) {
				int AT2x = i;
				int AT2z = Z2;
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileEarth, TileArray [AT2x, AT2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
				if (Z2 == 0) {
					AT2z = Z2 + 2;
				} else {
					AT2z = Z2 - 1;
				}
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileEarth, TileArray [AT2x, AT2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
				if (Z2 == 9) {
					AT2z = Z2 - 2;
				} else {
					AT2z = Z2 + 1;
				}
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileEarth, TileArray [AT2x, AT2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
			}
		}
		if (skillUse == true) {
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int i = 0; i < 10; i++) {
				int AT2x = i;
				int AT2z = Z2;
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject ParticleG2 = Instantiate (Particle06, TileArray [AT2x, AT2z].transform.position, Quaternion.Euler(-90f,0f,0f));
					ParticleGone.Add (ParticleG2);
					hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				if (Z2 == 0) {
					AT2z = Z2 + 2;
				} else {
					AT2z = Z2 - 1;
				}
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject ParticleG2 = Instantiate (Particle06, TileArray [AT2x, AT2z].transform.position, Quaternion.Euler(-90f,0f,0f));
					ParticleGone.Add (ParticleG2);
					hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				if (Z2 == 9) {
					AT2z = Z2 - 2;
				} else {
					AT2z = Z2 + 1;
				}
				if (AT2x >= 0 && AT2z >= 0 && AT2x < TileArray.GetLength (0) && AT2z < TileArray.GetLength (1)) {
					GameObject ParticleG2 = Instantiate (Particle06, TileArray [AT2x, AT2z].transform.position, Quaternion.Euler(-90f,0f,0f));
					ParticleGone.Add (ParticleG2);
					hit = Physics.BoxCastAll (TileArray [AT2x, AT2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				for (int j = 0; j < hitEnemy.Count; j++) {
					if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
						if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
							if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
								enemS.Add (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ());
							}
						}
					} else {
						if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
							enemS.Add (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ());
						}
					}
				}
			}
			// Multiplier 3, taken from AllyStats06's attack.
			float SkillDmg = (AllyStats06.Instance.bAtk + Upgrades.Instance.CoinAtk)*(100 + Upgrades.Instance.StardustAtk) / 100 * 3;
			for (int i = 0; i < enemS.Count; i++) {
				enemS [i].Hp -= SkillDmg;
			}
			PopupController.CreatePopupSkill (SkillDmg, TileArray [X2, Z2].transform);
			for (int i = 0; i < ParticleGone.Count; i++) {
				Destroy (ParticleGone [i], 3);
			}
			SkillButtonStat.Instance.toggleOff();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
		}
	}
	/// <summary>
	/// Uses Skill05's 2 by 3 block with TileAir highlights and Particle10. Each enemy hit takes the
	/// damage and a 5-second stun, bosses included.
	/// </summary>
	public void Skill10 (int X2, int Z2, bool skillUse){
		//===================================== TILE ARRAY ================================================
		int[,] array = {
			{0,0},
			{1, 0}, {0, 1}, {0, -1}, {1, -1}, {1, 1},
			{2, 0}, {0, 2}, {0, -2},
			{3, 0}, {0, 3}, {0, -3}
		};
		int ArraySizeSkill10 = 6;
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		List<GameObject> ParticleGone = new List<GameObject> ();

		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			hightlightTiles.Clear ();
			for (int i = 0; i < ArraySizeSkill10; i++) {
				int Q2x = X2 + array [i, 0];
				int Q2z = Z2 + array [i, 1];
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileAir, TileArray [Q2x, Q2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
			}
		}
		if (skillUse == true) {
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int i = 0; i < ArraySizeSkill10; i++) {
				int Q2x = X2 + array [i, 0];
				int Q2z = Z2 + array [i, 1];
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1)) {
					GameObject ParticleG10 = Instantiate (Particle10, TileArray [Q2x, Q2z].transform.position, Quaternion.Euler(-90f,0f,0f));
					ParticleGone.Add (ParticleG10);
					hit = Physics.BoxCastAll (TileArray [Q2x, Q2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				for (int j = 0; j < hitEnemy.Count; j++) {
					if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
						if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
							if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
								enemS.Add (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ());
							}
						}
					} else {
						if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
							enemS.Add (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ());
						}
					}
				}
			}
			// Damage is based on AllyStats10, with a 3.5 multiplier.
			float SkillDmg = (AllyStats10.Instance.bAtk + Upgrades.Instance.CoinAtk)*(100 + Upgrades.Instance.StardustAtk) / 100 * 3.5f;
			for (int i = 0; i < enemS.Count; i++) {
				enemS [i].Hp -= SkillDmg;
				enemS [i].Stun (5f);
			}
			PopupController.CreatePopupSkill (SkillDmg, TileArray [X2, Z2].transform);
			for (int i = 0; i < ParticleGone.Count; i++) {
				Destroy (ParticleGone [i], 4);
			}
			SkillButtonStat.Instance.toggleOff();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
		}
	}
	/// <summary>
	/// Same 2 by 3 block with TileWater highlights and Particle11: damage at 3.5 times the formula,
	/// plus poison.
	/// </summary>
	public void Skill11 (int X2, int Z2, bool skillUse){
		//===================================== TILE ARRAY ================================================
		int[,] array = {
			{0,0},
			{1, 0}, {0, 1}, {0, -1}, {1, -1}, {1, 1},
			{2, 0}, {0, 2}, {0, -2},
			{3, 0}, {0, 3}, {0, -3}
		};
		int ArraySizeSkill11 = 6;
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		List<GameObject> ParticleGone = new List<GameObject> ();

		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			hightlightTiles.Clear ();
			for (int i = 0; i < ArraySizeSkill11; i++) {
				int Q2x = X2 + array [i, 0];
				int Q2z = Z2 + array [i, 1];
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileWater, TileArray [Q2x, Q2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
			}
		}
		if (skillUse == true) {
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int i = 0; i < ArraySizeSkill11; i++) {
				int Q2x = X2 + array [i, 0];
				int Q2z = Z2 + array [i, 1];
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1)) {
					GameObject ParticleG11 = Instantiate (Particle11, TileArray [Q2x, Q2z].transform.position, Quaternion.Euler(-90f,0f,0f));
					ParticleGone.Add (ParticleG11);
					hit = Physics.BoxCastAll (TileArray [Q2x, Q2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				for (int j = 0; j < hitEnemy.Count; j++) {
					if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
						if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
							if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
								enemS.Add (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ());
							}
						}
					} else {
						if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
							enemS.Add (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ());
						}
					}
				}
			}
			float SkillDmg = (AllyStats11.Instance.bAtk + Upgrades.Instance.CoinAtk)*(100 + Upgrades.Instance.StardustAtk) / 100 * 3.5f;
			for (int i = 0; i < enemS.Count; i++) {
				enemS [i].Hp -= SkillDmg;
				// Bosses get a longer poison with a smaller second argument than other enemies.
				if (enemS[i].IsBoss == false){
				enemS [i].Poison (5f, 4);
				}
				else {
				enemS [i].Poison (6f, 2);
				}
			}
			PopupController.CreatePopupSkill (SkillDmg, TileArray [X2, Z2].transform);
			for (int i = 0; i < ParticleGone.Count; i++) {
				Destroy (ParticleGone [i], 4);
			}
			SkillButtonStat.Instance.toggleOff();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
		}
	}
	/// <summary>
	/// The largest skill shape, using all 23 offsets, with TileFire highlights and three times the
	/// formula in damage and no status. Particle12 effects sit one unit above the tiles, turned 90
	/// degrees about X.
	/// </summary>
	public void Skill12 (int X2, int Z2, bool skillUse){
		//===================================== TILE ARRAY ================================================
		int[,] array = {
			{0,0},
			{1, 0}, {0, 1}, {0, -1}, {1, -1}, {1, 1},
			{2, 0}, {0, 2}, {0, -2},
			{3, 0}, {0, 3}, {0, -3},
			{1, 2}, {1, -2},
			{2, 1}, {2, -1},
			{2, 2}, {2, -2}, {3, 1}, {3, -1}, {4, 1}, {4, 0}, {4, -1}
		};
		// The 23 cells span columns X2 to X2 + 4. Column X2 covers rows Z2 - 3 to Z2 + 3. Columns
		// X2 + 1 and X2 + 2 cover Z2 - 2 to Z2 + 2. Columns X2 + 3 and X2 + 4 cover Z2 - 1 to Z2 +
		// 1.
		int ArraySizeSkill12 = 23;
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		List<GameObject> ParticleGone = new List<GameObject> ();

		if ((currentAimX != X2) || (currentAimZ != Z2)) {
			currentAimX = X2;
			currentAimZ = Z2;
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
			hightlightTiles.Clear ();
			for (int i = 0; i < ArraySizeSkill12; i++) {
				int Q2x = X2 + array [i, 0];
				int Q2z = Z2 + array [i, 1];
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1)) {
					GameObject HLT = Instantiate (TileFire, TileArray [Q2x, Q2z].transform.position, Quaternion.identity);
					hightlightTiles.Add (HLT);
				}
			}
		}
		if (skillUse == true) {
			hitEnemy.Clear ();
			enemS.Clear ();
			for (int i = 0; i < ArraySizeSkill12; i++) {
				int Q2x = X2 + array [i, 0];
				int Q2z = Z2 + array [i, 1];
				if (Q2x >= 0 && Q2z >= 0 && Q2x < TileArray.GetLength (0) && Q2z < TileArray.GetLength (1)) {
					Vector3 ParticlePos = new Vector3 (TileArray [Q2x, Q2z].transform.position.x, TileArray [Q2x, Q2z].transform.position.y+1, TileArray [Q2x, Q2z].transform.position.z);
					GameObject ParticleG12 = Instantiate (Particle12, ParticlePos, Quaternion.Euler(90f,0f,0f));
					ParticleGone.Add (ParticleG12);
					hit = Physics.BoxCastAll (TileArray [Q2x, Q2z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
					foreach (RaycastHit a in hit) {
						if (a.transform.tag == "Enemy") {
							hitEnemy.Add (a.transform);
						}
					}
				}
				for (int j = 0; j < hitEnemy.Count; j++) {
					if (hitEnemy [j].transform.gameObject.GetComponent<EnemyStats> () == null) {
						if (hitEnemy [j].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
							if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
								enemS.Add (hitEnemy[j].transform.gameObject.GetComponentInParent<EnemyStats> ());
							}
						}
					} else {
						if (enemS.Contains (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
							enemS.Add (hitEnemy[j].transform.gameObject.GetComponent<EnemyStats> ());
						}
					}
				}
			}
			float SkillDmg = (AllyStats12.Instance.bAtk + Upgrades.Instance.CoinAtk)*(100 + Upgrades.Instance.StardustAtk) / 100 * 3;
			for (int i = 0; i < enemS.Count; i++) {
				enemS [i].Hp -= SkillDmg;
			}
			PopupController.CreatePopupSkill (SkillDmg, TileArray [X2, Z2].transform);
			for (int i = 0; i < ParticleGone.Count; i++) {
				Destroy (ParticleGone [i], 4);
			}
			SkillButtonStat.Instance.toggleOff();
			for (int j = 0; j < hightlightTiles.Count; j++) {
				Destroy (hightlightTiles [j]);
			}
		}
	}
	/// <summary>
	/// Clears all highlights and marks the aim as wiped, so TileAim will not recolour stale tiles
	/// and builds them again on the next aim, on any cell. The list itself is not cleared.
	/// </summary>
	public void TileWipe(){
		if (hightlightTiles != null) {
			for (int i = 0; i < hightlightTiles.Count; i++) {
				Destroy (hightlightTiles [i]);
			}
		}
		Tiledestroyed = true;
		currentAimX = -1;
	}

	// Calling Boss Functions
	public void BossSpawnCall(GameObject spawn, EnemyStats boss, float spawnInterval, int level, int xOffset, int spawnqty, bool bossDieSpawn, int dieSpawnqty){
		// Ignored while a BossSpawn run is active, so Update calling this every frame starts a
		// single coroutine. StartCoroutine runs BossSpawn up to its first yield at once, so
		// IsSpawning is already set before this returns.
		if (IsSpawning == false) {
			StartCoroutine (BossSpawn (spawn, boss, spawnInterval, level, xOffset, spawnqty, bossDieSpawn, dieSpawnqty));
		}
	}
	/// <summary>
	/// Public entry so other scripts can start the fire coroutine on a cell. The cell must lie
	/// inside TileArray, or the indexing throws.
	/// </summary>
	public void AllyTileFireVoid(int X, int Z){
		StartCoroutine (AllyTileFire (X, Z));
	}

	// Boss Coroutines
	IEnumerator AllyTileFire(int X, int Z){
		// create particles
		GameObject tileFire = Instantiate (TileOnFireObj, TileArray [X, Z].transform.position, Quaternion.Euler(-90f,0f,0f));
		// Targets are gathered once, when the fire starts. Enemies walking onto the tile later are
		// not burned, and enemies that leave keep burning for the full second.
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		hitEnemy.Clear ();
		enemS.Clear ();
		hit = Physics.BoxCastAll (TileArray [X, Z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
		foreach (RaycastHit a in hit) {
			if (a.transform.tag == "Enemy") {
				hitEnemy.Add (a.transform);
			}
		}
		for (int i = 0; i < hitEnemy.Count; i++) {
			if (hitEnemy [i].transform.gameObject.GetComponent<EnemyStats> () == null) {
				if (hitEnemy [i].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
					if (enemS.Contains (hitEnemy[i].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
						enemS.Add (hitEnemy[i].transform.gameObject.GetComponentInParent<EnemyStats> ());
					}
				}
			} else {
				if (enemS.Contains (hitEnemy[i].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
					enemS.Add (hitEnemy[i].transform.gameObject.GetComponent<EnemyStats> ());
				}
			}
		}
		// Ten ticks 0.1 seconds apart; the first wait comes before the first damage.
		for (int i = 0; i < 10; i++) {
			yield return new WaitForSeconds (0.1f);
			for (int j = 0; j < enemS.Count; j++) {
				// Destroyed enemies compare equal to null in Unity and are skipped.
				if (enemS [j] != null) {
					// Each tick takes 2% of MaxHp, capped at EnemyLevel * 1.5. With MaxHp 1000 and
					// level 10, 20 is above the cap of 15, so 15 is taken per tick, 150 over ten
					// ticks. The popup is passed the uncapped 20.
					float skillDMG = enemS [j].MaxHp * 0.02f;
					if (skillDMG < (enemS [j].EnemyLevel * 1.5f)) {
						enemS [j].Hp -= skillDMG;
					} else {
						enemS [j].Hp -= enemS [j].EnemyLevel * 1.5f;
					}
					PopupController.CreatePopupE (skillDMG, enemS [j].transform, false);
				}
			}
		}
		// remove particles
		Destroy (tileFire);
	}
	/// <summary>
	/// Public entry for the enemy-side fire coroutine, the counterpart of AllyTileFireVoid.
	/// </summary>
	public void EnemyTileFireVoid(int X, int Z){
		StartCoroutine (EnemyTileFire (X, Z));
	}
	/// <summary>
	/// Burns the allies found on the tile when it starts, for ten ticks 0.1 seconds apart, then
	/// removes the fire effect.
	/// </summary>
	IEnumerator EnemyTileFire(int X, int Z){
		// create particles
		GameObject tileFire = Instantiate (TileOnFireObj, TileArray [X, Z].transform.position, Quaternion.Euler(-90f,0f,0f));
		RaycastHit[] hit;
		List<Transform> hitAlly = new List<Transform> ();
		List<AllyStats> allyS = new List<AllyStats> ();
		hitAlly.Clear ();
		allyS.Clear ();
		hit = Physics.BoxCastAll (TileArray [X, Z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
		foreach (RaycastHit a in hit) {
			if (a.transform.tag == "Ally") {
				hitAlly.Add (a.transform);
			}
		}
		for (int i = 0; i < hitAlly.Count; i++) {
			if (hitAlly [i].transform.gameObject.GetComponent<AllyStats> () == null) {
				if (hitAlly [i].transform.gameObject.GetComponentInParent<AllyStats> () != null) {
					if (allyS.Contains (hitAlly[i].transform.gameObject.GetComponentInParent<AllyStats> ()) == false) {
						allyS.Add (hitAlly[i].transform.gameObject.GetComponentInParent<AllyStats> ());
					}
				}
			} else {
				if (allyS.Contains (hitAlly[i].transform.gameObject.GetComponent<AllyStats> ()) == false) {
					allyS.Add (hitAlly[i].transform.gameObject.GetComponent<AllyStats> ());
				}
			}
		}
		for (int i = 0; i < 10; i++) {
			yield return new WaitForSeconds (0.1f);
			for (int j = 0; j < allyS.Count; j++) {
				if (allyS [j] != null) {
					// The 2% of MaxHp is split by the number of allies caught, then scaled by a
					// random 0.3 to 1 each tick. Two allies with MaxHp 500 each take 500 * 0.01 =
					// 5 times the roll, so 1.5 to 5 per tick. The popup shows the value before the
					// roll.
					float skillDMG = allyS [j].MaxHp * (0.02f/allyS.Count);
					float randomCap = Random.Range (0.3f, 1f);
					allyS [j].Hp -= skillDMG*randomCap;
					PopupController.CreatePopupE (skillDMG, allyS [j].transform, false);
				}
			}
		}
		// remove particles
		Destroy (tileFire);
	}

	/// <summary>
	/// Spawns boss minions. With bossDieSpawn, it first places dieSpawnqty minions at once near the
	/// boss's cell and clears StartBossDieSpawn. It then adds one minion every spawnInterval
	/// seconds while the loop condition holds, counting each one in StageWin's EnemyCount.
	/// </summary>
	IEnumerator BossSpawn(GameObject spawn, EnemyStats boss, float spawnInterval, int level, int xOffset, int spawnqty, bool bossDieSpawn, int dieSpawnqty){
		// Set before any yield, so BossSpawnCall refuses further starts from this moment on.
		IsSpawning = true;
		if (bossDieSpawn) {
			for (int i = 0; i < dieSpawnqty; i++) {
				int newX;
				// The column is the boss column minus xOffset, clamped to 0 to 9. The row starts
				// at the boss row and rises by one for each minion, up to the top row 9.
				int bossX = boss.XArrayLocation - xOffset;
				int bossZ = Mathf.Min (boss.ZArrayLocation + i, 9);
				if (bossX > 9) {
					newX = 9;
				} else if (bossX < 0) {
					newX = 0;
				} else {
					newX = bossX;
				}
				// Example: boss at column 7, row 8, xOffset 2, three minions. They go to cells (5,
				// 8), (5, 9) and (5, 9), so minions past the top row share row 9.
				Vector3 spawnPos = TileArray [newX, bossZ].transform.position;
				GameObject spawns = Instantiate (spawn, spawnPos, Quaternion.identity);
				// The spawn prefab must have EnemyStats on its root object, or the lines below
				// throw.
				EnemyStats spawnEstats = spawns.GetComponent<EnemyStats> ();
				spawnEstats.EnemyLevel = level;
				spawnEstats.updateStats ();
				spawnEstats.IsBossSpawn = true;
				// Each minion gets a health bar from healthCanvas, placed at the screen point
				// HpBarHeight above the spawn and parented under EnemySpawn's HealthBarHolder. The
				// HealthCanvas fields make it follow the minion, and EnemyStats keeps a reference
				// to it in HealthBar.
				GameObject childObj = Instantiate (healthCanvas, Camera.main.WorldToScreenPoint (new Vector3 (spawnPos.x, spawnPos.y + spawnEstats.HpBarHeight, spawnPos.z)), Quaternion.identity, EnemySpawn.Instance.HealthBarHolder.transform);
				childObj.GetComponent<HealthCanvas> ().parentTransform = spawns.transform;
				childObj.GetComponent<HealthCanvas> ().StartFollow = true;
				spawnEstats.HealthBar = childObj;
			}
			// Cleared after the death spawns, so Update stops calling BossSpawnCall and a queued
			// StartBossDieSpawn2 can be promoted.
			StartBossDieSpawn = false;
		}
		// spawn codes
		if (spawn == null) {
			// With no prefab, the first half of the loop condition fails at once.
			IsSpawning = false;
		}	
		// Runs while the boss is alive and either EnemyCount is within spawnqty (with a prefab and
		// IsSpawning still true, so clearing IsSpawning from outside ends it) or spawnqty is -1,
		// which ignores the count. With spawnqty 5 and EnemyCount 3, minions spawn at counts 3, 4
		// and 5 and stop once the count reaches 6.
		while (((BossAlive == true) && (spawnqty >= StageWin.Instance.EnemyCount) && (spawn != null) && (IsSpawning == true)) || ((BossAlive == true) && (spawnqty == -1))) {
			// Defaults to column 9 and stays there when bossX is negative, unlike the death
			// spawns, which clamp a negative column to 0.
			int newX = 9;
			int bossX = boss.XArrayLocation - xOffset;
			if (bossX > 9) {
				newX = 9;
			} else if (bossX >= 0) {
				newX = bossX;
			}
			// Random.Range with ints excludes its upper bound, so rows 0 to 8 can be chosen and
			// row 9 never is.
			int bossZ = Random.Range (0, 9);
			Vector3 spawnPos = TileArray [newX, bossZ].transform.position;
			GameObject spawns = Instantiate (spawn, spawnPos, Quaternion.identity);
			EnemyStats spawnEstats = spawns.GetComponent<EnemyStats> ();
			spawnEstats.EnemyLevel = level;
			spawnEstats.updateStats ();
			spawnEstats.IsBossSpawn = true;
			GameObject childObj = Instantiate (healthCanvas, Camera.main.WorldToScreenPoint (new Vector3 (spawnPos.x, spawnPos.y + spawnEstats.HpBarHeight, spawnPos.z)), Quaternion.identity, EnemySpawn.Instance.HealthBarHolder.transform);
			childObj.GetComponent<HealthCanvas> ().parentTransform = spawns.transform;
			childObj.GetComponent<HealthCanvas> ().StartFollow = true;
			spawnEstats.HealthBar = childObj;
			// Counting the minion here is what lets the spawnqty limit end the loop.
			StageWin.Instance.EnemyCount++;
			yield return new WaitForSeconds (spawnInterval);
		}
		// Cleared on every exit, so BossSpawnCall can start a new run.
		IsSpawning = false;
	}

	// SPECIAL FUNCTIONS
	IEnumerator Skill04TileFire(int X, int Z){
		// create particles
		GameObject tileFire = Instantiate (Particle04, TileArray [X, Z].transform.position, Quaternion.Euler(-90f,0f,0f));
		// Skill04's per-tile fire. As in AllyTileFire, targets are gathered once. Each tick deals
		// 2% of MaxHp times a random 0.3 to 1, with no level cap, which comes to 6% to 20% of
		// MaxHp over the ten ticks.
		RaycastHit[] hit;
		List<Transform> hitEnemy = new List<Transform> ();
		List<EnemyStats> enemS = new List<EnemyStats> ();
		hitEnemy.Clear ();
		enemS.Clear ();
		hit = Physics.BoxCastAll (TileArray [X, Z].transform.position, new Vector3 (0.45f, 0.45f, 0.45f), new Vector3 (0, 1, 0), Quaternion.identity, 3);
		foreach (RaycastHit a in hit) {
			if (a.transform.tag == "Enemy") {
				hitEnemy.Add (a.transform);
			}
		}
		for (int i = 0; i < hitEnemy.Count; i++) {
			if (hitEnemy [i].transform.gameObject.GetComponent<EnemyStats> () == null) {
				if (hitEnemy [i].transform.gameObject.GetComponentInParent<EnemyStats> () != null) {
					if (enemS.Contains (hitEnemy[i].transform.gameObject.GetComponentInParent<EnemyStats> ()) == false) {
						enemS.Add (hitEnemy[i].transform.gameObject.GetComponentInParent<EnemyStats> ());
					}
				}
			} else {
				if (enemS.Contains (hitEnemy[i].transform.gameObject.GetComponent<EnemyStats> ()) == false) {
					enemS.Add (hitEnemy[i].transform.gameObject.GetComponent<EnemyStats> ());
				}
			}
		}
		// A tile with no enemies still waits the full second before its effect is removed.
		for (int i = 0; i < 10; i++) {
			yield return new WaitForSeconds (0.1f);
			for (int j = 0; j < enemS.Count; j++) {
				if (enemS [j] != null) {
					float skillDMG = enemS [j].MaxHp * 0.02f;
					float randomCap = Random.Range (0.3f, 1f);
					enemS [j].Hp -= skillDMG*randomCap;
					PopupController.CreatePopupE (skillDMG, enemS [j].transform, false);
				}
			}
		}
		// remove particles
		Destroy (tileFire);
		if (Skill04EndTrigger == true) {
			Skill04FireTrigger = false;
			Skill04EndTrigger = false;
		}
	}
	/// <summary>
	/// Six rounds of hits, 0.35 seconds apart, on every live enemy in Skill05enemS. The particle
	/// stays one unit above the start tile until the last wait ends, about 2.1 seconds.
	/// </summary>
	IEnumerator Skill05RapidAttack(int X, int Z, float dmg){
		// Particle Create
		Vector3 ParticlePos = new Vector3 (TileArray [X, Z].transform.position.x, TileArray [X, Z].transform.position.y+1, TileArray [X, Z].transform.position.z);
		GameObject AttackParticle = Instantiate (Particle05, ParticlePos, Quaternion.Euler(0f,90f,0f));
		// Crit chance is the square root of AllyStats05's bDex over 100, and the crit multiplier
		// is 1 + bDex^1.1 * 8 / 1000. With bDex 100, the chance is 10 / 100 = 0.1 and the
		// multiplier is about 1 + 158.5 * 0.008 ≈ 2.27.
		float critChance = Mathf.Pow (AllyStats05.Instance.bDex, 0.5f)/100f;
		float critvalue = 1f + (Mathf.Pow (AllyStats05.Instance.bDex, 1.1f)*8f/1000f);
		// Each hit deals half the skill damage, or that half times the crit multiplier, so six
		// normal hits total 3 times dmg.
		float NormalDmg = dmg/2f;
		float CritDmg = dmg/2f*critvalue;
		for (int i = 0; i < 6; i++) {
			for (int j = 0; j < Skill05enemS.Count; j++) {
				if (Skill05enemS [j] != null) {
					// The crit roll is made separately for each enemy in each round.
					if (Random.value < critChance) {
						PopupController.CreatePopupE (CritDmg, Skill05enemS [j].transform, true);
						Skill05enemS [j].Hp -= CritDmg;
					} else {
						PopupController.CreatePopupE (NormalDmg, Skill05enemS [j].transform, false);
						Skill05enemS [j].Hp -= NormalDmg;
					}
				}
			}
			yield return new WaitForSeconds (0.35f);
		}
		// Particle Remove
		Destroy (AttackParticle);
	}
	// Update is called once per frame
	void Update () {
		// While set, this retries every frame. BossSpawnCall ignores it during a running
		// BossSpawn, so death spawns wait until that run ends.
		if (StartBossDieSpawn == true) {
			BossSpawnCall (Spawn, BossEnemyStats, SpawnInterval, EnemyLevel, SpawnxOffset, SpawnQty, true, DieSpawnQty);
		}
		// A queued request is promoted only once the first flag is clear. This check comes after
		// the call above, so the promoted request is acted on in the next frame.
		if ((StartBossDieSpawn2 == true) && (StartBossDieSpawn == false)) {
			StartBossDieSpawn = true;
			StartBossDieSpawn2 = false;
		}
		// Starts one Skill04TileFire for each column of the stored row, all in a single frame.
		if (Skill04FireTrigger == true) {
			for (int i = 0; i < 10; i++) {
				Skill04i = i;
				if (Skill04i >= 0 && Skill04j >= 0 && Skill04i < TileArray.GetLength (0) && Skill04j < TileArray.GetLength (1)) {
					StartCoroutine (Skill04TileFire (Skill04i, Skill04j));
				}
			}
			// Cleared so that one firing of Skill04 burns the row only once.
			Skill04FireTrigger = false;
		}
	}
}
