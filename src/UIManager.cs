using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Round UI: the boss health bar, the game-over screen and the level-clear screen.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    [Header("UI Reference")]
    [Tooltip("Canvas the round's UI sits on")]
    public GameObject UICanvas;
    [Tooltip("Health bar of the boss")]
    public Slider bossHealthBar;
    [Tooltip("Screen shown when the building falls")]
    public GameObject gameOverScreen;
    [Tooltip("Screen shown when the level is cleared")]
    public LevelClear levelClearScreen;

    [Header("Unlocks shown on level clear")]
    public List<SkillData> skills = new List<SkillData>();
    public List<EnemyData> enemies = new List<EnemyData>();

    private bool levelCleared;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        //answer the win state once
        if (LevelManager.Instance.currentState == GameState.WIN && !levelCleared)
        {
            levelCleared = true;
            LevelManager.Instance.SetAchievement();
            LevelManager.Instance.NextLevel();

            // Shows the skill that unlocks at the level reached, else the enemy that does.
            ScriptableObject unlock = skills.Find(skill => skill.unlockLevel == LevelManager.currentLevel);
            if (unlock == null)
            {
                unlock = enemies.Find(enemy => enemy.unlockLevel == LevelManager.currentLevel);
            }
            levelClearScreen.gameObject.SetActive(true);
            levelClearScreen.UpdateScreen(unlock);
        }
    }

    //show the game over screen
    public void GameOverSequence()
    {
        gameOverScreen.SetActive(true);
    }
}
