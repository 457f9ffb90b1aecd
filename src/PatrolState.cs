/*
 * Patrol state: walks the enemy along a route loaded from Root.saveData and moves on to the next
 * point once the enemy is within 1 unit of the current one. A route whose first and last points
 * are equal is treated as a loop; otherwise the enemy runs it forward and then back. Re-entering
 * the state resumes from the closest route point at walking speed. Reason only performs the shared
 * vision check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
/// <summary>
/// 巡逻状态.
/// </summary>
public class PatrolState : FSMState {
    private Vector3[] path;//路线点坐标数组
    /// <summary>
    /// Index into path of the point currently targeted.
    /// </summary>
    private int pathCornerIndex;
    /// <summary>
    /// False until the first Act has sent the agent to path[0]; after that, re-entering the state
    /// resumes from the nearest point instead.
    /// </summary>
    private bool Init;
    /// <summary>
    /// 正序逆序状态
    /// </summary>
    public bool IsPositive = true;


    /// <summary>
    /// 构造初始化 PatrolState.
    /// </summary>
    /// <param name="fsm"></param>
    public PatrolState(FSMSystem fsm):base(fsm) {
        stateID = StateID.PatrolState;
        AddTransition(Transition.Patrol, StateID.PatrolState);
        GetPath();
    }



    /// <summary>
    /// 读取巡逻路线
    /// </summary>
    private void GetPath() {
        // The route is chosen by originalIndex, captured once in Enemy.Init, rather than by the
        // live sibling position.
        int originalIndex = Root.instance.Enemies[fsm.Index].originalIndex;
        if (Root.saveData == null)
            return;
        // pathNumber holds 1-based route numbers as strings, so "2" selects eachPathDatas[1]; when
        // saveData is null, path stays unset.
        var number = int.Parse(Root.saveData.pathNumber[originalIndex]);
        EachPathData eachPathDatas = Root.saveData.eachPathDatas[number - 1];
        List<string> positionstr = eachPathDatas.ChildsPositionstr;
        int length = positionstr.Count;
        path = new Vector3[length];
        for (int i = 0; i < length; i++) {
            var position = API.Parse(positionstr[i]);
            path[i] = position;
        }
    }

    /// <summary>
    /// 该状态的主方法
    /// </summary>
    /// <param name="player"></param>
    /// <param name="enemy"></param>
    /// <param name="ScriptEnemy"></param>
    public override void Act(GameObject player, Transform enemy, Enemy ScriptEnemy) {
        if (!Init) {
            ScriptEnemy.e_agent.SetDestination(path[0]);
            Init = true;
        }
        float DistanceEnemyAndPathCorner = Vector3.Distance(enemy.position, path[pathCornerIndex]);
            SetAni("EnemyMove");

        // A distance of 1 unit or less counts as arrival at the current point.
        if (DistanceEnemyAndPathCorner <= 1) {//到达一个巡逻点
            PositiveSort();
            ScriptEnemy.e_agent.SetDestination(path[pathCornerIndex]);
        }
    }

    private void ColliderAct(Transform enemy) {
        if (Root.instance.Enemies[fsm.Index].IsCollider) {
            Root.instance.Enemies[fsm.Index].IsCollider = false;
        }
    }
    //当状态为’逆序正序’时
    private void PositiveSort() {
        // Example of a loop: points A, B, C, A make the index cycle 0, 1, 2, 3, 0 through
        // ClosedPathCondition.
        if (path[0] == path[path.Length - 1]) {
            ClosedPathCondition();
            return;
        }
        OpenPathCondition();
    }

    private void OpenPathCondition() {
        if (IsPositive) {
            // Example with 3 points: forward runs 0→1→2, and the step past 2 clamps back to 2 and
            // flips direction. The enemy is therefore sent to point 2 a second time before going
            // to 1 and 0; stepping below 0 clamps and flips in the same way.
            pathCornerIndex++;
            if (pathCornerIndex > (path.Length - 1)) {
                pathCornerIndex = path.Length - 1;
                IsPositive = false;
                return;
            }
        }
        else {
            pathCornerIndex--;
            if (pathCornerIndex < 0) {
                pathCornerIndex = 0;
                IsPositive = true;
                return;
            }
        }
    }

    private void ClosedPathCondition() {
        pathCornerIndex++;
        // Wraps to the first point after the last one.
        if (pathCornerIndex >= path.Length) {
            pathCornerIndex = 0;
        }
    }


    /// <summary>
    /// 判断条件，实现转换
    /// </summary>
    /// <param name="player"></param>
    /// <param name="enemy"></param>
    public override void Reason(GameObject player, Transform enemy) {
        InViewMethod(player, enemy);
    }

    public override void DoBeforeEntering() {
        base.DoBeforeEntering();
        // Restores the normal view-cone colour that SpottingState replaces with orange.
        ChangeViewColor("BEC5DA");
        Root.instance.Enemies[fsm.Index].e_agent.speed = Root.instance.Enemies[fsm.Index].EnemySpeed;//还原走路速度
        if (fsm.CurrentStateID != StateID.IdleState)
            Root.instance.Enemies[fsm.Index].e_agent.isStopped = false;
        if (Init) {
            // Runs only when the route has been started at least once.
            MinDistance(out pathCornerIndex);
            Root.instance.Enemies[fsm.Index].e_agent.SetDestination(path[pathCornerIndex]);
            SetAni("EnemyMove");
        }
    }

    /// <summary>
    /// 返回距离最近的巡逻点
    /// </summary>
    /// <returns></returns>
    private void MinDistance(out int index) {
        index = 0;
        for (int i = 0; i < path.Length; i++) {
            // Each point is compared with the best found so far, so a tie keeps the earlier point.
            // Example: distances 5, 2, 7 end with index 1.
            var lastdis = Vector3.Distance(Root.instance.EnemiesTras[fsm.Index].position, path[index]);
            var currentDistance = Vector3.Distance(Root.instance.EnemiesTras[fsm.Index].position, path[i]);
            if (currentDistance < lastdis) {
                index = i;
            }
        }
    }

    public override void DoBeforeLeaving() {
        base.DoBeforeLeaving();
    }
}
