using UnityEngine;

/// <summary>Scene 1, the battle, as the Unity scene file holds it.</summary>
public static class Battle
{
    public static void Build()
    {
    }
}
