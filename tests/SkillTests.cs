/*
 * Checks the skill icons and the defenders they place in the Level scene. Icons are keyed by skill
 * name and show or hide by level; a key press places the defender under the mouse and starts a
 * countdown shown on the icon. Turrets fire only at enemies in LevelManager's list. Press holds a
 * key for exactly one frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests : SceneTest
{
    // The Level scene's skill icons by skill name, taken before they start (a locked one hides then).
    static Dictionary<string, CooldownIcon> Icons(int level)
    {
        LevelScene.Build(level);
        // FindObjectsOfType skips inactive objects, so the icons must be gathered before the frame
        // in which locked ones hide.
        Dictionary<string, CooldownIcon> icons = Object.FindObjectsOfType<CooldownIcon>().ToDictionary(icon => icon.skillData.skillName);
        Engine.Frame(1 / 60f);
        return icons;
    }

    static void Press(string key)
    {
        Input.Press(key);
        Engine.Frame(1 / 60f);
        // Releasing after one frame keeps later frames from seeing the key as still pressed.
        Input.Release(key);
    }

    [Fact]
    public void SkillIconShowsItsNameAndButtonAndHidesWhileLocked()
    {
        Dictionary<string, CooldownIcon> icons = Icons(2);

        // At level 2 Wall is unlocked and Turret is still locked.
        Assert.Equal(("Wall", "W"), (icons["Wall"].skillName.text, icons["Wall"].skillButton.text));
        Assert.True(icons["Wall"].gameObject.activeSelf);
        Assert.False(icons["Turret"].gameObject.activeSelf);
    }

    [Fact]
    public void PressingTheButtonPlacesTheDefenderThenCoolsDown()
    {
        CooldownIcon icon = Icons(1)["Shield"];
        // This screen point is expected to place the shield at world (4.444, 2.5).
        Input.mousePosition = new Vector3(1200, 675);

        Press("Q");
        GameObject shield = GameObject.Find("Shield(Clone)");
        Assert.Equal(4.444f, shield.transform.position.x, 3);
        Assert.Equal(2.5f, shield.transform.position.y, 3);
        Assert.Equal(1, ShieldGenerator.shieldCreated);
        Assert.Equal(("3.0", Color.grey), (icon.countDownTimer.text, icon.countdownSlide.targetGraphic.color));

        // The shield despawns within 3 s, yet about 5 s after the press the slide max is 5, the
        // value about 3 and the label still "3.0", with no OffCooldown sound.
        Engine.Run(3);
        Assert.True(shield == null);
        Assert.Contains("sound: DespawnShield", Output);
        Engine.Run(2);
        Assert.Equal(5, icon.countdownSlide.maxValue);
        Assert.Equal(3, icon.countdownSlide.value, 1);
        Assert.Equal("3.0", icon.countDownTimer.text);
        Assert.DoesNotContain("OffCooldown", Output);

        // After another 3.1 s the label is empty, the slide turns white and OffCooldown plays.
        Engine.Run(3.1f);
        Assert.Equal((string.Empty, Color.white), (icon.countDownTimer.text, icon.countdownSlide.targetGraphic.color));
        Assert.Contains("sound: OffCooldown", Output);
    }

    [Fact]
    public void LockedOrCoolingDownSkillsPlaceNothing()
    {
        Icons(1);
        // E does nothing at level 1 because the turret is locked.
        Press("E");
        Assert.Null(GameObject.Find("Turret(Clone)"));

        Press("Q");
        Engine.Run(1);
        // Presses at about 1 s and 4 s fall inside the cooldown, so only one shield is counted.
        Press("Q");
        Engine.Run(3);
        Press("Q");
        Assert.Equal(1, ShieldGenerator.shieldCreated);
        Assert.Equal(0, TurretGenerator.turretsCreated);
    }

    [Fact]
    public void TurretShootsTheListedProjectile()
    {
        Icons(4);
        GameObject projectile = Spawn("projectile", 0, 4);
        Input.mousePosition = new Vector3(800, 360);

        Press("E");
        // Within 1 s the listed projectile is destroyed, leaving an explosion, an empty enemy
        // list, one defeat counted and no bullet still in flight.
        Engine.Run(1);

        Assert.True(projectile == null);
        Assert.Empty(LevelManager.Instance.enemies);
        Assert.Equal(1, MainMenuManager.enemyCount);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    [Fact]
    public void TurretHoldsFireWithNoEnemyListed()
    {
        Icons(4);
        Press("E");
        // With no enemy listed, a placed turret fires no bullet in 2 s.
        Engine.Run(2);

        Assert.Equal(1, TurretGenerator.turretsCreated);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }
}
