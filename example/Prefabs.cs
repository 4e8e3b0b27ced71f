using UnityEngine;

/// <summary>What the game's prefabs and its Resources folder hold, built once as assets.</summary>
public static class Prefabs
{
    public static GameObject GameMaster;
    /// <summary>Enemy prefabs by enemy id: 1..12 the zodiac animals, then the bosses.</summary>
    public static GameObject[] Enemies;

    public static void Register()
    {
        Enemies = new GameObject[20];
        for (int i = 1; i < Enemies.Length; i++)
        {
            int id = i;
            Enemies[i] = PlayerLoop.Prefab(() =>
            {
                var g = new GameObject("Enemy" + id);
                g.AddComponent<EnemyStats>().Element = (EnemyStats.elements)(id % 4);
                return g;
            });
        }
        GameMaster = PlayerLoop.Prefab(() =>
        {
            var g = new GameObject("GameMaster");
            var spawn = g.AddComponent<EnemySpawn>();
            spawn.EnemyObj = Enemies;
            foreach (var f in typeof(EnemySpawn).GetFields())
                if (f.Name.StartsWith("ST") && f.Name.EndsWith("EnemyList")) f.SetValue(spawn, new[] { 1, 11, 1 });
            return g;
        });
        Resources.Register("Prefabs/GameMaster", GameMaster);
    }
}
