/*
 * Builds every prefab the game uses in code and keeps each one either in a static field or in
 * Resources under a "Prefabs/..." path, where it can be looked up by name. Register does the work
 * in a fixed order. The shader comes first, because every Paint needs it. The shots and
 * UnitAnimation come next, because Units.Build reads them. The unit arrays follow, then the
 * previews, and GameMaster comes last because it wires all of them into its components. Each
 * builder is passed to PlayerLoop.Prefab through Asset.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What the game's prefabs and its Resources folder hold, built once as assets.</summary>
public static class Prefabs
{
    /// <summary>The layer of the tiles, which CreateAlly's TileMask picks.</summary>
    public const int TileLayer = 8;

    /// <summary>"Prefabs/GameMaster": CreateAlly, StageWin, EnemySpawn (with the stage tables) and
    /// TileCreate; the battle scene holds an instance of it.</summary>
    public static GameObject GameMaster;
    /// <summary>Enemy prefabs by enemy id: 1..12 the zodiac animals, 13..18 the bosses, 0 a slime.</summary>
    public static GameObject[] Enemies;
    /// <summary>The units CreateAlly summons: 12 characters, then 12 buddies.</summary>
    public static GameObject[] Allies;
    /// <summary>The starlight each unit costs, by the same index as Allies.</summary>
    public static readonly float[] Costs = { 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 1, 2, 2, 2, 2, 2, 1, 2, 2, 2, 2, 3 };

    public static GameObject AllyHealthBar, EnemyHealthBar, SpawnTimer, Tile, Tile2, TileHighlight, TileOnFire,
        Cone, Poop, ConeTimer, PoopTimer, Arrow, EnemyShot, HealOrb, GeminiTwin;
    public static GameObject[] AllyPreviews;
    public static RuntimeAnimatorController UnitAnimation;
    public static readonly Sprite[] EleIcons = { new Sprite("AIR"), new Sprite("EARTH"), new Sprite("FIRE"), new Sprite("WATER") };

    /// <summary>
    /// Shared by every material Mat makes; it stays unset until Register runs.
    /// </summary>
    static Shader shader;

    public static void Register()
    {
        shader = Shader.Register("Standard");
        // Units play their attack clip on the trigger "Attack!"; its events load and release the shot.
        UnitAnimation = Controller(Clip("Idle", 1f), Clip("Attack!", 1f, "AttackLoadProjectile", 0.25f, "AttackEvent", 0.5f));

        AllyHealthBar = HealthBar("AllyHealth");
        EnemyHealthBar = HealthBar("HealthEnemy");
        // This bar also gets a path of its own outside the "Prefabs/name" pattern that Register
        // uses.
        Resources.Register("Prefabs/HealthHome/HealthEnemy", EnemyHealthBar);
        Register("Timer", () => Ui.Obj("Timer", null, typeof(GeneralTimer)));
        SpawnTimer = Asset(() => Ui.Obj("SpawnTimer", null, typeof(SpawnTimerScript)));

        Tile = TilePrefab("Tile", new Color(0.45f, 0.7f, 0.4f));
        Tile2 = TilePrefab("Tile2", new Color(0.35f, 0.6f, 0.3f));
        TileHighlight = Marker("TileHighlight", new Color(0.6f, 0.8f, 1f));
        TileOnFire = Marker("TileOnFire", new Color(1f, 0.4f, 0f));
        string[] elements = { "Air", "Earth", "Fire", "Water" };
        Color[] colours = { new Color(0.8f, 1f, 1f), new Color(0.6f, 0.4f, 0.2f), new Color(1f, 0.3f, 0.2f), new Color(0.2f, 0.4f, 1f) };
        for (int i = 0; i < 4; i++)
        {
            // C# shares one for-loop variable across all iterations, so each lambda needs its own
            // copy. If a builder ran after the loop ended, a captured i would read 4 and the array
            // lookups would be out of range.
            int e = i;
            Register("Tile" + elements[e], () => Marker("Tile" + elements[e], colours[e]));
            Register("Ele" + elements[e].ToUpper() + "soul", () => Ui.Obj("Ele" + elements[e].ToUpper() + "soul", null, typeof(CollectElement)));
        }
        // The foreach variable is fresh on each pass, so capturing p directly is fine here.
        foreach (string p in new[] { "Particle01", "Particle02", "Particle04", "Particle05", "Particle06", "Particle10", "Particle11",
            "Particle12", "ParticleEnemyAOE", "ParticleAllyAOE" })
            Register(p, () => Ui.Obj(p, null));

        // Item2 is the popup's life in seconds and becomes the length of its clip.
        foreach (var popup in new[] { Tuple.Create("PopupParent", 1f), Tuple.Create("PopupParent2", 1f), Tuple.Create("PopupParentE1", 1f),
            Tuple.Create("PopupParentE2", 1f), Tuple.Create("PopupParentCoin", 1.5f), Tuple.Create("PopupParentCoin2", 1.5f),
            Tuple.Create("PopupParentStardust", 1.5f), Tuple.Create("PopupHeal", 1f), Tuple.Create("PopupScreenText", 2f),
            Tuple.Create("PopupParentSkill", 1.5f), Tuple.Create("PopupPoison", 1f), Tuple.Create("PopupKO", 1f), Tuple.Create("PopupKO_E", 1f) })
            Register(popup.Item1, () => Popup(popup.Item1, popup.Item2));

        Cone = Obstacle("Cone");
        Poop = Obstacle("Poop");
        ConeTimer = Clock("ConeTimer");
        PoopTimer = Clock("PoopTimer");
        Arrow = Shot("Arrow");
        EnemyShot = Shot("EnemyShot");
        HealOrb = Shot("HealOrb");

        // Units reads Arrow, EnemyShot, HealOrb and UnitAnimation, so this call must come after
        // those are built.
        Units.Build();
        // Makes one half-transparent preview per ally, at the same index as Allies, named
        // "Preview" plus the ally's name.
        AllyPreviews = Allies.Select(a => Marker("Preview" + a.name, new Color(1f, 1f, 1f, 0.5f))).ToArray();
        // BuildGameMaster reads Allies, Enemies, AllyPreviews, SpawnTimer and the obstacles, so it
        // has to come last.
        GameMaster = Asset(BuildGameMaster);
        Resources.Register("Prefabs/GameMaster", GameMaster);
    }

    static GameObject BuildGameMaster()
    {
        GameObject g = new GameObject("GameMaster");
        // StageWin starts before EnemySpawn, which reads StageWin.Instance on survival boss rounds.
        StageWin win = g.AddComponent<StageWin>();
        win.GameMaster = g;
        CreateAlly create = g.AddComponent<CreateAlly>();
        create.Ally = Allies;
        create.Costs = Costs;
        create.healthCanvas = AllyHealthBar;
        // Shifting 1 left by 8 gives 256, a mask with only the tile layer set, matching the layer
        // given in TilePrefab.
        create.TileMask = 1 << TileLayer;

        TileCreate tiles = g.AddComponent<TileCreate>();
        tiles.XTileSize = 10;
        tiles.ZTileSize = 10;
        // Rows lie at z -2..7, the lanes the rooster boss jumps between.
        tiles.Zshift = 2.5f;
        tiles.AllyHL = AllyPreviews;
        // Under GameMaster, so the touch messages sent upwards from a tile reach CreateAlly.
        tiles.TilesMaster = Ui.Obj("TilesMaster", g.transform);
        // The AOE particle holder also lives under GameMaster.
        tiles.AOEParticleMaster = Ui.Obj("AOEParticleMaster", g.transform);
        tiles.AssignedTile = Tile;
        tiles.AssignedTile2 = Tile2;
        tiles.InstOnTile = TileHighlight;
        tiles.TileOnFireObj = TileOnFire;

        EnemySpawn spawn = g.AddComponent<EnemySpawn>();
        spawn.EnemyObj = Enemies;
        // Only the rat (id 1) is on the random list.
        spawn.RandomEnemyList = new[] { Enemies[1] };
        spawn.healthCanvas = EnemyHealthBar;
        spawn.timer = SpawnTimer;
        spawn.ConeObj = Cone;
        spawn.ConeTimer = ConeTimer;
        spawn.ConeSpawnStages = new[] { 3, 8, 13, 18, 23, 28, 33, 38 };
        // Gives one 10-second interval for each of the eight cone stages, so the two arrays match
        // index by index.
        spawn.ConeInterval = spawn.ConeSpawnStages.Select(s => 10f).ToArray();
        spawn.PoopObj = Poop;
        spawn.PoopTimer = PoopTimer;
        spawn.PoopSpawnStages = new[] { 5, 11, 17, 24, 31, 37, 41 };
        // Likewise, one 12-second interval for each of the seven poop stages.
        spawn.PoopInterval = spawn.PoopSpawnStages.Select(s => 12f).ToArray();
        // Fills the per-stage ST tables by reflection and reads the boss minions from Enemies, so
        // Units.Build must have run first.
        Units.Stages(spawn);
        return g;
    }

    /// <summary>A prefab asset registered under "Prefabs/name".</summary>
    static void Register(string name, Func<GameObject> build) { Resources.Register("Prefabs/" + name, Asset(build)); }

    public static GameObject Asset(Func<GameObject> build) { return PlayerLoop.Prefab(build); }

    public static Material Mat(Color c) { return new Material(shader) { color = c }; }

    public static Renderer Paint(GameObject g, Color c)
    {
        Renderer r = g.AddComponent<Renderer>();
        // Every call makes a new Material, so two prefabs never share one.
        r.sharedMaterial = Mat(c);
        return r;
    }

    public static AnimationClip Clip(string name, float length, params object[] events)
    {
        var clip = new AnimationClip { name = name, length = length };
        // The event arguments come as pairs of name and time; a trailing unpaired item is dropped.
        // Times must be boxed floats (for example 0.25f), because a boxed int fails the float
        // cast. For example, the attack clip's four arguments make two events, at 0.25 and 0.5.
        clip.events = Enumerable.Range(0, events.Length / 2)
            .Select(i => new AnimationEvent { functionName = (string)events[2 * i], time = (float)events[2 * i + 1] }).ToArray();
        return clip;
    }

    public static RuntimeAnimatorController Controller(params AnimationClip[] clips)
    {
        return new RuntimeAnimatorController { animationClips = clips };
    }

    static GameObject TilePrefab(string name, Color c)
    {
        return Asset(() =>
        {
            // The "Tile" tag plus the tile layer let CreateAlly's mask-filtered ray find the tile.
            // The collider is a flat 1 by 0.1 by 1 slab.
            GameObject g = new GameObject(name) { tag = "Tile", layer = TileLayer };
            g.AddComponent<BoxCollider>().size = new Vector3(1f, 0.1f, 1f);
            Paint(g, c);
            g.AddComponent<Taken>();
            g.AddComponent<TileCheck>();
            return g;
        });
    }

    /// <summary>Something drawn on a tile (a highlight, a fire, an effect): a renderer, no collider.</summary>
    static GameObject Marker(string name, Color c) { return Asset(() => { GameObject g = new GameObject(name); Paint(g, c); return g; }); }

    static GameObject HealthBar(string name)
    {
        return Asset(() =>
        {
            GameObject g = Ui.Panel(name, null);
            HealthCanvas bar = g.AddComponent<HealthCanvas>();
            // The slider sits on a child panel and starts at 1, a full bar.
            bar.HealthSlider = Ui.Panel("Slider", g.transform).AddComponent<Slider>();
            bar.HealthSlider.value = 1f;
            return g;
        });
    }

    /// <summary>A popup: PopupTextScript on the root, the animator and its Text on the child; the
    /// clip's length is the popup's life.</summary>
    static GameObject Popup(string name, float life)
    {
        // Popup has no Asset wrap of its own; Register wraps it when it passes the builder.
        GameObject g = Ui.Panel(name, null);
        PopupTextScript popup = g.AddComponent<PopupTextScript>();
        GameObject text = Ui.Panel("Text", g.transform);
        popup.animator = text.AddComponent<Animator>();
        popup.animator.runtimeAnimatorController = Controller(Clip("Popup", life));
        popup.valueText = text.AddComponent<Text>();
        return g;
    }

    static GameObject Obstacle(string tag)
    {
        return Asset(() =>
        {
            GameObject g = new GameObject(tag) { tag = tag };
            g.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1f, 0.8f);
            // A "Cone" tag paints orange; any other tag paints brown.
            Paint(g, tag == "Cone" ? new Color(1f, 0.5f, 0f) : new Color(0.4f, 0.25f, 0.1f));
            g.AddComponent<ObjectDestructionTimer>();
            return g;
        });
    }

    /// <summary>
    /// The countdown text starts at "15".
    /// </summary>
    static GameObject Clock(string name) { return Asset(() => { GameObject g = Ui.Panel(name, null); Ui.Txt("Text", g.transform, "15"); return g; }); }

    /// <summary>
    /// A projectile is a bare object carrying ProjectileScript, with no renderer or collider added
    /// here.
    /// </summary>
    static GameObject Shot(string name) { return Asset(() => Ui.Obj(name, null, typeof(ProjectileScript))); }
}
