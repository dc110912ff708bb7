/*
 * Plays the Level scene built by SceneTest.Level to check how the building takes damage and how a
 * round ends. The numbers imply a building that starts at 10 health: sprites and stars step down
 * with health, zero health gives game over, and a win records stars, saves the next level and
 * fills the level-clear screen. The debug keys L and K force a win or damage, and level 5 adds a
 * boss.
 */
using UnityEngine;
using Xunit;

public class RoundTests : SceneTest
{
    [Fact]
    public void EnemyEnteringTheBuildingDamagesItAndShakesTheCamera()
    {
        BuildingBehaviour building = Level(1);
        building.damage = 4;
        Vector3 cameraRest = Camera.main.transform.position;
        // A projectile placed at (0, -1.5) reaches the building within 0.5 s and is destroyed on
        // impact.
        GameObject enemy = Spawn("projectile", 0, -1.5f);

        Engine.Run(0.5f);

        Assert.True(enemy == null);
        // 10 - 4 = 6, and the health bar shows the same value.
        Assert.Equal(6, building.currentHealth);
        Assert.Equal(6, building.healthBar.value);
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        Assert.Same(building.Torn1, building.GetComponent<SpriteRenderer>().sprite);
        Assert.Contains("sound: BuildingCollapse", Output);
        Assert.Contains("sound: CrowdScream", Output);
        // The camera is off its rest position while shaking and back on it exactly after one more
        // second.
        Assert.NotEqual(cameraRest, Camera.main.transform.position);
        Engine.Run(1);
        Assert.Equal(cameraRest, Camera.main.transform.position);
    }

    [Fact]
    public void BuildingAtZeroHealthEndsTheGame()
    {
        BuildingBehaviour building = Level(1);

        building.TakeDamage(10);

        Assert.False(building.healthBar.gameObject.activeSelf);
        Assert.Equal(GameState.GAMEOVER, LevelManager.Instance.currentState);
        // The analytics line shows counts of zero because the SceneTest constructor resets them.
        Assert.Contains("analytics: Game Over Enemies Defeated = 0, Shields Created = 0, Barriers Created = 0, Turrets Created = 0", Output);
        Assert.True(UIManager.instance.gameOverScreen.activeSelf);
    }

    [Fact]
    public void TornSpritesAndStarsFollowHealth()
    {
        BuildingBehaviour building = Level(1);
        // Damage adds up: 10→7 keeps the whole sprite and 3 stars, 6 and 4 show Torn1 with 2
        // stars, 3 and 1 show Torn2 with 1 star.
        var expected = new (int damage, int health, string sprite, int stars)[] { (3, 7, "Buildings", 3), (1, 6, "Torn1", 2), (2, 4, "Torn1", 2), (1, 3, "Torn2", 1), (2, 1, "Torn2", 1) };
        foreach (var step in expected)
        {
            building.TakeDamage(step.damage);
            Assert.Equal(step.health, building.currentHealth);
            Assert.Equal(step.sprite, building.GetComponent<SpriteRenderer>().sprite?.name);
            Assert.Equal(step.stars, building.GetPercentage());
        }
    }

    [Fact]
    public void WinStoresTheStarsSavesTheNextLevelAndShowsTheUnlockedSkill()
    {
        BuildingBehaviour building = Level(1);
        // Health 6 means 2 stars, which the L-forced win stores for level 1 while saving level 2
        // as the one to play.
        building.TakeDamage(4);

        Input.Press("L");
        Engine.Run(0.1f);

        Assert.Equal(2, MainMenuManager.achievements[1]);
        Assert.Equal(2, PlayerPrefs.GetInt(LevelManager.saveLevelKey));
        LevelClear clear = UIManager.instance.levelClearScreen;
        Assert.True(clear.gameObject.activeSelf);
        Assert.Equal((clear.skillTitleMsg, Color.white, "Wall"), (clear.header.text, clear.header.color, clear.objName.text));
    }

    [Fact]
    public void WinIsAnsweredOnceWithTheStarsOnTheLevelPlayed()
    {
        Level(2);
        LevelManager.Instance.currentState = GameState.WIN;
        Engine.Run(0.5f);
        // Setting WIN a second time does not advance the level again: it stays at 3, stars stay
        // recorded for level 2 only, and undamaged health gives 3 stars.
        LevelManager.Instance.currentState = GameState.WIN;
        Engine.Run(0.5f);

        Assert.Equal(3, LevelManager.currentLevel);
        Assert.Equal(3, MainMenuManager.achievements[2]);
        Assert.False(MainMenuManager.achievements.ContainsKey(3));
        LevelClear clear = UIManager.instance.levelClearScreen;
        Assert.Equal((clear.enemyTitleMsg, Color.red, "Missile"), (clear.header.text, clear.header.color, clear.objName.text));
    }

    [Fact]
    public void LevelStartsWithTheBossAtLevelFiveAndKDamagesEveryFrame()
    {
        BuildingBehaviour building = Level(5);

        Assert.Equal(GameState.INGAME, LevelManager.Instance.currentState);
        Assert.NotNull(GameObject.Find("Boss(Clone)"));
        Assert.Equal(3, MainMenuManager.achievements[5]);
        Input.Press("K");
        // Two frames with K held take 10 down to -190, so 100 damage each frame.
        Engine.Run(2 / 60f);
        Assert.Equal(10 - 200, building.currentHealth);
    }

    [Fact]
    public void NoBossBelowLevelFiveAndAKnownAchievementIsKept()
    {
        // A preset value of 1 survives the level start, while level 5 with no entry gets 3.
        MainMenuManager.achievements[4] = 1;
        Level(4);

        Assert.Null(GameObject.Find("Boss(Clone)"));
        Assert.Equal(1, MainMenuManager.achievements[4]);
    }
}
