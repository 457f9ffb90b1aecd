using UnityEngine;

public class EnemyType : MonoBehaviour {
    
    public EnemEnemyType enemEnemyType;
    public EnemyNumber enemyNumber;
    /// <summary>
    /// 根据枚举赋的路线Path[index]
    /// </summary>
    public string pathNumber = "1";

}
