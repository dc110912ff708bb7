using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main menu. Holds the counts and the stars earned by level, which the rounds write and the menu
/// reads; both are static so they carry across scene loads.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
    //enemies defeated
    public static int enemyCount;
    //stars earned, by level
    public static Dictionary<int, int> achievements = new Dictionary<int, int>();
}
