using UnityEngine;

/// <summary>
/// Places shields (the paddle, or the dome).
/// </summary>
public class ShieldGenerator : DefenderGenerator
{
    public static int shieldCreated;

    protected override void Placed(GameObject defender)
    {
        shieldCreated++;
    }
}
