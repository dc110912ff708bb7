using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game and the stand-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared scene and fresh game statics; what the stand-in prints (sounds,
/// scene loads, analytics) is read from Output.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Engine.Clear();
        UnityEngine.Random.InitState(1);
        LevelManager.currentLevel = 1;
        AudioManager.bgm = AudioManager.sfx = null;
        MainMenuManager.enemyCount = 0;
        MainMenuManager.achievements.Clear();
        ShieldGenerator.shieldCreated = BarrierGenerator.barriersCreated = TurretGenerator.turretsCreated = 0;
        Console.SetOut(output);
    }

    protected string Output => output.ToString();

    /// <summary>The example's Level scene at the given level, after its first frame.</summary>
    protected static BuildingBehaviour Level(int level)
    {
        LevelScene.Build(level);
        Engine.Frame(1 / 60f);
        return GameObject.Find("Buildings").GetComponent<BuildingBehaviour>();
    }

    protected static GameObject Spawn(string enemy, float x, float y) => Place(LevelScene.enemyPrefabs[enemy], x, y);

    protected static GameObject Place(GameObject prefab, float x, float y)
        => UnityEngine.Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);

    public void Dispose() => Console.SetOut(console);
}
