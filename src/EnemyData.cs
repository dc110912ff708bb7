/*
 * Holds the editor-authored data for one enemy type as a created asset; LevelClear reads its name,
 * icon and description to fill its screen.
 */
using UnityEngine;

[CreateAssetMenu]
public class EnemyData : ScriptableObject
{
    [Tooltip("Name of the enemy")]
    public string enemyName;
    [Tooltip("Unlock Icon Explaination")]
    public Sprite enemyIcon;
    [Tooltip("When the enemy will unlcok")]
    public int unlockLevel;
    [Tooltip("The prefab of the enemy to spawn")]
    public GameObject enemyPrefab;
    [TextArea(5,10)]
    [Tooltip("explaination description")]
    public string enemyDescription;
}
