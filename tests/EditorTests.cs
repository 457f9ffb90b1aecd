// The level editor lays a level out from its data, and SaveData collects the scene back.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// Parses the stored vector string and allows 0.01 units of drift, so float error from placing
    /// and reading transforms does not fail an otherwise matching position.
    /// </summary>
    static void Near(string expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(API.Parse(expected), actual) < 0.01f, $"{expected} vs {actual}");

    /// <summary>
    /// Rotations are equal when the absolute quaternion dot product is near 1, which accepts q and
    /// -q and so any Euler triple for the same orientation: (0, 360, 0) gives (0, 0, 0, -1), whose
    /// dot with identity is -1, abs 1.
    /// </summary>
    static void SameRotation(string expectedEuler, Quaternion actual) =>
        Assert.True(Math.Abs(Quaternion.Dot(Quaternion.Euler(API.Parse(expectedEuler)), actual)) > 0.9999f, $"{expectedEuler} vs {actual}");

    [Fact]
    public void ChangingLevelNumLaysOutTheLevelAndSaveDataCollectsItBack()
    {
        Debug.echo = false;
        Host.LoadEditorScene("LevelEditor");
        var editor = GameObject.Find("LevelData").GetComponent<LevelData>();
        // The reference data is read straight from the level 1002 resource, the same number the
        // editor is then given.
        SaveData file = API.GetData("LevelData/LevelData1002");
        editor.levelNum = "1002";
        // Setting levelNum and running one frame is all that triggers the layout, so the editor
        // must react within that frame.
        Host.Frame();

        Transform enemies = editor.Enemies.transform, paths = editor.Pathes.transform;
        // Enemies are matched to entries by child order, so child i must come from entry i of
        // every list.
        Assert.Equal(file.enemiesNumber.Count, enemies.childCount);
        for (int i = 0; i < enemies.childCount; i++)
        {
            Transform e = enemies.GetChild(i);
            EnemyType type = e.GetComponent<EnemyType>();
            Assert.Equal(file.enemiesNumber[i], type.enemyNumber.ToString());
            Assert.Equal(file.enemiesType[i], type.enemEnemyType.ToString());
            Assert.Equal(file.pathNumber[i], type.pathNumber);
            Near(file.enemiesOrignalPosition[i], e.position);
            SameRotation(file.enmiesOrignalRotation[i], e.rotation);
        }
        Assert.Equal(file.eachPathDatas.Count, paths.childCount);
        for (int i = 0; i < paths.childCount; i++)
        {
            Transform path = paths.GetChild(i);
            // Each path object holds one child per stored point, in stored order.
            Assert.Equal(file.eachPathDatas[i].ChildsPositionstr.Count, path.childCount);
            for (int j = 0; j < path.childCount; j++)
                Near(file.eachPathDatas[i].ChildsPositionstr[j], path.GetChild(j).position);
        }

        // SaveData rebuilds saveData from the scene; the identifier lists must match exactly,
        // while positions and rotations are compared after parsing because their string form may
        // differ.
        editor.SaveData();
        SaveData saved = editor.saveData;
        Assert.Equal(file.enemiesNumber, saved.enemiesNumber);
        Assert.Equal(file.enemiesType, saved.enemiesType);
        Assert.Equal(file.pathNumber, saved.pathNumber);
        Assert.Equal(file.enemiesNumber.Count, saved.enemiesOrignalPosition.Count);
        Assert.Equal(file.enemiesNumber.Count, saved.enmiesOrignalRotation.Count);
        for (int i = 0; i < file.enemiesNumber.Count; i++)
        {
            Near(file.enemiesOrignalPosition[i], API.Parse(saved.enemiesOrignalPosition[i]));
            SameRotation(file.enmiesOrignalRotation[i], Quaternion.Euler(API.Parse(saved.enmiesOrignalRotation[i])));
        }
        Assert.Equal(file.eachPathDatas.Select(p => p.number), saved.eachPathDatas.Select(p => p.number));
        Assert.Equal(file.eachPathDatas.Select(p => p.ChildsPositionstr.Count), saved.eachPathDatas.Select(p => p.ChildsPositionstr.Count));
        for (int i = 0; i < file.eachPathDatas.Count; i++)
            for (int j = 0; j < file.eachPathDatas[i].ChildsPositionstr.Count; j++)
                Near(file.eachPathDatas[i].ChildsPositionstr[j], API.Parse(saved.eachPathDatas[i].ChildsPositionstr[j]));
        // The player position is checked against the player in the scene, not against the file.
        Near(saved.playerOriginalPosition, editor.Player.transform.position);
        // AgentType must be the agent type of the NavMeshSurface on Root.
        Assert.Equal(GameObject.Find("Root").GetComponent<NavMeshSurface>().agentTypeID, saved.AgentType);
    }
}
