using System.Collections.Generic;
using UnityEngine;
/*
    Level Manager script is mainly for centralized controlling of the whole game.
    It manages
        1) Input of the paddle
        2) The states of the game
        3) Current level of the game
        4) Building reference
 */
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    [Header("Paddle Settings")]
    [Tooltip("Input prefab of normal shield")]
    public GameObject paddlePrefab;
    public GameObject paddleObj;
    public GameState currentState;

    //boss level settings
    [Header("Boss Settings")]
    [Tooltip("Input boss prefab")]
    public GameObject bossPrefab;
    public const int bossLevel = 5;
    public const int endlessLevel = 6;
    public const int maxStars = 3;

    //saved level key
    public const string saveLevelKey = "Level";
    /// <summary>
    /// Static, so it survives scene loads. The boss spawns only when it equals bossLevel.
    /// </summary>
    public static int currentLevel = 1;

    //reference of building behaviour
    private BuildingBehaviour buildings;
    private const int damageToPlayer = 100;

    [Tooltip("Manages difficulty at boss level")]
    public int enemySpawnTime = 4;
    //keep track of enemies
    public List<GameObject> enemies = new List<GameObject>();
    //awake function
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        buildings = GameObject.FindGameObjectWithTag("Buildings").GetComponent<BuildingBehaviour>();
        currentState = GameState.INGAME;

        //if at boss level then spawn boss prefab
        if (currentLevel == bossLevel)
        {
            Instantiate(bossPrefab, transform.position, Quaternion.identity);
        }

        //if the achievement level doesnt exist then update it as receive 3 stars
        if(MainMenuManager.achievements.ContainsKey(currentLevel) == false)
        {
            MainMenuManager.achievements.Add(currentLevel, maxStars);
        }
    }
    //update function
    private void Update()
    {
        //if k key is pressed then insta kill building
        if(Input.GetKey(KeyCode.K))
        {
            // Holding K deals 100 damage every frame. L sets the win state.
            GameObject.Find("Buildings").GetComponent<BuildingBehaviour>().TakeDamage(damageToPlayer);
        }
        else if(Input.GetKeyDown(KeyCode.L))
        {
            currentState = GameState.WIN;
        }
    }

    //update the next level the player can go to
    public void NextLevel()
    {
        currentLevel++;

        // Saves the level number the player moves on to, not the one just completed.
        PlayerPrefs.SetInt(saveLevelKey, currentLevel);
    }

    //record achievement of level
    public void SetAchievement()
    {
        // Stores under currentLevel, so it must run before NextLevel or the stars land on the
        // following level.
        MainMenuManager.achievements[currentLevel] = buildings.GetPercentage();
    }

    //get a random enemy unit
    public GameObject GetRandomEnemy()
    {
        // The int Range excludes its maximum, giving 0..Count-1. An empty list makes the index
        // lookup throw.
        int number = Random.Range(0, enemies.Count);

        return enemies[number];
    }

}
