/*
 * Runs one enemy's wandering state in the FSM. The enemy is found through fsm.Index in Root's
 * enemy arrays. Each Act casts forward, left and right rays to give each direction a weight. From
 * the weight sum and a random roll it picks a new heading, turns with a DOTween look-at tween, and
 * otherwise steps forward. The IsRotating flag blocks moving and re-picking while a turn runs.
 * Entering stops the nav agent and resets the weights. Leaving kills the tween and restarts the
 * agent.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using UnityEngine.AI;

public class WanderState : FSMState
{
    /// <summary>
    /// 行走方向数值
    /// </summary>
    private float probabilityNum;

    /// <summary>
    /// 射线距离
    /// </summary>
    const float dis = 0.5f;

    /// <summary>
    /// 方向
    /// </summary>
    private Vector3 direction = Vector3.forward;

    /// <summary>
    /// 速度
    /// </summary>
    private float speed;

    private float baseNum;
    public float BaseNum
    {
        get
        {
            // The getter recomputes the sum on every read and caches it. With forward at 3 and
            // each side at 1, the sum tells which directions are open: 0 to 5.
            baseNum = directionWeightDic[forward] + directionWeightDic[left] + directionWeightDic[right];
            return baseNum;
        }
    }

    private Dictionary<string, float> directionWeightDic;
    private string forward;
    private string left;
    private string right;


    private Vector3 oldPos;
    public WanderState(FSMSystem fsm) : base(fsm)
    {
        stateID = StateID.WanderState;

        // The only transition registered leads back to this same state.
        AddTransition(Transition.Wander, StateID.WanderState);
    }
    private DG.Tweening.Tweener tweener;
    public override void Act(GameObject player, Transform enemy, Enemy ScriptEnemy)
    {
        if (Root.GameOver)
        {
            return;
        }

        // Nothing happens after game over.
        DirectionHasObstacle(enemy);
    }

    //第1步
    private void DirectionHasObstacle(Transform enemy)
    {
        // A collision response runs first. Returning while IsRotating keeps the enemy still until
        // the turn tween finishes.
        ColliderAct(enemy);
        if (IsRotating)
        {
            return;
        }
        //判断方向上是否有障碍物
        WeightChooseDirection(enemy);
        if (IsRotating)
        {
            return;
        }
        Move(enemy);
    }

    /// <summary>
    /// 碰撞后
    /// </summary>
    /// <param name="enemy"></param>
    private void ColliderAct(Transform enemy)
    {
        // The collider flag is cleared only after a forced re-pick. This way DirectionWeightRote
        // still sees it set and clears the weights of directions that hold another enemy.
        if (Root.instance.Enemies[fsm.Index].IsCollider)
        {
            WeightChooseDirection(enemy, false);
            Root.instance.Enemies[fsm.Index].IsCollider = false;
        }

    }

    private int RandomNum()
    {
        // The integer overload excludes the max, giving 0 to 100.
        return UnityEngine.Random.Range(0, 101);
    }

    private void WeightChooseDirection(Transform enemy, bool isMoving = true)
    {
        //非新手
        if (UserData.GetIsNewHelp() == 2)
        {
            return;
        }

        #region 修正位置相关
        // A normal pass re-evaluates only once the enemy has moved more than 3 units since the
        // last check. Callers that pass false force a new pick.
        if (isMoving)
        {
            float f = Vector3.Distance(Root.instance.EnemiesTras[fsm.Index].position, oldPos);
            if (f <= 3f)
            {
                return;
            }
        }
        AmendPosition();
        oldPos = Root.instance.EnemiesTras[fsm.Index].position;
        #endregion
        #region 射线相关
        /*方向 交 当前方向*/
        Vector3 origination = Root.instance.EnemiesTras[fsm.Index].position;
        // The rays start at a fixed height of 0.1 above the ground plane, not at the transform's
        // height.
        Vector3 fixPosition = new Vector3(origination.x, 0.1f, origination.z);
        Vector3 newDirection = API.CurrentAmendDire(enemy);

        RoteData forwardRoteData = new RoteData(fixPosition, newDirection, forward, 3, 1.2f);
        SendRay(forwardRoteData);

        // Rotating 90° about up gives the right-hand direction and 270° gives the left. The switch
        // in DirectionWeightRote uses the same angles.
        Vector3 rightDirection = Quaternion.AngleAxis(90f, Vector3.up) * newDirection;
        RoteData rightRoteData = new RoteData(fixPosition, rightDirection, right, 1, 1f);
        SendRay(rightRoteData);

        Vector3 leftDirection = Quaternion.AngleAxis(270f, Vector3.up) * newDirection;
        RoteData leftRoteData = new RoteData(fixPosition, leftDirection, left, 1, 1f);
        SendRay(leftRoteData);

        #endregion
        DirectionWeightRote(enemy);
    }

    private void AmendPosition()
    {
        Vector3 pos = Root.instance.EnemiesTras[fsm.Index].position;
        pos = API.AmendPosition(pos);
        Root.instance.EnemiesTras[fsm.Index].position = pos;
    }

    /// <summary>
    /// 除了前面该方向左右都有敌人
    /// </summary>
    /// <returns></returns>
    private bool NoRote()
    {
        // True when both side weights are 0.
        if (directionWeightDic[left] == 0 && directionWeightDic[right] == 0)
        {
            return true;
        }
        return false;
    }

    //-8193
    private void SendRay(RoteData roteData)
    {
        RaycastHit hit;
        int targetLayer = -8193;
        // When nothing is hit within 30 units, the weight is left at its previous value.
        if (Physics.Raycast(roteData.origination, roteData.direction, out hit, 30f, targetLayer))
        {
            float d = Vector3.Distance(roteData.origination, hit.point);
            // A hit farther than the ray's threshold marks the direction open with its weight. A
            // nearer hit marks it blocked with 0.
            if (d > roteData.dis)
            {
                if (directionWeightDic[roteData.directionWeight] != roteData.weight)
                {
                    directionWeightDic[roteData.directionWeight] = roteData.weight;
                }
            }
            else
            {
                if (directionWeightDic[roteData.directionWeight] == 0)
                {
                    return;
                }
                directionWeightDic[roteData.directionWeight] = 0;
            }
        }
    }


    /// <summary>
    /// 以权重为基准旋转
    /// </summary>
    private void DirectionWeightRote(Transform enemy)
    {
        //随机数
        int randomNum = RandomNum();
        Vector3 currentDir = API.CurrentAmendDire(enemy);


        //防止同时撞上
        if (Root.instance.Enemies[fsm.Index].IsCollider)
        {
            if (ForwardIsEnemy())
            {
                directionWeightDic[forward] = 0;
            }
            if (LeftIsEnemy())
            {
                directionWeightDic[left] = 0;
            }
            if (RightIsEnemy())
            {
                directionWeightDic[right] = 0;
            }
        }

        // Switching on the sum's text relies on the weights adding to whole numbers.
        switch (BaseNum.ToString())
        {
            case "0":
                // All three directions are blocked, so the enemy reverses.
                direction = Quaternion.AngleAxis(180f, Vector3.up) * currentDir;
                break;
            case "1":
                // Only one side is open. There is a 50% chance to reverse; otherwise it turns
                // toward the open side, right (90°) when left is blocked.
                if (randomNum < 50)
                {
                    direction = Quaternion.AngleAxis(180f, Vector3.up) * currentDir;
                }
                else if (directionWeightDic[left] == 0)
                {
                    direction = Quaternion.AngleAxis(90f, Vector3.up) * currentDir;
                }
                else
                {
                    direction = Quaternion.AngleAxis(270f, Vector3.up) * currentDir;
                }
                break;
            case "2":
                // Forward is blocked and both sides are open, so it picks right or left with equal
                // odds.
                if (randomNum < 50f)
                {
                    direction = Quaternion.AngleAxis(90f, Vector3.up) * currentDir;
                }
                else
                {
                    direction = Quaternion.AngleAxis(270f, Vector3.up) * currentDir;
                }
                break;
            case "4":
                // Forward and one side are open. Rolls 0 to 74 keep the heading, and the rest turn
                // to the open side.
                if (randomNum < 75f)
                {
                    direction = currentDir;
                }
                else if (directionWeightDic[left] == 0)
                {
                    direction = Quaternion.AngleAxis(90f, Vector3.up) * currentDir;
                }
                else
                {
                    direction = Quaternion.AngleAxis(270f, Vector3.up) * currentDir;
                }
                break;
            case "5":
                // Everything is open. Rolls 0 to 59 keep the heading, 60 to 79 turn left (270°),
                // and 80 to 100 turn right.
                if (randomNum < 60f)
                {
                    direction = currentDir;
                }
                else if (randomNum >= 60f && randomNum < 80f)
                {
                    direction = Quaternion.AngleAxis(270f, Vector3.up) * currentDir;
                }
                else
                {
                    direction = Quaternion.AngleAxis(90f, Vector3.up) * currentDir;
                }
                break;
            // A sum of 3 (forward only) leaves direction as last set.
            default:
                break;
        }

        Rote(enemy);
    }

    private bool ForwardIsEnemy()
    {
        Transform t = Root.instance.EnemiesTras[fsm.Index];
        EnemyCrash enemyCrash = t.GetComponent<EnemyCrash>();
        // Reading the flag also clears it, so each crash on this side is used once.
        if (enemyCrash.ColliderIsForward)
        {
            enemyCrash.ColliderIsForward = false;
            return true;
        }

        return false;
    }
    private bool LeftIsEnemy()
    {
        Transform t = Root.instance.EnemiesTras[fsm.Index];
        EnemyCrash enemyCrash = t.GetComponent<EnemyCrash>();
        if (enemyCrash.ColliderIsLeft)
        {
            enemyCrash.ColliderIsLeft = false;
            return true;
        }

        return false;
    }
    private bool RightIsEnemy()
    {
        Transform t = Root.instance.EnemiesTras[fsm.Index];
        EnemyCrash enemyCrash = t.GetComponent<EnemyCrash>();
        if (enemyCrash.ColliderIsRight)
        {
            enemyCrash.ColliderIsRight = false;
            return true;
        }

        return false;
    }

    private void ChooseDirection(Transform enemy)
    {
        List<Vector3> dirList = FourDire();
        // The list is filtered to the open directions among the four world axes.
        int i = Random.Range(0, dirList.Count);
        direction = dirList[i];

        Rote(enemy);
    }

    /// <summary>
    /// 四个方向是否可以 如果true则返回参数 false返回 0向量
    /// </summary>
    private List<Vector3> FourDire()
    {
        List<Vector3> dirList = new List<Vector3>();
        dirList.Add(Detector(Vector3.forward));
        dirList.Add(Detector(Vector3.back));
        dirList.Add(Detector(Vector3.left));
        dirList.Add(Detector(Vector3.right));

        int j = dirList.Count - 1;
        for (int i = j; i >= 0; i--)
        {
            if (dirList[i] == Vector3.zero)
            {
                dirList.RemoveAt(i);
            }
        }
        return dirList;
    }

    private Vector3 Detector(Vector3 direction)
    {
        RaycastHit hit;
        Physics.Raycast(Root.instance.EnemiesTras[fsm.Index].position, direction, out hit);
        // The raycast result is ignored. When nothing is hit, hit.distance stays 0, so that axis
        // counts as blocked.
        if (hit.distance > dis)
        {
            return direction;
        }
        return Vector3.zero;
    }






    /// <summary>
    /// Tutorial states 0, 2 and 3 keep the enemy still.
    /// </summary>
    private void Move(Transform enemy)
    {
        //新手教程相关
        if (UserData.GetIsNewHelp() == 0)
        {
            return;
        }
        if (UserData.GetIsNewHelp() == 2)
        {
            return;
        }
        if (UserData.GetIsNewHelp() == 3)
        {
            return;
        }

        //敌人死亡时
        if (Root.instance.Enemies[fsm.Index].IsDie)
        {
            return;
        }

        if (fsm.CurrentStateID == StateID.IdleState)
        {
            return;
        }

        RaycastHit hit;
        // This ray starts at the transform's own position. An obstacle within dis (0.5) forces an
        // immediate re-pick instead of a step.
        if (Physics.Raycast(enemy.position, API.CurrentAmendDire(enemy), out hit))
        {
            if (hit.distance <= dis)
            {
                WeightChooseDirection(enemy, false);
                return;
            }
        }

        if (!IsRotating)
        {
            speed = 1f;

            // The enemy steps forward in local space by 0.02 units per call at speed 1.
            Root.instance.EnemiesTras[fsm.Index].Translate(Vector3.forward * speed * 0.02f);
            SetAni("EnemyMove");
        }
    }

    public override void Reason(GameObject player, Transform enemy)
    {
        InViewMethod(player, enemy);

    }


    public override void DoBeforeEntering()
    {
        oldPos = Root.instance.EnemiesTras[fsm.Index].position;
        // The nav agent is paused so that the tween and Translate alone drive the enemy.
        Root.instance.Enemies[fsm.Index].e_agent.isStopped = true;
        initDic();
        ChangeViewColor("BEC5DA");

        base.DoBeforeEntering();

        direction = API.CurrentAmendDire(Root.instance.EnemiesTras[fsm.Index]);
        // Rote returns at once when the current facing already equals direction.
        Rote(Root.instance.EnemiesTras[fsm.Index]);
    }

    private void initDic()
    {
        forward = DirectionWeight.Forward.ToString();
        left = DirectionWeight.Left.ToString();
        right = DirectionWeight.Right.ToString();
        directionWeightDic = new Dictionary<string, float>();
        // All weights start at 0, so the first pick treats every direction as blocked until the
        // rays update them.
        directionWeightDic.Add(forward, 0);
        directionWeightDic.Add(left, 0);
        directionWeightDic.Add(right, 0);
    }

    /// <summary>
    /// 概率前进
    /// </summary>
    private void TurnToDirection(Transform enemy)
    {
        probabilityNum = Random.Range(0, 101);

        // The roll is an integer from 0 to 100. Values 0 to 70 go forward, 71 to 79 go back, 81 to
        // 90 go right, and 91 to 100 go left. A roll of exactly 80 matches no branch and keeps the
        // previous direction.
        if (probabilityNum <= 70 && probabilityNum >= 0)
        {
            direction = Vector3.forward;
        }
        else if (probabilityNum < 80 && probabilityNum > 70)
        {
            direction = Vector3.back;
        }
        else if (probabilityNum <= 90 && probabilityNum > 80)
        {
            direction = Vector3.right;
        }
        else if (probabilityNum <= 100 && probabilityNum > 90)
        {
            direction = Vector3.left;
        }

        Rote(enemy);
    }


    private void Rote(Transform enemy)
    {
        // A zero angle means the enemy already faces the target, so no tween is started.
        if (Vector3.Angle(API.CurrentAmendDire(enemy), direction) <= 0)
        {
            return;
        }
        // In tutorial step 1, the first turn advances the tutorial to step 2. It then moves the
        // finger and click image over NewHelp.secondPos, converted from world space to screen
        // space to canvas space.
        if (UserData.GetIsNewHelp() == 1)
        {
            UserData.IsNewHelp.SetValue(2, true);
            Vector3 secondPos = NewHelp.secondPos;
            Vector2 uiVec2 = RectTransformUtility.WorldToScreenPoint(Camera.main, secondPos);
            Vector2 UIPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(Root.instance.ccCanvasTransform as RectTransform, uiVec2, Root.instance.ccUICamera_Camera, out UIPosition);

            NewHelp.instance.ccCanClickImageTransform.localPosition = new Vector3(UIPosition.x, UIPosition.y, 0);
            NewHelp.instance.ccfingerTransform.localPosition = new Vector3(UIPosition.x, UIPosition.y, 0);
            NewHelp.instance.ccfinger.SetActive(true);
            NewHelp.instance.ccCanClickImage.SetActive(true);
            NewHelp.SetleftMaskImageColor(0.5f);
        }
        // IsRotating blocks Move and further re-picks until the tween completes.
        IsRotating = true;
        SetAni("EnemyIdle");
        Debug.Log("旋转");
        float roteTime = EnemyTemplate.Tem(Root.saveData.enemiesNumber[Root.instance.Enemies[fsm.Index].originalIndex]).roteCostTime;
        // This value is a duration, not an angle: degrees to turn times the enemy template's cost
        // per degree. A 90° turn at 0.02 takes 1.8, which is raised to the 2-second minimum.
        float angles = Vector3.Angle(enemy.forward, direction) * roteTime;

        if (angles <= 2f)
        {
            angles = 2f;
        }
        if (tweener != null)
        {
            // A turn still running is killed before the new one starts, so only one tween drives
            // the rotation.
            tweener.Kill(false);
        }
        tweener = enemy.DOLookAt(enemy.position + direction, angles, AxisConstraint.None, null);
        tweener.onComplete = () =>
        {
            IsRotating = false;
            tweener.Kill(false);
        };

    }


    public override void DoBeforeLeaving()
    {
        // Kill(false) does not run onComplete, so IsRotating is cleared here.
        IsRotating = false;
        // The agent resumes unless the FSM's current state is Idle.
        if (fsm.CurrentStateID != StateID.IdleState)
        {
            Root.instance.Enemies[fsm.Index].e_agent.isStopped = false;
        }
        if (tweener != null)
        {
            tweener.Kill(false);
        }
        probabilityNum = 0;
        direction = Vector3.forward;
        speed = 0f;
        base.DoBeforeLeaving();
    }

}
