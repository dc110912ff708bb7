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
        GameObject enemy = Spawn("projectile", 0, -1.5f);

        Engine.Run(0.5f);

        Assert.True(enemy == null);
        Assert.Equal(6, building.currentHealth);
        Assert.Equal(6, building.healthBar.value);
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));
        Assert.Same(building.Torn1, building.GetComponent<SpriteRenderer>().sprite);
        Assert.Contains("sound: BuildingCollapse", Output);
        Assert.Contains("sound: CrowdScream", Output);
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
        Assert.Contains("analytics: Game Over Enemies Defeated = 0, Shields Created = 0, Barriers Created = 0, Turrets Created = 0", Output);
        Assert.True(UIManager.instance.gameOverScreen.activeSelf);
    }
}
