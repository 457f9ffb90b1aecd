/*
 * Edit-mode level tool that captures and rebuilds enemy and path layouts. SaveData walks the
 * children of Enemies and Pathes into parallel serialized lists. It then copies them as strings
 * into the public saveData, together with the nav mesh agent type and player position. Because
 * ExecuteInEditMode lets Update run in the editor, changing levelNum loads
 * LevelData/LevelData{levelNum} through API.GetData. That load replaces every child of Enemies and
 * Pathes with new prefab instances. Index i in every enemy list refers to the same child, so the
 * lists must keep the same length and order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[ExecuteInEditMode]
public class LevelData : MonoBehaviour
{
    public GameObject Player;
    public GameObject Enemies;
    public GameObject Pathes;
    public string levelNum = "1001";
    /// <summary>
    /// Not serialized, so after each reload it starts at 1001. A stored levelNum with any other
    /// value is loaded on the next Update.
    /// </summary>
    string oldLevel = "1001";
    public int AgentType;

    /// <summary>
    /// GetData fills the lists below in Enemies child order, one entry per enemy, except
    /// eachPathDatas, which has one entry per Pathes child.
    /// </summary>
    [SerializeField]
    [Tooltip("Enemy的编号")]
    List<EnemyNumber> enemiesNumber;

    [SerializeField]
    [Tooltip("Enemy的类型")]
    List<EnemEnemyType> enemEnemyTypes;

    [SerializeField]
    [Tooltip("Enemy的路径编号")]
    List<string> pathNumber;

    [SerializeField]
    [Tooltip("Enemy的初始位置")]
    List<Vector3> enemiesOrignalPosition;

    [SerializeField]
    [Tooltip("Enemy的初始角度")]
    List<Vector3> enmiesOrignalRotation;

    [SerializeField]
    [Tooltip("路径信息")]
    List<EachPathData> eachPathDatas;




    public SaveData saveData;
    SaveData tempSavedata;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    //编辑保存
    public void SaveData()
    {
        // GetData must run first, because GetSaveData only converts the lists that GetData
        // refreshes.
        GetData();
        GetSaveData();
    }


    void GetSaveData()
    {

        saveData = new SaveData();

        // Needs a scene object named Root with a NavMeshSurface among its children. The surface's
        // agentTypeID is saved so that loading can restore AgentType.
        NavMeshSurface surface = GameObject.Find("Root").GetComponentInChildren<NavMeshSurface>();  //寻路组件
        AgentType = surface.agentTypeID;
        Debug.Log($"<color=red>{ AgentType}</color>");
        saveData.AgentType = AgentType;

        //存初始位置
        for (int i = 0; i < enemiesOrignalPosition.Count; i++)
        {
            // Vectors are stored as Vector3.ToString text, and API.Parse turns them back into
            // vectors during loading.
            saveData.enemiesOrignalPosition.Add(enemiesOrignalPosition[i].ToString());
        }
        //存初始角度
        for (int i = 0; i < enmiesOrignalRotation.Count; i++)
        {
            saveData.enmiesOrignalRotation.Add(enmiesOrignalRotation[i].ToString());
        }
        //存Enemy编号
        for (int i = 0; i < enemiesNumber.Count; i++)
        {
            // Enum values are stored by member name and read back with Enum.Parse, so renaming an
            // EnemyNumber or EnemEnemyType member breaks existing level data.
            saveData.enemiesNumber.Add(enemiesNumber[i].ToString());
        }

        //存Enemy类型
        for (int i = 0; i < enemEnemyTypes.Count; i++)
        {
            saveData.enemiesType.Add(enemEnemyTypes[i].ToString());
        }

        //存路径数据
        saveData.eachPathDatas = eachPathDatas;

        //存人物初始位置
        saveData.playerOriginalPosition = Player.transform.position.ToString();

        // The path and pathNumber lists are shared by reference, not copied. GetData assigns new
        // lists on the next save, so earlier saveData objects keep their own.
        saveData.pathNumber = pathNumber;
    }



    /// <summary>
    /// GetData
    /// </summary>
    void GetData()
    {
        // Each helper rebuilds its lists from scratch, and the enemy helpers all walk the Enemies
        // children in the same index order.
        GetEnemyNumber();
        GetPathNumber();
        GetEnemiesOrignalPosition();
        GetEnmiesOrignalRotation();
        GetEachPath();
    }


    //得到Enemy方式
    void GetEnemyNumber() {
        enemiesNumber = new List<EnemyNumber>();
        enemEnemyTypes = new List<EnemEnemyType>();

        // The loop captures the child count in i once. Every Enemies child must carry an EnemyType
        // component.
        for (int i = Enemies.transform.childCount, t = 0; t < i; t++)
        {
            //得到EnemyType组建
            EnemyType enemyType = Enemies.transform.GetChild(t).GetComponent<EnemyType>();

            enemiesNumber.Add(enemyType.enemyNumber);
            enemEnemyTypes.Add(enemyType.enemEnemyType);

        }


    }

    //得到路径编号
    void GetPathNumber() {
        pathNumber = new List<string>();

        for (int i = Enemies.transform.childCount, t = 0; t < i; t++)
        {
            //得到EnemyType组建
            EnemyType enemyType = Enemies.transform.GetChild(t).GetComponent<EnemyType>();
            pathNumber.Add(enemyType.pathNumber);
        }
    }



    //得到Enemy原始位置
    void GetEnemiesOrignalPosition() {
        enemiesOrignalPosition = new List<Vector3>();

        for (int i = Enemies.transform.childCount, t = 0; t < i; t++)
        {
            enemiesOrignalPosition.Add(Enemies.transform.GetChild(t).position);
        }
    }

    //得到Enemy的原始角度
    void GetEnmiesOrignalRotation() {

        enmiesOrignalRotation = new List<Vector3>();

        for (int i = Enemies.transform.childCount, t = 0; t < i; t++)
        {
            // Rotations are kept as Euler angles; LoadEnemy converts them back with
            // Quaternion.Euler.
            enmiesOrignalRotation.Add(Enemies.transform.GetChild(t).rotation.eulerAngles);
        }
    }

    //得到路径信息
    void GetEachPath() {
        eachPathDatas = new List<EachPathData>();

        for (int i = Pathes.transform.childCount, t = 0; t < i; t++)
        {
            Transform curParent = Pathes.transform.GetChild(t);

            EachPathData eachPath = new EachPathData();
            eachPathDatas.Add(eachPath);

            // Index of the entry just added, so the assignments below fill that path's data.
            int lastone = eachPathDatas.Count - 1;
            // Each Pathes child needs an EachPath component. Its point positions come from its own
            // children, in order.
            eachPathDatas[lastone].number = curParent.GetComponent<EachPath>().number;
            int childCount = curParent.childCount;
            eachPathDatas[lastone].ChildsPositionstr = new List<string>();
            for (int j = 0; j < childCount; j++)
            {
                eachPathDatas[lastone].ChildsPositionstr.Add(curParent.GetChild(j).position.ToString());
            }
        }
    }



    // Update is called once per frame
    void Update()
    {
        // oldLevel is updated before loading, so a level with no data is not retried until
        // levelNum changes again.
        if (oldLevel != levelNum)
        {
            oldLevel = levelNum;
            Debug.Log($"<color=red>{ "关卡发生改变"}</color>");
            GetLevelData();
        }
    }



    void GetLevelData()
    {
        string levelPath = string.Format("LevelData/LevelData{0}", levelNum);
        tempSavedata = API.GetData(levelPath);

        // When no data exists for the level, the current enemies and paths stay as they are.
        if(tempSavedata==null)return;

        AgentType    = tempSavedata.AgentType;
        LoadEnemy();
        LoadPath();
    }



    void LoadEnemy() {
        int childCount = Enemies.transform.childCount;
        string enemyPrefabPath = "Prefab/Model/Enemy";
        //删除所有对象
        for (int i = 0; i < childCount; i++)
        {
            // Always removes child 0. DestroyImmediate detaches it at once, so the next child
            // moves to index 0, and childCount iterations clear them all.
            DestroyImmediate(Enemies.transform.GetChild(0).gameObject);
        }

        // enemiesNumber sets the enemy count. The position, rotation, type and path lists are read
        // with the same i, so each needs at least as many entries.
        for (int i = 0; i < tempSavedata.enemiesNumber.Count; i++)
        {
            //克隆对象

            GameObject enemy = LoadPrefab.InstantiateDump(enemyPrefabPath, Enemies);

            //赋值位置
            string enemiesOrignalPosition = tempSavedata.enemiesOrignalPosition[i];
            enemy.transform.position = API.Parse(enemiesOrignalPosition);

            //赋值角度
            string enmiesOrignalRotation = tempSavedata.enmiesOrignalRotation[i];
            Vector3 enmiesOrignalRotationVec3 = API.Parse(enmiesOrignalRotation);

            enemy.transform.rotation = Quaternion.Euler(enmiesOrignalRotationVec3);

            //赋值类型，编号，路径
            EnemyType enemyType = enemy.GetComponent<EnemyType>();

            enemyType.enemyNumber = (EnemyNumber)Enum.Parse(typeof(EnemyNumber), tempSavedata.enemiesNumber[i]);
            enemyType.enemEnemyType = (EnemEnemyType)Enum.Parse(typeof(EnemEnemyType), tempSavedata.enemiesType[i]);
            enemyType.pathNumber = tempSavedata.pathNumber[i];
        }
    }

    void LoadPath() {

        int childCount = Pathes.transform.childCount;

        //删除所有对象
        for (int i = 0; i < childCount; i++)
        {
            DestroyImmediate(Pathes.transform.GetChild(0).gameObject);
        }


        string pathPrefabPath = "Prefab/Model/Path";
        string pointPrefabPath = "Prefab/Model/Cube";


        //创建Path
        for (int i = 0; i < tempSavedata.eachPathDatas.Count; i++)
        {
            //克隆对象

            GameObject pathPrefab = LoadPrefab.InstantiateDump(pathPrefabPath, Pathes);
            // Each path gets its number back, then one Cube point per stored position, parented
            // under the path so that GetEachPath reads them back in the same order.
            pathPrefab.GetComponent<EachPath>().number = tempSavedata.eachPathDatas[i].number;


            int childCount2 = tempSavedata.eachPathDatas[i].ChildsPositionstr.Count;

            for (int j = 0; j < childCount2; j++)
            {
                GameObject pointPrefab = LoadPrefab.InstantiateDump(pointPrefabPath, pathPrefab);

                string ChildsPositionstr = tempSavedata.eachPathDatas[i].ChildsPositionstr[j];
                
                pointPrefab.transform.position = API.Parse(ChildsPositionstr);
            }
        }
            


    }
}
