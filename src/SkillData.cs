/*
 * Holds the editor-authored settings for one skill as an asset: its display text and icon, the
 * prefab to spawn, its unlock level, and its active and cooldown durations.
 */
using UnityEngine;

[CreateAssetMenu]
public class SkillData : ScriptableObject
{
    [Tooltip("The name of the skill")]
    public string skillName;
    [Tooltip("The icon of the skill")]
    public Sprite skillIcon;
    [TextArea(3,10)]
    [Tooltip("The description of the skill")]
    public string skillDescription;
    [Tooltip("The button to use the skill")]
    public string buttonName;

    [Space(5)]
    [Header("Skill settings")]
    [Tooltip("Prefab that will be spawn")]
    public GameObject skillPrefab;
    public DefenderType defenderType;
    /// <summary>
    /// CooldownIcon shows the skill only once LevelManager.currentLevel reaches or passes this
    /// value.
    /// </summary>
    [Tooltip("When the skill will unlock at")]
    public int unlockLevel;
    [Tooltip("Time for when the skill is active")]
    public float activeTime;
    [Tooltip("Cooldown timer for the skill")]
    public float cooldownTime;
    [TextArea(5,5)]
    public string unlockDescription;
}
