using UnityEngine;
using UnityEngine.UI;

public class CooldownIcon : MonoBehaviour
{
    [Tooltip("The type of skill it will use")]
    public SkillData skillData;
    [Tooltip("Fill of the countdown")]
    public Slider countdownSlide;
    [Tooltip("Update the name of the skill")]
    public Text skillName;
    [Tooltip("Update skill button")]
    public Text skillButton;
    [Tooltip("Timer while on cooldown")]
    public Text countDownTimer;
    [Tooltip("Deactivated colour")]
    public Color deactivateColor = Color.grey;

    /// <summary>
    /// Labels are copied once here, so later edits to the skill asset are not shown until the icon
    /// starts again.
    /// </summary>
    void Start()
    {
        skillName.text = skillData.skillName;
        skillButton.text = skillData.buttonName;

        CheckUnlock();
    }

    /// <summary>
    /// Check if player unlock the skill yet
    /// </summary>
    void CheckUnlock()
    {
        // The icon stays active when the current level equals the unlock level, e.g. unlockLevel 3
        // shows from level 3 on.
        if (LevelManager.currentLevel >= skillData.unlockLevel)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // Deactivating here also stops any later Update or coroutine on this object, so
            // cooldown calls from elsewhere only change hidden UI.
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Update the Cooldown icon
    /// </summary>
    /// <param name="currentTimer">The cooldown timer</param>
    public void UpdateCooldown(float currentTimer)
    {
        // "F1" shows one decimal place, e.g. 2.345 becomes "2.3".
        countDownTimer.text = currentTimer.ToString("F1");
        // The slider clamps to its range, so SetMaxValue should run first or longer cooldowns fill
        // only up to the old maximum.
        countdownSlide.value = currentTimer;
    }

    public void SetMaxValue(float _max)
    {
        countdownSlide.maxValue = _max;
    }

    /// <summary>
    /// Set the skill as active
    /// </summary>
    public void SkillActive(float _time)
    {
        countDownTimer.text = _time.ToString("F1");
        ActivateSkill(deactivateColor);
    }

    /// <summary>
    /// Disable the skill effect & set it to active 
    /// </summary>
    public void DisableCooldown()
    {
        countDownTimer.text = string.Empty;
        ActivateSkill();
    }

    /// <summary>
    /// Activate the Skill
    /// </summary>
    public void ActivateSkill(Color? color = null)
    {       
        // White is used whenever no colour is passed, which marks the skill as ready.
        Color col = Color.white;
        if (color.HasValue)
        {
            col = color.Value;
        }

        countdownSlide.targetGraphic.color = col;
    }
}
