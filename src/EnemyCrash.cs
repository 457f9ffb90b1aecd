/*
 * Pushes an enemy away from another enemy it touches. On a trigger contact with a collider tagged
 * "Enemy", it records which side the other enemy lies on. While this enemy is wandering, it also
 * tweens back along the separation vector and then flags the collision on its Enemy script.
 */
using UnityEngine;

using DG.Tweening;

/// <summary>
/// 挂载在敌人身上，产生dotween移动，移动到原来的位置
/// </summary>
public class EnemyCrash : MonoBehaviour {
    Rigidbody rig;

    int index;

    //相撞位置全局
    public bool ColliderIsForward;
    public bool ColliderIsLeft;
    public bool ColliderIsRight;


    // Use this for initialization
    void Start() {
        rig = GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Enemy") {
            Debug.Log("敌人相见");
            index = transform.GetSiblingIndex();
            // Points from the other enemy to this one, so moving along it increases their
            // separation by its current length.
            var direction = transform.position - other.transform.position;
            DirectionIsEnemy(direction, other.transform);
            Retreat(direction, index);
        }
    }

    private void DirectionIsEnemy(Vector3 direction, Transform other) {
        //方向向量前方  
        var angleV3 = Vector3.Angle(-direction, transform.forward);
        // These flags are only ever set to true here and are never cleared in this class.
        if (angleV3 < 45)
            ColliderIsForward = true;
        //方向向量左方
        float angleV1 = Vector3.Angle(-direction, -transform.right);
        if (angleV1 < 45)
            ColliderIsLeft = true;
        //方向向量右方
        float angleV2 = Vector3.Angle(-direction, transform.right);
        if (angleV2 < 45)
            ColliderIsRight = true;
    }

    private void Retreat(Vector3 direction, int index) {
        if (Root.instance.Enemies[index].fsm.CurrentStateID == StateID.WanderState) {//自由移动才撤退
            Vector3 target = transform.position + direction;
            // The retreat lasts 0.1 s and covers the full current separation distance.
            var tween = transform.DOMove(target, 0.1f);
            tween.onComplete = delegate {//防止卡死
                Root.instance.Enemies[index].IsCollider = true;
                tween.Kill(false);
            };
        }
    }
}
