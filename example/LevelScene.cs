// The engine's part for the Level scene, and no more: builds in code what the scene holds, with the
// values an editor would set and blank placeholder art. Program.cs runs it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LevelScene
{
    public const int EnemyLayer = 8, BossLayer = 9;

    /// <summary>Enemy prefabs that a level's scene places, by the name the input uses.</summary>
    public static Dictionary<string, GameObject> enemyPrefabs;

    static GameObject explosion, crater;

    public static void Build(int level)
    {
        LevelManager.currentLevel = level;
        // Enemies pass through each other and the boss until a shield turns them (layer 10).
        Physics2D.IgnoreLayerCollision(EnemyLayer, EnemyLayer);
        Physics2D.IgnoreLayerCollision(EnemyLayer, BossLayer);

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<ObjectShake>();
        GameObject canvas = new GameObject("Canvas");

        explosion = Engine.Prefab("Explosion");
        crater = Engine.Prefab("Crater");
        GameObject shield = Prefab("Shield", "Defender", 0, 2, 0.4f);
        GameObject bullet = Prefab("Bullet", "TurretBullet", 0, 0.2f, 0.2f);
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<BulletScript>();

        ProjectileBehaviour projectile = Enemy<ProjectileBehaviour>("Projectile", 0.5f, 3);
        MissleBehaviour missile = Enemy<MissleBehaviour>("Missile", 0.6f, 2);
        missile.currentHealth = 3;
        missile.spriteList = new[] { new Sprite(), new Sprite() };
        missile.GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject trail = new GameObject("Trail");
        trail.transform.SetParent(missile.transform);
        trail.AddComponent<ParticleSystem>();

        GameObject ufo = Prefab("SmallUFO", "Enemy", EnemyLayer, 0.8f, 0.4f);
        ufo.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        UFOUnitBehaviour unit = ufo.AddComponent<UFOUnitBehaviour>();
        unit.period = 4;
        unit.explosion = explosion.transform;
        unit.dropSpeed = 0.5f;
        enemyPrefabs = new Dictionary<string, GameObject> { ["projectile"] = projectile.gameObject, ["missile"] = missile.gameObject, ["ufo"] = ufo };

        GameObject laser = Engine.Prefab("Laser");
        laser.tag = "Laser";
        laser.AddComponent<SpriteRenderer>();
        laser.AddComponent<LaserBehaviour>();
        GameObject bossText = Engine.Prefab("BossText");
        bossText.AddComponent<Text>().text = "The mothership is angry!";
        GameObject boss = Prefab("Boss", "Boss", BossLayer, 3, 1.5f);
        boss.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        UFOBossBehaviour mothership = boss.AddComponent<UFOBossBehaviour>();
        mothership.health = 20;
        mothership.flashDuration = 1;
        mothership.flashPause = 0.2f;
        mothership.moveSpeed = 2;
        mothership.offsetX = 0.1f;
        mothership.offsetY = 1.5f;
        mothership.spawnXOffset = 1.5f;
        mothership.smallUFO = ufo;
        mothership.spawnAmount = 3;
        mothership.spawnInterval = 2;
        mothership.laserPrefab = laser;
        mothership.laserChargingPrefab = Engine.Prefab("LaserCharging");
        mothership.laserDelay = 1;
        mothership.laserSpeed = 6;
        mothership.laserDuration = 2;
        mothership.shadowPrefab = Enemy<ShadowBallBehaviour>("ShadowBall", 0.8f, 4).gameObject;
        mothership.shadowChargingPrefab = Engine.Prefab("ShadowCharging");
        mothership.shadowDelay = 1;
        mothership.shadowSpeed = 4;
        mothership.bossText = bossText;
        mothership.bossParticle = Engine.Prefab("BossParticle");
        mothership.bossParticle.AddComponent<ParticleSystem>();

        // The building has a trigger that enemies enter and a solid side they crater.
        GameObject buildings = Body(new GameObject("Buildings"), "Buildings", 0, 6, 2);
        buildings.transform.position = new Vector3(0, -3.5f);
        buildings.GetComponent<BoxCollider2D>().isTrigger = true;
        buildings.AddComponent<BoxCollider2D>().size = new Vector2(6, 2);
        BuildingBehaviour building = buildings.AddComponent<BuildingBehaviour>();
        building.Torn1 = new Sprite { name = "Torn1" };
        building.Torn2 = new Sprite { name = "Torn2" };
        building.smokeParticles = Engine.Prefab("Smoke").transform;
        building.healthBar = Bar(canvas, "BuildingHealth", 10);

        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.bossBgm = new AudioClip { name = "BossBGM" };
        foreach (AudioManager.SFXType type in Enum.GetValues<AudioManager.SFXType>())
        {
            audio.sfxClips.Add(new AudioSFX { name = type.ToString(), sfxClip = new AudioClip { name = type.ToString() }, sfxType = type });
        }
        new GameObject("BGM") { tag = "BGM" }.AddComponent<AudioSource>().clip = new AudioClip { name = "LevelBGM" };
        new GameObject("SFX") { tag = "SFX" }.AddComponent<AudioSource>();

        LevelManager levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        levelManager.paddlePrefab = shield;
        levelManager.bossPrefab = boss;

        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.UICanvas = canvas;
        ui.bossHealthBar = Bar(canvas, "BossHealth", mothership.health);
        ui.gameOverScreen = Child(canvas, "GameOver");
        ui.gameOverScreen.SetActive(false);
        LevelClear clear = Child(canvas, "LevelClear").AddComponent<LevelClear>();
        clear.header = clear.gameObject.AddComponent<Text>();
        clear.instruction = clear.gameObject.AddComponent<Text>();
        clear.objName = clear.gameObject.AddComponent<Text>();
        clear.objDescription = clear.gameObject.AddComponent<Text>();
        clear.icon = clear.gameObject.AddComponent<Image>();
        clear.skillTitleMsg = "New skill unlocked!";
        clear.skillInstructionMsg = "Press its button where the mouse points.";
        clear.enemyTitleMsg = "New enemy ahead!";
        clear.enemyInstructionMsg = "Guard the city against it.";
        clear.gameObject.SetActive(false);
        ui.levelClearScreen = clear;
        ui.enemies.Add(Unlock("Missile", 3));
        ui.enemies.Add(Unlock("Mothership", 5));

        // A skill asset for each kind of defender, each with its icon and generator.
        Skill(canvas, ui, DefenderType.Shield, "Q", 1, shield);
        Skill(canvas, ui, DefenderType.Wall, "W", 2, Prefab("Wall", "Defender", 0, 0.4f, 3));
        TurretGenerator turrets = (TurretGenerator)Skill(canvas, ui, DefenderType.Turret, "E", 4, Engine.Prefab("Turret"));
        turrets.bulletPrefab = bullet;
        turrets.bulletSpeed = 8;
        Skill(canvas, ui, DefenderType.Dome, "R", 6, Prefab("Dome", "Defender", 0, 3, 3));
    }

    static DefenderGenerator Skill(GameObject canvas, UIManager ui, DefenderType type, string button, int unlockLevel, GameObject prefab)
    {
        SkillData skill = ScriptableObject.CreateInstance<SkillData>();
        skill.skillName = type.ToString();
        skill.skillDescription = "Places a " + type + " where the mouse points.";
        skill.buttonName = button;
        skill.defenderType = type;
        skill.unlockLevel = unlockLevel;
        skill.skillPrefab = prefab;
        skill.activeTime = 3;
        skill.cooldownTime = 5;
        ui.skills.Add(skill);

        GameObject icon = Child(canvas, type + "Icon");
        CooldownIcon cooldown = icon.AddComponent<CooldownIcon>();
        cooldown.skillData = skill;
        cooldown.skillName = icon.AddComponent<Text>();
        cooldown.skillButton = icon.AddComponent<Text>();
        cooldown.countDownTimer = icon.AddComponent<Text>();
        cooldown.countdownSlide = icon.AddComponent<Slider>();
        cooldown.countdownSlide.targetGraphic = icon.AddComponent<Image>();
        DefenderGenerator generator = type switch
        {
            DefenderType.Wall => icon.AddComponent<BarrierGenerator>(),
            DefenderType.Turret => icon.AddComponent<TurretGenerator>(),
            _ => icon.AddComponent<ShieldGenerator>()
        };
        generator.cooldownIcon = cooldown;
        return generator;
    }

    static EnemyData Unlock(string name, int unlockLevel)
    {
        EnemyData enemy = ScriptableObject.CreateInstance<EnemyData>();
        enemy.enemyName = name;
        enemy.enemyDescription = "The " + name + " joins the attack.";
        enemy.unlockLevel = unlockLevel;
        return enemy;
    }

    static T Enemy<T>(string name, float size, float speed) where T : ProjectileBehaviour, new()
    {
        GameObject prefab = Prefab(name, "Enemy", EnemyLayer, size, size);
        prefab.AddComponent<Rigidbody2D>();
        T enemy = prefab.AddComponent<T>();
        enemy.explosion = explosion.transform;
        enemy.smokeCrater = crater.transform;
        enemy.speed = speed;
        return enemy;
    }

    static GameObject Prefab(string name, string tag, int layer, float width, float height)
        => Body(Engine.Prefab(name), tag, layer, width, height);

    // A tagged object with a blank sprite and a box of the given size.
    static GameObject Body(GameObject body, string tag, int layer, float width, float height)
    {
        body.tag = tag;
        body.layer = layer;
        body.AddComponent<SpriteRenderer>().sprite = new Sprite { name = body.name };
        body.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return body;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static Slider Bar(GameObject canvas, string name, float max)
    {
        Slider bar = Child(canvas, name).AddComponent<Slider>();
        bar.maxValue = max;
        bar.value = max;
        return bar;
    }
}
