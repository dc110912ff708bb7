/// <summary>
/// Four game states; INGAME, valued zero, is what any unassigned field of this type holds.
/// </summary>
public enum GameState
{
    INGAME,
    GAMEOVER,
    WIN,
    WAIT
}
