// Starts the game scene as the start does, on a fresh profile, for the tests.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>A fresh profile at that tutorial stage, level 1001 + index loaded and started.</summary>
    public static Root Level(int index, int tutorialStage = 4)
    {
        Debug.echo = false;
        Host.Init(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        WJUtils.interstitialLoaded = WJUtils.videoLoaded = WJUtils.videoUnlocks = true;
        Time.timeScale = 1;
        UserData.IsNewHelp.SetValue(tutorialStage, true);
        ConstantData.Index = index;
        Host.LoadScene("Game");
        Host.Frame();
        return Root.instance;
    }

    /// <summary>Level 1003, written for the test: enemies (number, type, position, yaw, path number) on
    /// Level1001's walls; the hero at (heroX, 0, heroZ); paths as lists of (x, z).</summary>
    public static Root Custom(float heroX, float heroZ, (string number, string type, float x, float z, float yaw, int path)[] enemies, params (float x, float z)[][] paths)
    {
        var data = new SaveData { playerOriginalPosition = new Vector3(heroX, 0, heroZ).ToString() };
        foreach (var e in enemies)
        {
            data.enemiesNumber.Add(e.number);
            data.enemiesType.Add(e.type);
            data.enemiesOrignalPosition.Add(new Vector3(e.x, 0, e.z).ToString());
            data.enmiesOrignalRotation.Add(new Vector3(0, e.yaw, 0).ToString());
            data.pathNumber.Add(e.path.ToString());
        }
        foreach (var path in paths)
            data.eachPathDatas.Add(new EachPathData { number = data.eachPathDatas.Count + 1, ChildsPositionstr = path.Select(p => new Vector3(p.x, 0, p.z).ToString()).ToList() });
        File.WriteAllText(Path.Combine(Application.dataPath, "Resources", "LevelData", "LevelData1003.json"), JsonUtility.ToJson(data));
        return Level(2);
    }

    /// <summary>Runs frames until the condition holds; false when it did not within the time.</summary>
    public static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Host.FrameTime)
        {
            if (condition())
                return true;
            Host.Frame();
        }
        return condition();
    }

    public static bool Logged(string text) => Debug.logs.Any(l => l.Contains(text));
}
