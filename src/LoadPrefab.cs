/*
 * Loads prefabs by Resources path and instantiates them under a parent.
 */
using UnityEngine;


public class LoadPrefab
{
    public LoadPrefab() { }
    /// <summary>
    /// 根据Resource下的路径加载Prefab
    /// </summary>
    /// <returns></returns>
    public static GameObject LoadPrefabFromResources(string Path)
    {
        return Resources.Load<GameObject>(Path);
    }
    public static GameObject InstantiateDump(string path, GameObject parent)
    {
        GameObject prefab = LoadPrefab.LoadPrefabFromResources(path);
        // A missing prefab makes Resources.Load return null, so the path falls back to the
        // Level1001 prefab.
        if (prefab == null)//路径下没有预制体时
        {
            path = "Prefab/LevelScene/Level" + 1001;
            prefab = LoadPrefab.LoadPrefabFromResources(path);
        }
        // The parent must not be null, because its transform is read here.
        return GameObject.Instantiate(prefab, parent.transform);
    }
    
    public static GameObject InstantiateDump(string path, GameObject parent,Vector3 position)
    {
        GameObject prefab = LoadPrefab.LoadPrefabFromResources(path);
        if (prefab == null)//路径下没有预制体时
        {
            path = "Prefab/LevelScene/Level" + 1001;
            prefab = LoadPrefab.LoadPrefabFromResources(path);
        }
        // Placed at the given world position with no rotation, still parented.
        return GameObject.Instantiate(prefab, position, Quaternion.identity, parent.transform);
    }



}
