/*
 * EachPathData holds a path number and its point positions as strings, and EachPath tags a scene
 * path object with its number. SaveData holds the agent type, the player position and the enemy
 * lists, all indexed in parallel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[Serializable]
public class EachPathData
{
    [SerializeField]
    public int number = 1;
    [SerializeField]
    public List<string> ChildsPositionstr = new List<string>();
}


[Serializable]
public class EachPath: MonoBehaviour
{
    [SerializeField]
    public int number = 1;
}


//所有数据保存形式
public class SaveData
{
    public int AgentType;

    public string playerOriginalPosition = "(0,0,0)";

    public List<string> enemiesOrignalPosition = new List<string>();

    public List<string> enmiesOrignalRotation = new List<string>();

    public List<string> enemiesNumber = new List<string>();

    public List<string> enemiesType = new List<string>();

    public List<string> pathNumber = new List<string>();

    public List<EachPathData> eachPathDatas = new List<EachPathData>();
}
