// The start: runs the Level scene (LevelScene) at 60 frames a game second. The level is the argument
// (default 1). Each line of standard input is a step of the player, followed by a status line:
//   wait SECONDS | key NAME (held for one frame) | mouse X Y (world) | spawn projectile|missile|ufo X Y
using System;
using UnityEngine;

LevelScene.Build(args.Length > 0 ? int.Parse(args[0]) : 1);
Engine.Frame(1 / 60f);
BuildingBehaviour building = GameObject.Find("Buildings").GetComponent<BuildingBehaviour>();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.Length > 0 ? words[0] : "")
    {
        case "wait":
            Engine.Run(float.Parse(words[1]));
            break;
        case "key":
            Input.Press(words[1]);
            Engine.Frame(1 / 60f);
            Input.Release(words[1]);
            break;
        case "mouse":
            Camera camera = Camera.main;
            Vector3 view = camera.WorldToViewportPoint(new Vector3(float.Parse(words[1]), float.Parse(words[2])));
            Input.mousePosition = new Vector3(view.x * camera.pixelWidth, view.y * camera.pixelHeight);
            break;
        case "spawn" when LevelScene.enemyPrefabs.ContainsKey(words[1]):
            UnityEngine.Object.Instantiate(LevelScene.enemyPrefabs[words[1]], new Vector3(float.Parse(words[2]), float.Parse(words[3])), Quaternion.identity);
            break;
        default:
            Console.WriteLine("unknown step: " + line);
            continue;
    }
    LevelManager manager = LevelManager.Instance;
    string boss = UFOBossBehaviour.instance != null ? " boss " + UFOBossBehaviour.instance.health : "";
    Console.WriteLine($"state {manager.currentState} level {LevelManager.currentLevel} building {building.currentHealth}{boss} enemies {manager.enemies.Count}"
        + $" shields {ShieldGenerator.shieldCreated} barriers {BarrierGenerator.barriersCreated} turrets {TurretGenerator.turretsCreated}");
}
