/*
 * Keeps an enemy's UI marker over the enemy on screen. Each update projects the enemy's world
 * position through Camera.main into canvas coordinates. When the enemy's rotation changes, the
 * marker turns to match while its child icons stay upright. Init registers uiEnemyUpdate with
 * Root.instance.CallUIEnemyUpdate and collects the child icons that FSMState shows and hides. The
 * sibling position is the key into Root's EnemiesTras and UIEnemiesTras lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy image ui.
/// </summary>
public class UIEnemy : MonoBehaviour {
    
    /// <summary>
    /// 敌人索引.
    /// </summary>
    public int Index;

    /// <summary>
    /// 警报.
    /// </summary>
    public List<Transform> childs = new List<Transform>();


    /// <summary>
    /// The old position2 d.
    /// </summary>
    private Vector2 oldPos2D;
    /// <summary>
    /// 旧的角度值.
    /// </summary>
    private Quaternion oldRot;

    /// <summary>
    /// UI子物体跟随屏幕坐标.
    /// </summary>
    private Vector2 Pos;


    /// <summary>
    /// 初始化，并添加重定位update.
    /// </summary>
    public void Init() {
        Index = transform.GetSiblingIndex();
        oldRot = Root.instance.EnemiesTras[Index].localRotation;
        Root.instance.CallUIEnemyUpdate.Add(uiEnemyUpdate);
        AddChilds();
        ChangeRot();
        ChangePos();
    }
   
    /// <summary>
    /// 获得自己的子物体.
    /// </summary>
    public void AddChilds() {
        childs = Root.instance.GetChilds(Root.instance.UIEnemiesTras[Index]);
    }

    /// <summary>
    /// 每帧检查敌人旋转是否变化，
    /// 变化则存放到旧的。
    /// </summary>
    /// <returns></returns>
    private bool EnemyRotChanged() { 
        // Unity's Quaternion equality allows a small tolerance, so tiny rotation changes don't
        // count as a change.
        if(oldRot == Root.instance.EnemiesTras[Index].localRotation) {
            return false;
        }
        //转变
        oldRot = Root.instance.EnemiesTras[Index].localRotation;
        return true;
    }

    public void uiEnemyUpdate() {
        if(EnemyRotChanged()) {
            ChangeRot();
            ChildNotRote();
        }
        ChangePos();
    }

    /// <summary>
    /// 子孫物體不跟隨轉向
    /// </summary>
    private void ChildNotRote() {
        int childCount = childs.Count;
        for(int i = 0; i < childCount; i++) {
            // Resetting each child's world rotation cancels the marker's new roll, so the icons
            // stay upright.
            childs[i].rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// 更改rot
    /// </summary>
    private void ChangeRot() {
        Vector3 EulerAngles = Root.instance.EnemiesTras[Index].localRotation.eulerAngles;
        // The enemy's yaw becomes the flat marker's roll with its sign flipped; for example, yaw
        // 90° gives z -90° and y 0, with x unchanged.
        EulerAngles.z = -EulerAngles.y;
        EulerAngles.y = 0;
        Root.instance.UIEnemiesTras[Index].localRotation = Quaternion.Euler(EulerAngles);
    }

    /// <summary>
    /// 更改坐標
    /// </summary>
    private void ChangePos() {
        Vector2 pos2D = RectTransformUtility.WorldToScreenPoint(Camera.main, Root.instance.EnemiesTras[Index].position);
        // Skips the canvas conversion when the screen point has not moved.
        if(oldPos2D == pos2D) {
            return;
        }
        oldPos2D = pos2D;
        // Converts the screen point into canvas-local coordinates with ccUICamera_Camera and
        // places the marker there with z set to 0.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Root.instance.ccCanvasTransform as RectTransform, pos2D, Root.instance.ccUICamera_Camera, out Pos);
        Root.instance.UIEnemiesTras[Index].localPosition = new Vector3(Pos.x, Pos.y, 0);
    }

}
