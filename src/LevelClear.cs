/*
 * Fills a UI panel that introduces either a skill or an enemy from its data asset. The asset's
 * type picks the title, the instruction and the header colour. Callers pass the asset to
 * UpdateScreen, and each matching call overwrites all six displayed values.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelClear : MonoBehaviour
{
    [Header("UI Reference")]
    [Tooltip("Header text")]
    public Text header;
    [Tooltip("Instruction for the player")]
    public Text instruction;
    [Tooltip("Name of the object being explain: Skill/Enemy")]
    public Text objName; 
    [Tooltip("What the object does")]
    public Text objDescription;
    [Tooltip("Icon of the object")]
    public Image icon;

    [Header("Title and description settings")]
    [Header("Skill description")]
    [Tooltip("Set the message for skills")]
    public string skillTitleMsg;
    [Tooltip("Set the instruction of the skill")]
    public string skillInstructionMsg;

    [Header("Enemy description")]
    [Tooltip("What to beware of the enemy")]
    public string enemyTitleMsg;
    [Tooltip("What to warn the player about")]
    public string enemyInstructionMsg;

    /// <summary>
    /// Update the information on the ui
    /// </summary>
    /// <param name="data"></param>
    public void UpdateScreen(ScriptableObject data)
    {
        // Any other asset type, or null, matches neither branch and leaves the screen as it was.
        if (data is SkillData)
        {
            SkillData skill = (SkillData)data;

            header.text = skillTitleMsg;
            header.color = Color.white;
            instruction.text = skillInstructionMsg;
            // Name, description and icon come from the asset, while the title and instruction come
            // from this component's own fields.
            objName.text = skill.skillName;
            objDescription.text = skill.skillDescription;
            icon.sprite = skill.skillIcon;
        }
        else if (data is EnemyData)
        {
            EnemyData enemy = (EnemyData)data;

            header.text = enemyTitleMsg;
            // A red header marks an enemy warning, in contrast to the white used for skills.
            header.color = Color.red;
            instruction.text = enemyInstructionMsg;
            objName.text = enemy.enemyName;
            objDescription.text = enemy.enemyDescription;
            icon.sprite = enemy.enemyIcon;
        }
    }
}
