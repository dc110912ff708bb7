using UnityEngine;

/// <summary>
/// Places walls.
/// </summary>
public class BarrierGenerator : DefenderGenerator
{
    public static int barriersCreated;

    protected override void Placed(GameObject defender)
    {
        barriersCreated++;
    }
}
