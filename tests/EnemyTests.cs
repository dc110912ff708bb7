/*
 * Drives the game's enemies (projectile, missile, shadow ball, small UFO and the level 5 boss)
 * through a loaded level by advancing time with Engine.Run or single Engine.Frame steps, then
 * checks positions, velocities, components, the enemy list and game state. Contact hands a trigger
 * or collision message straight to one object, so hit rules are tested without steering bodies
 * together. Boss() readies the boss with its own attack loop stopped, so each boss test starts
 * only the attacks or hits it checks. Destroyed objects are checked with == null, which the
 * engine's Object makes true after destruction.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : SceneTest
{
    static GameObject Paddle(float x, float y) => Place(LevelManager.Instance.paddlePrefab, x, y);

    static UFOBossBehaviour BossPrefab => LevelManager.Instance.bossPrefab.GetComponent<UFOBossBehaviour>();

    // A contact as the engine delivers it, from an object with the given tag kept out of the scene.
    static void Contact(GameObject target, string message, string tag)
    {
        GameObject other = Engine.Prefab(tag);
        // Receivers tell hits apart by this tag: a Defender or TurretBullet hurts a missile, while
        // a Boss contact ends a shadow ball.
        other.tag = tag;
        BoxCollider2D collider = other.AddComponent<BoxCollider2D>();
        // The argument mirrors Physics2D.Contact: OnTriggerEnter2D gets the collider itself, and
        // any other message gets a Collision2D wrapping it.
        target.SendMessage(message, message == "OnTriggerEnter2D" ? collider : new Collision2D { collider = collider });
    }

    [Fact]
    public void ProjectileIsListedAndCratersTheBuilding()
    {
        Level(1);
        GameObject projectile = Spawn("projectile", 5, 3);
        Assert.Contains(projectile, LevelManager.Instance.enemies);

        Engine.Run(3.5f);

        // Within 3.5 seconds the projectile reaches the building and is gone, and the hit leaves a
        // crater behind.
        Assert.True(projectile == null);
        Assert.NotNull(GameObject.Find("Crater(Clone)"));
    }

    [Fact]
    public void ProjectileLaunchesWithinTenDegreesAtItsSpeed()
    {
        Level(1);
        // The aim point lies 4 left of and 5.5 below the spawn at (4, 2), which puts it at (0,
        // -3.5).
        Vector2 toBuilding = new Vector2(-4, -5.5f).normalized;
        for (int i = 0; i < 50; i++)
        {
            Vector2 velocity = Spawn("projectile", 4, 2).GetComponent<Rigidbody2D>().velocity;
            Assert.Equal(3, velocity.magnitude, 3);
            // This is the launch angle off the aim line in degrees, from the acos of the unit
            // vectors' dot product, and the extra 0.01 allows for float rounding at the edge.
            Assert.InRange(MathF.Acos(Vector3.Dot(velocity.normalized, toBuilding)) * Mathf.Rad2Deg, 0, 10.01f);
        }
    }

    [Fact]
    public void ProjectileBouncesOffAShieldAhead()
    {
        Level(1);
        GameObject projectile = Spawn("projectile", 0, 3);
        // The paddle sits 3 straight below the projectile, on its line to the aim point at x 0.
        Paddle(0, 0);

        Engine.Run(1.5f);

        Assert.True(projectile.GetComponent<Rigidbody2D>().velocity.y > 0);
        // The bounce turns it upward, moves it to layer 10 and colours it red.
        Assert.Equal((10, Color.red), (projectile.layer, projectile.GetComponent<SpriteRenderer>().color));
        Assert.True(projectile.transform.position.y > 0.5f);
    }

    [Fact]
    public void ProjectileIsRemovedOnlyPastBoundaryCheck()
    {
        Level(1);
        // Half the view is 8.89 wide, so viewport 1.5 lies at x 17.78.
        GameObject inside = Spawn("projectile", 17.5f, -3.5f), outside = Spawn("projectile", 18.1f, -3.5f);

        // One frame is enough for the boundary check to remove the projectile at 18.1 and keep the
        // one at 17.5, which is just inside 17.78.
        Engine.Frame(1 / 60f);

        Assert.False(inside == null);
        Assert.True(outside == null);
    }

    [Fact]
    public void MissileHitByThePaddleLosesHealthAndMovesOn()
    {
        Level(1);
        MissleBehaviour missile = Spawn("missile", 0, 4).GetComponent<MissleBehaviour>();
        Vector2 velocity = missile.rb2d.velocity;
        // The missile faces along its velocity: heading straight down gives atan2 -90 degrees, and
        // adding 90 makes rotation 0.
        Assert.Equal(Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg + 90, missile.transform.rotation.eulerAngles.z, 3);
        GameObject paddle = Paddle(0, 0);

        Engine.Run(2);

        Assert.True(paddle == null);
        // Health starts at 3: one paddle hit leaves 2 and shows spriteList[1], and the next test
        // shows two hits leave spriteList[0] and a third kills.
        Assert.Equal(2, missile.currentHealth);
        Assert.Same(missile.spriteList[1], missile.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new Vector2(0, 1), missile.GetComponent<BoxCollider2D>().offset);
        Assert.True(missile.transform.position.y < -0.5f);
    }

    [Fact]
    public void MissileShowsItsSpriteByHealthAndDiesOnTheLastHit()
    {
        Level(1);
        MissleBehaviour missile = Spawn("missile", 0, 4).GetComponent<MissleBehaviour>();

        Contact(missile.gameObject, "OnTriggerEnter2D", "Defender");
        // A TurretBullet hurts the missile as a Defender does.
        Contact(missile.gameObject, "OnTriggerEnter2D", "TurretBullet");
        Assert.Same(missile.spriteList[0], missile.GetComponent<SpriteRenderer>().sprite);
        Contact(missile.gameObject, "OnTriggerEnter2D", "Defender");
        Engine.Frame(1 / 60f);

        Assert.True(missile == null);
        Assert.Equal(1, MainMenuManager.enemyCount);
    }

    [Fact]
    public void ShadowBallDestroysThePaddleAndKeepsItsSpeed()
    {
        Level(1);
        GameObject ball = Place(BossPrefab.shadowPrefab, 0, 3);
        GameObject paddle = Paddle(0, 0);
        Rigidbody2D body = ball.GetComponent<Rigidbody2D>();
        Vector2 velocity = body.velocity;

        Engine.Run(0.7f);
        Vector3 position = ball.transform.position;
        Engine.Run(0.5f);

        Assert.True(paddle == null);
        Assert.Contains("sound: ShadowBallBounce", Output);
        Assert.Equal((RigidbodyType2D.Kinematic, 10), (body.bodyType, ball.layer));
        // After the first 0.7 seconds the ball still moves at its spawn vertical speed, so meeting
        // the paddle neither slowed nor turned it.
        Assert.Equal(position.y + velocity.y * 0.5f, ball.transform.position.y, 2);
    }

    [Fact]
    public void ShadowBallSparesOtherDefendersLeavesPastTheRightEdgeAndDiesOnTheBoss()
    {
        Level(1);
        // Half the view is 8.89 wide, so x 8.8 is on screen and x 9 lies past the right edge.
        GameObject onScreen = Place(BossPrefab.shadowPrefab, 8.8f, 0), pastRight = Place(BossPrefab.shadowPrefab, 9, 0);
        Engine.Frame(1 / 60f);
        Contact(onScreen, "OnCollisionEnter2D", "Defender");
        Engine.Frame(1 / 60f);

        Assert.Equal(RigidbodyType2D.Kinematic, onScreen.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(pastRight == null);
        Assert.False(onScreen == null);
        Contact(onScreen, "OnCollisionEnter2D", "Boss");
        Engine.Frame(1 / 60f);
        Assert.True(onScreen == null);
    }

    [Fact]
    public void SmallUfoSwaysDownAndExplodesOnContact()
    {
        Level(1);
        GameObject ufo = Spawn("ufo", 0, 3);
        // The UFO is listed by hand so that the Empty check below shows the explosion takes it out
        // of the list.
        LevelManager.Instance.enemies.Add(ufo);

        Engine.Run(1);
        // Starting mid-screen, a quarter of the 4 second period in, it reaches the far left after 1 second.
        Assert.Equal(-(16 / 9f * 5 - 5), ufo.transform.position.x, 1);
        // It falls from y 3 to 2.5 in that second.
        Assert.Equal(2.5f, ufo.transform.position.y, 1);
        Paddle(ufo.transform.position.x, ufo.transform.position.y - 0.3f);
        Engine.Run(0.1f);

        Assert.True(ufo == null);
        Assert.Empty(LevelManager.Instance.enemies);
        Assert.Contains("sound: ShieldImpact", Output);
    }

    // The level 5 scene with the boss at its hover point and its own next attack called off.
    static UFOBossBehaviour Boss()
    {
        Level(5);
        UFOBossBehaviour boss = UFOBossBehaviour.instance;
        // After one frame the boss is still above y 5, and two more seconds bring it down to hover
        // at 3.5.
        Engine.Frame(1 / 60f);
        Assert.True(boss.transform.position.y > 5);
        Engine.Run(2);
        Assert.Equal(3.5f, boss.transform.position.y, 1);
        boss.StopCoroutine("RandomAttack");
        return boss;
    }

    [Fact]
    public void BossAttacksInTurnAndWinsTheLevelWhenKilled()
    {
        UFOBossBehaviour boss = Boss();
        Vector3 building = GameObject.Find("Buildings").transform.position;

        boss.StartCoroutine("SpawnUFOs");
        Engine.Run(2.5f);
        Assert.Equal(4, LevelManager.Instance.enemies.Count);
        // RandomAttack is stopped again before each attack the test starts, in case the attack
        // just run has begun it anew.
        boss.StopCoroutine("RandomAttack");
        boss.StartCoroutine("FireLaser");
        Engine.Run(0.5f);
        Assert.NotNull(GameObject.Find("LaserCharging(Clone)"));
        Engine.Run(0.6f);
        LaserBehaviour laser = UnityEngine.Object.FindObjectsOfType<LaserBehaviour>().Single();
        float distance = Vector3.Distance(laser.transform.position, building);
        Engine.Run(0.5f);
        // Over 0.5 seconds the laser closes on the building by laserSpeed times 0.5, to one
        // decimal.
        Assert.Equal(distance - boss.laserSpeed * 0.5f, Vector3.Distance(laser.transform.position, building), 1);
        Engine.Run(1.5f);
        Assert.True(laser == null);
        boss.StopCoroutine("RandomAttack");
        boss.StartCoroutine("FireShadowBall");
        Engine.Run(1.1f);
        GameObject ball = GameObject.Find("ShadowBall(Clone)");
        Vector2 toBuilding = ((Vector2)(building - ball.transform.position)).normalized * boss.shadowSpeed;
        // Comparing as text lets the two-decimal rounding of ToString absorb float error, and the
        // check shows the ball heads for the building at shadowSpeed.
        Assert.Equal(toBuilding.ToString(), ball.GetComponent<Rigidbody2D>().velocity.ToString());

        Contact(boss.gameObject, "OnCollisionEnter2D", "TurretBullet");
        // One TurretBullet hit leaves health 19, the health bar shows the same value and the
        // sprite turns red.
        Assert.Equal((19, 19f, Color.red), (boss.health, UIManager.instance.bossHealthBar.value, boss.GetComponent<SpriteRenderer>().color));
        boss.health = 1;
        GameObject bossObject = boss.gameObject;
        Contact(bossObject, "OnCollisionEnter2D", "TurretBullet");
        Engine.Frame(1 / 60f);

        // Killing the boss takes it out of the enemy list, removes the health bar, leaves a
        // particle effect and wins the level.
        Assert.True(boss == null);
        Assert.DoesNotContain(bossObject, LevelManager.Instance.enemies);
        Assert.True(UIManager.instance.bossHealthBar == null);
        Assert.NotNull(GameObject.Find("BossParticle(Clone)"));
        Assert.Equal(GameState.WIN, LevelManager.Instance.currentState);
    }

    [Fact]
    public void BossPatrolTurnsAtOffsetX()
    {
        UFOBossBehaviour boss = Boss();
        float leftmost = float.MaxValue;
        for (int i = 0; i < 6 * 60; i++)
        {
            Engine.Frame(1 / 60f);
            leftmost = Math.Min(leftmost, boss.transform.position.x);
        }

        // offsetX 0.1 of a view 17.78 wide turns it at x -7.11.
        Assert.InRange(leftmost, -7.2f, -7.05f);
        // After turning, the boss heads right again and ends more than 1 right of its leftmost
        // point.
        Assert.True(boss.transform.position.x > leftmost + 1);
    }

    [Fact]
    public void BossTextShowsOnceUnderHalfHealth()
    {
        UFOBossBehaviour boss = Boss();
        // Ten hits do not yet bring the boss under half health, and the eleventh does.
        for (int hits = 0; hits < 10; hits++)
        {
            Contact(boss.gameObject, "OnCollisionEnter2D", "TurretBullet");
        }
        Engine.Frame(1 / 60f);
        Assert.Null(GameObject.Find("BossText(Clone)"));

        Contact(boss.gameObject, "OnCollisionEnter2D", "TurretBullet");
        Engine.Frame(1 / 60f);
        Assert.Same(UIManager.instance.UICanvas.transform, GameObject.Find("BossText(Clone)").transform.parent);
        // After 2.1 seconds the text has run out, and the later hit shows no new one, so it
        // appears only once.
        Engine.Run(2.1f);
        Contact(boss.gameObject, "OnCollisionEnter2D", "TurretBullet");
        Engine.Frame(1 / 60f);
        Assert.Null(GameObject.Find("BossText(Clone)"));
    }

    [Fact]
    public void BossHitWhileFlashingRefillsTheFlash()
    {
        UFOBossBehaviour boss = Boss();
        SpriteRenderer sprite = boss.GetComponent<SpriteRenderer>();
        Contact(boss.gameObject, "OnCollisionEnter2D", "TurretBullet");
        Engine.Run(0.5f);
        Contact(boss.gameObject, "OnCollisionEnter2D", "TurretBullet");

        // One flash, refilled to 1 second at 0.5, swaps every 0.2 seconds until 1.6.
        int swaps = 0;
        for (int i = 0; i < 90; i++)
        {
            Color before = sprite.color;
            Engine.Frame(1 / 60f);
            swaps += sprite.color == before ? 0 : 1;
        }
        // Ninety frames span 1.5 seconds, up to 2.0 and past the flash's end at 1.6, so every swap
        // is counted and the colour has settled back to white.
        Assert.Equal((5, Color.white), (swaps, sprite.color));
    }
}
