using System;
using System.Linq;
using UnityEngine;

/// <summary>The ally and enemy prefabs and the stage tables, with their Inspector values.</summary>
public static class Units
{
    public static readonly string[] CharacterNames = { "Capricorn", "Aquarius", "Pisces", "Aries", "Taurus", "Gemini",
        "Cancer", "Leo", "Virgo", "Libra", "Scorpio", "Sagittarius" };
    public static readonly string[] ZodiacNames = { "Rat", "Cow", "Tiger", "Rabbit", "Dragon", "Snake",
        "Horse", "Goat", "Monkey", "Chicken", "Dog", "Pig" };
    /// <summary>The boss stages (1111 is survival) and the boss each ends with, the one its intro
    /// names: rat, (survival), dog, goat, chicken, cow, monkey, horse.</summary>
    public static readonly int[] BossStages = { 1001, 1111, 1501, 2001, 2501, 3001, 3501, 4001 };
    static readonly int[] BossOfStage = { 16, 13, 17, 18, 13, 14, 15, 19 };
    /// <summary>The animals each stage sends, the ones its intro names (any where it names none).
    /// Stage 5 sends down one lane the tricky fighters (pushing cow, stunning monkey, confusing
    /// rabbit, poisoning snake, burning dog), then the armoured pig and an air dragon.</summary>
    static readonly int[][] StageAnimals = {
        new[] { 1, 1, 1, 1 }, new[] { 1 }, new[] { 1, 1, 11 }, new[] { 1 }, new[] { 2, 9, 4, 6, 11, 12, 5 }, new[] { 11 },
        new[] { 1, 11 }, new[] { 11, 10 }, new[] { 11, 10 }, new[] { 1 }, new[] { 1, 10 }, new[] { 11, 8 },
        new[] { 11, 8 }, new[] { 1, 10 }, new[] { 1, 11, 8 }, new[] { 8 }, new[] { 8 }, new[] { 1, 8, 10 },
        new[] { 8, 11 }, new[] { 11, 8 }, new[] { 3, 4 }, new[] { 2 }, new[] { 2 }, new[] { 2, 11 },
        new[] { 2, 8 }, new[] { 9 }, new[] { 9, 2 }, new[] { 7, 8, 2 }, new[] { 7, 8, 2 }, new[] { 7, 8, 9 },
        new[] { 6 }, new[] { 6 }, new[] { 3 }, new[] { 3 }, new[] { 12 }, new[] { 3, 12 },
        new[] { 2, 12, 8, 7, 10 }, new[] { 4 }, new[] { 3 }, Enumerable.Range(1, 12).ToArray(), new[] { 5 }, new[] { 3, 5 } };

    public static void Build()
    {
        Prefabs.Enemies = new GameObject[20];
        Prefabs.Enemies[0] = Enemy(0, "Slime", e => { });
        for (int id = 1; id <= 12; id++) Prefabs.Enemies[id] = Enemy(id, ZodiacNames[id - 1], Zodiac(id));
        // Survival's boss rounds draw from 13..18.
        string[] bosses = { "BossChicken", "BossCow", "BossMonkey", "BossRat", "BossDog", "BossGoat", "BossHorse" };
        int[] minions = { 10, 2, 9, 1, 11, 8, 7 };
        for (int id = 13; id <= 19; id++)
        {
            int b = id - 13;
            Prefabs.Enemies[id] = Enemy(id, bosses[b], e =>
            {
                e.IsBoss = true;
                e.Element = (EnemyStats.elements)(b % 4);
                e.FactorHealth = 3f;
                e.FactorAtk = 1f;
                e.BoxCastWidth = 3f;
                e.HpBarHeight = 2f;
                e.Spawn = Prefabs.Enemies[minions[b]];
                e.SpawnQty = 3;
                e.SpawnInterval = 6f;
                e.MoveSpeed = 4f;
                e.IsBossRooster = b == 0;
                e.IsBossBull = b == 1;
                e.BBullMaterial1 = Prefabs.Mat(new Color(1f, 0.6f, 0.2f));
                e.BBullMaterial2 = Prefabs.Mat(new Color(1f, 0.1f, 0.1f));
                e.IsBossMonkey = b == 2;
                if (b == 2) Shooter(e);
                e.BossDieSpawn = b == 3;
                e.DieSpawnQty = 1;
                e.hasKnockout = b == 4;
                if (b == 5) Area(e, 0, true);
            });
        }

        Prefabs.Allies = new GameObject[24];
        for (int i = 0; i < 24; i++) Prefabs.Allies[i] = Ally(i, i < 12 ? CharacterNames[i] : ZodiacNames[i - 12], AllyKind(i));
        // Gemini brings a twin two tiles behind it; the twin is a plain copy without that gift.
        Prefabs.GeminiTwin = Ally(5, "GeminiTwin", a => a.hasConfusion = true);
        Prefabs.Allies[5].GetComponent<AllyStats>().IsGeminiMain = true;
        Prefabs.Allies[5].GetComponent<AllyStats>().GeminiTwinobj = Prefabs.GeminiTwin;
    }

    /// <summary>Every kind of fighter occurs among the characters and buddies.</summary>
    static Action<AllyStats> AllyKind(int i)
    {
        switch (i)
        {
            // Capricorn and the dog set tiles burning; Aquarius and the cow push back; Pisces, the
            // dragon and Scorpio (the lead a new player has) shoot arrows; Aries, the rabbit and the
            // goat heal.
            case 0: return a => { a.hasBurn = true; a.BurnChance = 30f; };
            case 1: case 13: return a => { a.hasPushBack = true; a.PushbackChance = 30f; a.PushDistance = 1.5f; };
            case 2: case 16: case 10: return a => Shooter(a);
            case 3: case 15: case 19: return a => Healer(a);
            case 4: return a => { Shooter(a); a.RangedPreload = true; };
            case 5: case 21: return a => { a.hasConfusion = true; a.ConfusionChance = 30f; };
            case 6: case 17: return a => { a.AOE = true; a.AOEchoice = 0; a.AOEPoison = a.AllyInst == AllyStats.allyInst.Instance18; a.PoisonDuration = 3f; a.PoisonPercentage = 10f; };
            case 7: return a => { a.hasKnockout = true; a.KnockoutChance = 5f; };
            case 8: case 20: return a => { Shooter(a); a.AOE = true; a.isRangedAOE = true; a.AOEchoice = 3; a.AOEStun = true; a.StunChance = 30f; };
            case 9: return a => { a.hasRandomEffect = true; a.RandomEffectChance = 30f; a.PoisonDuration = 3f; a.PoisonPercentage = 10f; a.PushDistance = 1f; };
            case 11: return a => { Shooter(a); a.AOE = true; a.isRangedAOE = true; a.AOEchoice = 2; a.AOEPoison = true; a.PoisonDuration = 3f; a.PoisonPercentage = 10f; };
            case 12: case 18: return a => a.MoveSpeed = 16f;
            case 22: return a => { a.hasBurn = true; a.BurnChance = 30f; };
            default: return a => { };
        }
    }

    /// <summary>The zodiac enemies, each with its own way of fighting. The chances multiply the crit
    /// chance (1% at Dex 1, 1.4% at Dex 2), so the cow's push, the rabbit's confusion and the
    /// monkey's stun land on about every other hit.</summary>
    static Action<EnemyStats> Zodiac(int id)
    {
        switch (id)
        {
            case 2: return e => { e.FactorHealth = 1f; e.hasPushBack = true; e.PushbackChance = 50f; e.PushDistance = 1f; e.FactorDex = 1f; };
            case 3: return e => { e.FactorAtk = 1f; e.FactorDex = 2f; };
            case 4: return e => { e.MoveSpeed = 12f; e.hasConfusion = true; e.ConfusionChance = 50f; e.FactorDex = 1f; };
            case 5: return e => Shooter(e);
            case 6: return e => Area(e, 0, true);
            case 7: return e => e.MoveSpeed = 14f;
            case 8: return e => { Shooter(e); e.Healing = true; e.HealingProjectile = Prefabs.HealOrb; };
            case 9: return e => { Shooter(e); e.AOE = true; e.isRangedAOE = true; e.AOEchoice = 3; e.AOEStun = true; e.StunChance = 30f; e.FactorDex = 2f; };
            case 10: return e => { e.hasRandomEffect = true; e.RandomEffectChance = 40f; e.FactorDex = 1f; e.PoisonDuration = 3f; e.PoisonPercentage = 10f; e.PushDistance = 1f; };
            case 11: return e => Area(e, 1, false);
            // The armoured pig: Def 100 at level 1 lets 70% of a hit through.
            case 12: return e => { e.MoveSpeed = 5f; e.FactorHealth = 1.5f; e.FactorDef = 100f; };
            default: return e => { };
        }
    }

    static void Shooter(AllyStats a) { a.Ranged = true; a.Projectile = Prefabs.Arrow; a.ProjectileSpeed = 6f; }
    static void Healer(AllyStats a) { Shooter(a); a.Healing = true; a.HealingProjectile = Prefabs.HealOrb; }
    static void Shooter(EnemyStats e) { e.Ranged = true; e.Projectile = Prefabs.EnemyShot; e.ProjectileSpeed = 6f; }

    /// <summary>A melee area attack on the tiles ahead; shape 1 leaves a tile burning, poison poisons.</summary>
    static void Area(EnemyStats e, int shape, bool poison)
    {
        e.AOE = true;
        e.AOEchoice = shape;
        e.AOEoffset = 1;
        e.AOEPoison = poison;
        e.PoisonDuration = 3f;
        e.PoisonPercentage = 10f;
    }

    /// <summary>The parts every unit has: a box collider the rays and box casts find, the animator
    /// whose attack clip calls AttackLoadProjectile and AttackEvent, and the children the stats
    /// scripts use (projectile anchor, body renderer as child 1, stun, poison and confusion marks).</summary>
    static GameObject Body(string name, string tag, Color colour)
    {
        GameObject g = new GameObject(name) { tag = tag };
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.5f, 0f);
        box.size = new Vector3(0.8f, 1f, 0.8f);
        g.AddComponent<Animator>().runtimeAnimatorController = Prefabs.UnitAnimation;
        Ui.Obj("ProjectileAnchor", g.transform).transform.localPosition = new Vector3(0f, 0.6f, 0f);
        Prefabs.Paint(Ui.Obj("Body", g.transform), colour);
        foreach (string mark in new[] { "Stunned", "Poisoned", "Confused" }) Ui.Obj(mark, g.transform).SetActive(false);
        return g;
    }

    static GameObject Ally(int index, string name, Action<AllyStats> kind)
    {
        return Prefabs.Asset(() =>
        {
            GameObject g = Body(name, "Ally", new Color(0.3f, 0.5f, 1f));
            AllyStats a = g.AddComponent<AllyStats>();
            a.AllyInst = (AllyStats.allyInst)index;
            a.MoveSpeed = 10f;
            a.AttkDist = 0.4f;
            a.HpBarHeight = 1.2f;
            a.SkillStarlightCost = 3f;
            a.PushDistance = 1f;
            a.ProjectileAnchor = g.transform.Find("ProjectileAnchor").gameObject;
            a.StunParticle = g.transform.Find("Stunned").gameObject;
            a.PoisonedParticle = g.transform.Find("Poisoned").gameObject;
            a.ConfuseParticle = g.transform.Find("Confused").gameObject;
            kind(a);
            return g;
        });
    }

    static GameObject Enemy(int id, string name, Action<EnemyStats> kind)
    {
        return Prefabs.Asset(() =>
        {
            GameObject g = Body(name, "Enemy", new Color(0.9f, 0.2f, 0.2f));
            EnemyStats e = g.AddComponent<EnemyStats>();
            e.EnemyZodiacNumber = id <= 12 ? id : 0;
            e.Buddy = (EnemyStats.buddy)Math.Max(0, Math.Min(11, id - 1));
            e.Element = (EnemyStats.elements)((id + 3) % 4);
            e.MoveSpeed = 8f;
            e.AttkDist = 0.4f;
            e.HpBarHeight = 1.2f;
            // Twice the plain exp, so the first stage won already brings the lead a level.
            e.FactorExpDrop = 2f;
            e.ProjectileAnchor = g.transform.Find("ProjectileAnchor").gameObject;
            e.StunParticle = g.transform.Find("Stunned").gameObject;
            e.PoisonedParticle = g.transform.Find("Poisoned").gameObject;
            e.ConfuseParticle = g.transform.Find("Confused").gameObject;
            kind(e);
            return g;
        });
    }

    /// <summary>The ST&lt;n&gt; tables of every stage the scripts name: a short list played in two
    /// waves (one for boss stages), so a stage takes about a minute.</summary>
    public static void Stages(EnemySpawn s)
    {
        for (int n = 1; n <= StageLock.stages; n++)
        {
            int[] animals = StageAnimals[n - 1];
            int[] ids = Enumerable.Range(0, Math.Max(3 + n / 15, animals.Length)).Select(i => animals[i % animals.Length]).ToArray();
            // Stage 1 (the tutorial) and stage 5 come down one lane.
            int[] rows = ids.Select((x, i) => n == 1 || n == 5 ? 5 : 1 + (3 * i + n) % 10).ToArray();
            Stage(s, n, ids, 1 + (n - 1) / 6, rows, new[] { n == 1 ? 4f : 6f });
        }
        for (int i = 0; i < BossStages.Length; i++)
        {
            int boss = BossOfStage[i];
            int[] ids = { Prefabs.Enemies[boss].GetComponent<EnemyStats>().Spawn.GetComponent<EnemyStats>().EnemyZodiacNumber, boss };
            // The boss dog comes alone.
            if (BossStages[i] == 1501) ids = new[] { boss };
            Stage(s, BossStages[i], ids, 1 + (BossStages[i] / 100 - 1) / 6, ids.Select((x, j) => 4 + j).ToArray(), new float[0]);
        }
        // The plain lists EnemySpawn reads before it looks the stage up.
        s.EnemyList = s.ST1EnemyList;
        s.SpawnEnemyLevel = s.ST1SpawnEnemyLevel;
        s.SecondsToSpawn = s.ST1SecondsToSpawn;
        s.SpawnRowNumber = s.ST1SpawnRowNumber;
        s.WaveDelay = s.ST1WaveDelay;
    }

    static void Stage(EnemySpawn s, int n, int[] ids, int level, int[] rows, float[] waveDelay)
    {
        Set(s, n, "EnemyList", ids);
        Set(s, n, "SpawnEnemyLevel", ids.Select(i => level).ToArray());
        Set(s, n, "SecondsToSpawn", ids.Select((x, i) => 3f + 4f * i).ToArray());
        Set(s, n, "SpawnRowNumber", rows);
        Set(s, n, "WaveDelay", waveDelay);
    }

    static void Set(EnemySpawn s, int n, string table, object value) { typeof(EnemySpawn).GetField("ST" + n + table).SetValue(s, value); }
}
