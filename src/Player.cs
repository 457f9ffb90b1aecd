/*
 * Moves the player character by click along a navmesh path and draws that path. Init hooks
 * DrawPath onto NavMesh.onPreUpdate, so on each navmesh pre-update it recomputes the path toward
 * the clicked point or chased enemy, reads mouse input, steps the agent from corner to corner,
 * redraws the line and arrow, turns away from close obstacles and checks for death. Corners fills
 * pathCorners, GetNewPath copies them into path and Newpath only after SetPos has set click, Move
 * consumes both as corners are reached, and StorePath smooths Newpath through Segment and Bezier
 * for the LineRenderer.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(NavMeshAgent))]
public class Player : PlayerProperties
{
    bool IsRotating = false;
    public PlayerState playerState;
    public NavMeshAgent m_Agent;

    public LineRenderer _lineRenderer;


    private Vector3[] pathCorners;


    /// <summary>
    /// Last player position seen by PosChanged; Forward only looks for obstacles on calls where the
    /// player has not moved since the previous check.
    /// </summary>
    private Vector3 oldPos;

    public Vector3 targetpos;

    public bool ClickEnemy;

    public bool click;

    /// <summary>
    /// Parent transform of the clicked enemy; while ClickEnemy is set the path and target follow
    /// its current position on every call.
    /// </summary>
    public Transform clickPTransform;


    /// <summary>
    /// Full corner list the agent walks, indexed by PosCornerIndex; rebuilt only by GetNewPath.
    /// </summary>
    private List<Vector3> path;

    public List<int> AllColliderEnemyIndex;

    /// <summary>
    /// Separate copy of path whose front entries Move removes as corners are reached, so the drawn
    /// line shrinks while path keeps its indices.
    /// </summary>
    private List<Vector3> Newpath;

    /// <summary>
    /// Index in path of the corner the agent is heading to; starts at 1 because corner 0 is the
    /// start position.
    /// </summary>
    private int PosCornerIndex;

    public bool IsDied = false;

    /// <summary>
    /// Last mouse raycast hit; SetPos overwrites its point with the amended target so DrawPath
    /// keeps recalculating toward that target.
    /// </summary>
    public RaycastHit m_HitInfo = new RaycastHit();


    /// <summary>
    /// Clearance that Corners keeps between interior path corners and navmesh edges.
    /// </summary>
    private float radius = 0.4f;

    public Player()
    {
        // The base constructor has already reset health, armor and sideStep before this Init runs.
        Init();
    }

    public void Init()
    {
        oldPos = Root.instance.ccPlayerTransform.position;

        m_Agent = Root.instance.ccPlayer.GetComponent<NavMeshAgent>();
        m_Agent.speed = 5;
        _lineRenderer = Root.instance.ccLineRender_LineRenderer;
        Root.instance.ccLineRender.SetActive(false);
        AllColliderEnemyIndex = new List<int>();
        Root.instance.ccPlayerAni_SpriteRenderer.color = Color.white;
        m_Agent.agentTypeID = Root.agentType;
        IsDied = false;
        // Assignment rather than +=, so this replaces any handler already on onPreUpdate; Died
        // unhooks it by setting null.
        NavMesh.onPreUpdate = DrawPath;
    }

    private void DrawPath()
    {
        if (!Application.isPlaying)
        {
            return;
        }
        // Once the tutorial value reaches 4, a pointer over UI skips the whole update, movement
        // included, not just click handling.
        if (UserData.GetIsNewHelp() >= 4 && EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        if (IsDied)
        {
            // Unhooks itself so nothing else runs after death.
            NavMesh.onPreUpdate = null;
            return;
        }

        if (Root.GameOver)
        {
            return;
        }
        // Chasing an enemy recalculates toward its live position each call; otherwise toward the
        // stored hit point.
        if (ClickEnemy)
        {
            if (clickPTransform != null)
            {
                //Obtain the path corner coordinate
                Corners(clickPTransform.position, m_Agent.path);
            }
        }
        else
        {
            
            Corners(m_HitInfo.point, m_Agent.path);
        }

        // Corners has already run GetNewPath above, so a click read later in SettingTargetPosition
        // only rebuilds path on the next call.
        StorePath();

        //用于判断是否设置目标点
        SettingTargetPosition();


        //移动
        Move();

        //前方转向
        Forward();

        Died();
    }

    #region 存储某条路径

    public void StorePath()
    {

        float Dis = Vector3.Distance(Root.instance.ccPlayerTransform.position, targetpos);

        // Within 1 unit of the target the line is hidden and the chase ends; this runs even when
        // no path exists yet.
        if (Dis <= 1)
        {
            _lineRenderer.positionCount = 0;
            ClickEnemy = false;
            SetAni("Idle");
            _lineRenderer.gameObject.SetActive(false);
        }

        if (path == null)
        {
            return;
        }

        if (Newpath.Count < 1)
        {
            return;
        }


        if (_lineRenderer.gameObject.activeSelf)
        {
            if (Newpath == null)
            {
                return;
            }


            Vector3 currentPos = Root.instance.ccPlayerTransform.position;

            // Pins the first point to the player's ground position so the line starts at the
            // character, not at the old path start.
            Newpath[0] = new Vector3(currentPos.x, 0, currentPos.z);

            //构造贝塞尔曲线
            Vector3[] curvePoints = Segment(Newpath);

            // Segment's first output can be a curve sample, so it is pinned again to the player.
            curvePoints[0] = Newpath[0];
            _lineRenderer.positionCount = curvePoints.Length;


            for (int i = 0; i < curvePoints.Length; i++)
            {
                _lineRenderer.SetPosition(i, curvePoints[i]);
            }

            //指针指向
            ZhiZhenPointTo();
        }
    }

    /// <summary>
    /// Places the arrow at the last corner just above ground and turns it along the final approach.
    /// The heading comes from the nearest earlier corner at least 0.5 from the end, so a tiny last
    /// leg cannot swing it: for corners (0,0,0), (5,0,0), (5,0,0.3) the middle one is only 0.3
    /// away, so (5,0,0.3) minus (0,0,0) is used.
    /// </summary>
    private void ZhiZhenPointTo()
    {
        //箭头定位
        Root.instance.ccjiantouTransform.position = new Vector3(path[path.Count - 1].x, 0.1f, path[path.Count - 1].z);


        if (path.Count >= 2)
        {
            Vector3 TargetDire = path[path.Count - 1] - path[path.Count - 2];
            for (int i = path.Count - 2; i >= 0; i--)
            {
                if (Vector3.Distance(path[path.Count - 1], path[i]) >= 0.5f)
                {
                    TargetDire = path[path.Count - 1] - path[i];
                    break;
                }
            }
            float angle = API.Angle(TargetDire, Vector3.forward);
            Root.instance.ccjiantouTransform.rotation = Quaternion.Euler(90, 0, -angle);

        
        }
        else
        {
            // With a single corner the heading is from the player to the arrow.
            Vector3 TargetDire = Root.instance.ccjiantouTransform.position - Root.instance.ccPlayerTransform.position;
            float angle = API.Angle(TargetDire, Vector3.forward);
            Root.instance.ccjiantouTransform.rotation = Quaternion.Euler(90, 0, -angle);
        }

    }
    #endregion

    #region 更换主角动画

    /// <summary>
    /// Skips the trigger when base layer 0 is already in a state of the same name, so calling every
    /// update does not queue it again; trigger names must equal state names for this to work.
    /// </summary>
    public void SetAni(string trigger)
    {

        AnimatorStateInfo info = Root.instance.ccPlayerAni_Animator.GetCurrentAnimatorStateInfo(0);//第一和第二个动画
        if (info.IsName(trigger))
        {
            return;
        }
        Root.instance.ccPlayerAni_Animator.SetTrigger(trigger);
    }
    #endregion

    /// <summary>
    /// Runs only after SetPos set click. The agent is sent to corner 1, and click is cleared only
    /// when there are at least two corners, so a one-corner result is retried on the next call.
    /// </summary>
    private void GetNewPath()
    {
        if (click)
        {
            if (pathCorners == null)
            {
                return;
            }

            path = new List<Vector3>();
            for (int i = 0; i < pathCorners.Length; i++)
            {
                path.Add(pathCorners[i]);
            }
            PosCornerIndex = 1;
            if (path != null && path.Count > 1)
            {
                m_Agent.SetDestination(path[PosCornerIndex]);
                click = false;
            }

            // Newpath is a separate list so Move's removals leave path intact.
            Newpath = new List<Vector3>();
            for (int j = 0; j < path.Count; j++)
            {

                Newpath.Add(path[j]);
            }
        }
    }


    
    #region 贝塞尔插值

    private Vector3[] LerpPathCorner(Vector3[] pathcorner)
    {
        List<Vector3> controlpoints = new List<Vector3>();

        return controlpoints.ToArray();
    }

    #endregion
    /// <summary>
    /// Asks NavMesh.CalculatePath for a path from the player to targetPosition, filling navPath.
    /// Interior corners (first and last excluded) closer than radius to an edge are moved to the
    /// edge point plus the edge normal times radius: a corner 0.1 from a wall ends 0.4 from it.
    /// GetNewPath runs whether or not the calculation succeeded, using whatever pathCorners holds.
    /// </summary>
    public Vector3[] Corners(Vector3 targetPosition, NavMeshPath navPath)
    {
        if (navPath.corners.Length >= 1 && NavMesh.CalculatePath(Root.instance.ccPlayerTransform.position, targetPosition, NavMesh.AllAreas, navPath))
        {
            pathCorners = navPath.corners;
            for (int i = 1; i < pathCorners.Length - 1; i++)
            {
                NavMeshHit navMeshHit;
                bool flag = NavMesh.FindClosestEdge(pathCorners[i], out navMeshHit, NavMesh.AllAreas);
                if (flag && navMeshHit.distance < radius)
                {
                    pathCorners[i] = API.AmendPosition(navMeshHit.position + navMeshHit.normal * radius);
                }
            }
            pathCorners[navPath.corners.Length - 1] = API.AmendPosition(navPath.corners[navPath.corners.Length - 1]);
        }
        GetNewPath();
        return pathCorners;
    }

    public void SettingTargetPosition()
    {
        // Mouse targeting is ignored until the tutorial value reaches 4.
        if (UserData.GetIsNewHelp() < 4)
        {
            return;
        }

        // Re-targets the chased enemy every call, so the destination tracks it as it moves.
        if (ClickEnemy)
        {
            if (clickPTransform != null)
            {
                SetPos(clickPTransform.position);
            }
        }


        // GetMouseButton is true on every frame the button is held, so dragging keeps
        // re-targeting; holding LeftShift suppresses it.
        if ((Input.GetMouseButton(0)) && !Input.GetKey(KeyCode.LeftShift))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray.origin, ray.direction, out m_HitInfo))
            {
                // Hits on layers 11 or 14 leave the current target unchanged.
                if (ClickObstacleOrPlayer())
                {
                    return;
                }

                if (m_HitInfo.collider.tag == "EnemyChild")
                {
                    ClickEnemy = true;
                    clickPTransform = m_HitInfo.collider.transform.parent;

                    // The parent's sibling index is used directly to index UIEnemies, so hierarchy
                    // order must match that list.
                    int index = clickPTransform.transform.GetSiblingIndex();
                    // The activeSelf check keeps LockAni from being added more than once per
                    // enemy.
                    if (!Root.instance.UIEnemies[index].childs[2].gameObject.activeSelf)
                    {
                        Root.instance.UIEnemies[index].childs[2].gameObject.SetActive(true);
                        Root.instance.UIEnemies[index].childs[2].gameObject.AddComponent<LockAni>();
                    }
                }
                else
                {
                    Root.instance.player.clickPTransform = null;
                    ClickEnemy = false;
                }
                SetPos(m_HitInfo.point);
            }
        }
    }

    /// <summary>
    /// Flattens the amended target to y = 0 and restarts at corner 1; click makes the next Corners
    /// call rebuild path toward it.
    /// </summary>
    public void SetPos(Vector3 pos)
    {
        click = true;
        targetpos = API.AmendPosition(pos);
        targetpos = new Vector3(targetpos.x, 0, targetpos.z);
        PosCornerIndex = 1;

        m_HitInfo.point = targetpos;

        m_Agent.SetDestination(targetpos);

        //寻路动画切换
        SetAni("PlayerRun");
        LineRenderShow();
    }

    /// <summary>
    /// Shows the line only beyond 1 unit, the same threshold StorePath hides it at, so a target 0.8
    /// away never flashes the line on.
    /// </summary>
    private void LineRenderShow()
    {
        if (!_lineRenderer.gameObject.activeSelf)
        {
            Vector3 pos = new Vector3(Root.instance.ccPlayerTransform.position.x, 0, Root.instance.ccPlayerTransform.position.z);
            Vector3 pos1 = new Vector3(targetpos.x, 0, targetpos.z);
            float dis = Vector3.Distance(pos, pos1);
            if (dis > 1)
            {
                _lineRenderer.gameObject.SetActive(true);
            }
        }
    }

    private bool ClickObstacleOrPlayer()
    {
        if (m_HitInfo.collider.gameObject.layer == 11 || m_HitInfo.collider.gameObject.layer == 14)
        {
            return  true;
        }
        return  false;
    }

    /// <summary>
    /// Runs only while the player stands still and no turn is running. An obstacle within 1 unit
    /// ahead turns the player 90 degrees about up; if that side is blocked too, it turns to face
    /// backwards, each over 0.5 seconds.
    /// </summary>
    public void Forward()
    {
            // PosChanged also updates oldPos, so it must be evaluated once per update.
            if (!PosChanged() && !IsRotating)
            {
                Vector3 playerPos = Root.instance.ccPlayerTransform.position;

                Vector3 currentAmendDire = API.CurrentAmendDire(Root.instance.ccPlayerTransform);
                if (FrontHasObstacle(playerPos, currentAmendDire))
                {
                    float rotAngle = 90;
                    Vector3 rotDire = Quaternion.AngleAxis(rotAngle, Vector3.up) * currentAmendDire;
                    
                    if (FrontHasObstacle(playerPos, rotDire))
                    {
                        Rote(-currentAmendDire, 0.5f);
                    }
                    else
                    {
                        Rote(rotDire, 0.5f);
                    }
                }
            }
    }
    /// <summary>
    /// Only the first hit counts; no hit or a hit farther than 1 unit means clear.
    /// </summary>
    bool FrontHasObstacle(Vector3 originalPos, Vector3 direction)
    {
        RaycastHit raycastHit;
        
        if (Physics.Raycast(originalPos, direction, out raycastHit))
        {
            float minDistance = 1;
            if (raycastHit.distance <= minDistance)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    
    bool PosChanged()
    {
        // Uses Unity's approximate Vector3 comparison, so movements below about 1e-5 count as no
        // change.
        if (oldPos!= Root.instance.ccPlayerTransform.position)
        {
            oldPos = Root.instance.ccPlayerTransform.position;
            return true;
        }
        return false;
    }

    /// <summary>
    /// IsRotating blocks Forward from starting another turn until this tween completes.
    /// </summary>
    public void Rote(Vector3 direction, float duration)
    {
        IsRotating = true;

        Tweener tweener = Root.instance.ccPlayerTransform.DOLookAt(Root.instance.ccPlayerTransform.position + direction, duration);

        tweener.onComplete = delegate ()
        {
            IsRotating = false;

            tweener.Kill();
        };
    }



    public void Move()
    {
        if (path == null)
        {
            return;
        }

        // All corners reached; nothing left to steer toward.
        if (PosCornerIndex >= path.Count)
        {
            return;
        }

        // Distances are measured on the XZ plane, so corner heights do not matter.
        Vector3 currentPos = new Vector3(Root.instance.ccPlayerTransform.position.x, 0, Root.instance.ccPlayerTransform.position.z);


        Vector3 targetPos = new Vector3(path[PosCornerIndex].x, 0, path[PosCornerIndex].z);
        float dis = Vector3.Distance(currentPos, targetPos);

        // A corner counts as reached within 0.5; the agent is then sent to the next corner. Each
        // corner reached removes one entry from Newpath, the last corner's here, since the return
        // below comes before the removal at the end.
        if (dis <= 0.5f)
        {
            if (PosCornerIndex == path.Count - 1)
            {
                Newpath.RemoveAt(0);
            }
            PosCornerIndex++;
            if (PosCornerIndex >= path.Count)
            {
                return;
            }
            m_Agent.SetDestination(path[PosCornerIndex]);
            if (Newpath.Count < 1)
            {
                return;
            }
            //只要移動一次就把路徑清除
            Newpath.RemoveAt(0);
        }
    }

    //主角死亡
    public override void Died()
    {
        // The IsDied guard makes the death handling run once; logging, level tracking and
        // resetting enemies happen then, and gold is created only if
        // Root.instance.IsPlayerAndEnemyDie returns false.
        if (bloodVolume <= 0)
        {
            Debug.Log(string.Format("<color=red>{0}</color>", "GameOver"));
            if (!IsDied)
            {
                IsDied = true;
                Debug.Log(string.Format("<color=yellow>{0}</color>", "主角死亡"));
                Root.instance.LevelEndTrack(0);
                if (Root.instance.ccLineRender.activeSelf)
                {
                    Root.instance.ccLineRender.SetActive(false);
                }

                AllEnemyDefaultState();
                if (Root.instance.IsPlayerAndEnemyDie())
                {
                    return;
                }
                Root.instance.CreateGold(true);
            }
        }
    }

    //所有敌人恢复成默认状态
    private void AllEnemyDefaultState()
    {
        for (int i = 0; i < Root.instance.Enemies.Count; i++)
        {
            // Each enemy's state machine is sent through its own DefaultTransition.
            Transition tran = Root.instance.Enemies[i].fsm.DefaultTransition;
            Debug.Log(string.Format("<color=yellow>{0}</color>", "主角死亡敌人的状态转变为" + tran));
            Root.instance.Enemies[i].fsm.PerformTransition(tran);
        }

    }


    // 主角受伤
    public override void Damage(float _blood, int _sideStep = 0, bool atmor = false)
    {
        base.Damage(_blood, _sideStep, atmor);

        //主角受伤变红色
        float greenblue = (bloodVolume / 5);

        Root.instance.ccPlayerAni_SpriteRenderer.color = new Color(1, greenblue, greenblue, 1);
        Root.ResBlood = bloodVolume;
    }


    private void SmoothLinerender()
    {


    }

    #region 贝塞尔曲线

    //根据路径点数量构造出多段贝塞尔曲线（段数 = 路径点数量 - 2）
    private Vector3[] Segment(List<Vector3> path)
    {
        // 贝塞尔曲线路径点
        List<Vector3> bezier_path = new List<Vector3>();
        List<Vector3> curve_path = new List<Vector3>();
        List<Vector3> resultpath = new List<Vector3>();

        //移除最近距离的下标（<=0.2f）

        for (int i = 1; i < path.Count; i++)
        {
            float dis1 = Vector3.Distance(path[i - 1], path[i]);
            if (dis1 <= 0.2f)
            {
                continue;
            }
            resultpath.Add(path[i - 1]);
        }

        resultpath.Add(path[path.Count - 1]);

        // 假设路点数大于2，那么才需要计算贝塞尔曲线
        if (resultpath.Count >= 3)
        {
            // 开始计算
            for (int i = 1; i < resultpath.Count - 1; i++)
            {

                //每段由三个路径点构成。
                List<Vector3> ctrlPoints = new List<Vector3>();

                //路径点，其中ctrlPoints[1]是拐弯点。
                Vector3 startPoint, ctrlPoint, endPoint;

                // 控制点向量（这两个向量表示当前拐弯点的前一段与后一段的方向）
                Vector3 controlVector1 = resultpath[i - 1] - resultpath[i];
                // Each corner gets a curve from a point on the incoming leg, through the corner as
                // control point, to a point on the outgoing leg. On legs of at least 1.5 the end
                // sits 1 unit from the corner, otherwise at the leg's midpoint: legs of 4 and 1
                // give a start 1 unit back and an end 0.5 out.
                Vector3 controlVector2 = resultpath[i + 1] - resultpath[i];
                Vector3 direction1 = controlVector1.normalized;
                Vector3 direction2 = controlVector2.normalized;

    
                if (controlVector1.magnitude >= 1.5f)
                {
                    startPoint = resultpath[i] + direction1;//贝塞尔曲线的开始点
                }
                else
                {
                    startPoint = (resultpath[i] + resultpath[i - 1]) / 2;
                }

                ctrlPoint = resultpath[i];//拐点

                if (controlVector2.magnitude >= 1.5f)
                {
                    endPoint = resultpath[i] + direction2;//贝塞尔曲线的结束点
                }
                else
                {
                    endPoint = (resultpath[i + 1] + resultpath[i]) / 2;
                }

                //添加到list中
                ctrlPoints.Add(startPoint);
                ctrlPoints.Add(ctrlPoint);
                ctrlPoints.Add(endPoint);

                //影响画弧线的平滑度（当平滑较大时，当主角转向接近90度时，会导致画线给人出现向后转的现象）
                List<List<Vector3>> Blocks = API.GetBlockList<Vector3>(ctrlPoints, 20);

                if (i == 1)
                {
                    bezier_path.Add(resultpath[i - 1]);
                }
                for (int j = 0; j < Blocks.Count; j++)
                {
                    curve_path.AddRange(Bezier.draw_bezier_curves(Blocks[j].ToArray(), Blocks[j].Count, 0.05f));
                    // From here bezier_path and curve_path are the same list; the LineRenderer
                    // joins one curve's last sample to the next curve's first with a straight
                    // segment.
                    bezier_path = curve_path;
                }
                if (i == resultpath.Count - 2)
                {
                    bezier_path.Add(resultpath[resultpath.Count - 1]);
                }
            }
        }
        else
        {
            // With fewer than three kept points the unfiltered path serves as control points at a
            // coarser 0.1 step, and targetpos is appended as the last point.
            List<List<Vector3>> Blocks = API.GetBlockList<Vector3>(path, 20);
            for (int j = 0; j < Blocks.Count; j++)
            {
                bezier_path.AddRange(Bezier.draw_bezier_curves(Blocks[j].ToArray(), Blocks[j].Count, 0.1f));

            }
            bezier_path.Add(targetpos);

        }

        return bezier_path.ToArray();

    }

    #endregion

}

public class Bezier
{
    ///<summary>
    ///绘制贝塞尔曲线：直接计算绘制式
    ///参数一：绘制曲线使用的控制点数组
    ///参数二：绘制的数组长度
    ///参数三：绘制曲线时，过渡贴图的重复度
    ///</summary>
    public static Vector3[] draw_bezier_curves(Vector3[] points, int count, float step)
    {
        List<Vector3> tempPoint = new List<Vector3>();
        float u = 0.0f;//参数参数
        do
        {
            Vector3 p = bezier_interpolation_func(u, points, count);
            u += step;
            tempPoint.Add(p);
        } while (u <= 1 && count > 1);

        return tempPoint.ToArray();
    }

    //这个公式就是一种线性插值公式（公式参考贝塞尔曲线算法）
    private static Vector3 bezier_interpolation_func(float t, Vector3[] points, int count)
    {
        Vector3 p;
        p = new Vector3();
        float px = 0;
        float py = 0;
        float pz = 0;

        for (int i = 0; i < count; i++)
        {
            ulong k;
            int m = count - 1;
            //这是一个求排列组合的公式 C(count-1,i)
            k = calc_combination_number(m, i);
            // Needed when count is 1: calc_combination_number(0, 0) returns 0 because its loop
            // never runs, yet the single point needs weight 1.
            if (k <= 1)
            {
                k = 1;
            }
            px += k * points[i].x * Mathf.Pow(1f - t, m - i) * Mathf.Pow(t, i);
            py += k * points[i].y * Mathf.Pow(1f - t, m - i) * Mathf.Pow(t, i);
            pz += k * points[i].z * Mathf.Pow(1f - t, m - i) * Mathf.Pow(t, i);
        }
        p.x = px;
        p.y = py;
        p.z = pz;

        return p;
    }

    //求排列组合公式
    private static ulong calc_combination_number(int n, int k)
    {
        //初始化，把数组当作字典用
        ulong[] arr = new ulong[n + 1];

        //从1遍历到阶级
        for (int i = 1; i <= n; i++)
        {
            //初始化组合结果
            arr[i] = 1;

            //内循环
            //反过来循环避免覆盖相关数据
            for (int j = i - 1; j >= 1; j--)
            {
                //相当于一个Pascal三角
                arr[j] += arr[j - 1];
            }
            arr[0] = 1;
        }
        return arr[k];
    }
}
