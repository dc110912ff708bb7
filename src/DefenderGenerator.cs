using System.Collections;
using UnityEngine;

/// <summary>
/// Places the player's defender for one skill icon. While the round is on and the skill is unlocked
/// and ready, its button places the skill prefab where the mouse points; the defender is removed
/// after the active time, then the icon counts the cooldown down.
/// </summary>
public abstract class DefenderGenerator : MonoBehaviour
{
    [Tooltip("Icon of the skill, with its skill data")]
    public CooldownIcon cooldownIcon;

    private bool isCoolingDown;

    // Update is called once per frame
    void Update()
    {
        SkillData skill = cooldownIcon.skillData;
        if (LevelManager.Instance.currentState == GameState.INGAME && !isCoolingDown
            && LevelManager.currentLevel >= skill.unlockLevel && Input.GetKeyDown(skill.buttonName.ToLower()))
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            position.z = 0;
            GameObject defender = Instantiate(skill.skillPrefab, position, Quaternion.identity);
            Placed(defender);
            StartCoroutine(Cooldown(skill, defender));
        }
    }

    /// <summary>
    /// Counts the placed defender.
    /// </summary>
    protected abstract void Placed(GameObject defender);

    IEnumerator Cooldown(SkillData skill, GameObject defender)
    {
        isCoolingDown = true;
        cooldownIcon.SkillActive(skill.activeTime);
        yield return new WaitForSeconds(skill.activeTime);

        Destroy(defender);
        AudioManager.instance.PlaySFX(AudioManager.SFXType.DespawnShield, 1);

        //count the cooldown down on the icon
        cooldownIcon.SetMaxValue(skill.cooldownTime);
        float timer = skill.cooldownTime;
        while (timer > 0)
        {
            cooldownIcon.UpdateCooldown(timer);
            yield return null;
            timer -= Time.deltaTime;
        }

        cooldownIcon.DisableCooldown();
        AudioManager.instance.PlaySFX(AudioManager.SFXType.OffCooldown, 1);
        isCoolingDown = false;
    }
}
