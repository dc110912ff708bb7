/// <summary>
/// Names four defender kinds; members take the default values zero through three in declared order.
/// </summary>
public enum DefenderType
{
    Shield,
    Dome,
    Wall,
    Turret
}
