/*
 * Spotting state: on entry the enemy faces the player, its view cone turns orange and an alert
 * icon pops up. Once the pop-in finishes, it waits 0.5 s of unscaled time, records the player's
 * position, switches to running speed and fades the icon. When the fade completes, the agent is
 * sent to that position. Reason takes the default transition when the enemy arrives within 1 unit
 * of that position, or when 5 s have passed since the pop-in ended.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 发现目标状态
/// </summary>
public class SpottingState : FSMState {

    /// <summary>
    /// Unscaled seconds since the pop-in finished; it stops growing at about 5 and drives the
    /// give-up check in Reason.
    /// </summary>
    private float clocktime;


    /// <summary>
    /// Stays true until the run to alertPosition has been started; Reason ignores arrival while it
    /// is set.
    /// </summary>
    private bool IsInit;

    public SpottingState(FSMSystem fsm) : base(fsm) {
        stateID = StateID.SpottingState;
        AddTransition(Transition.Spotting, StateID.SpottingState);
    }

    private void Init() {
        IsInit = true;
        timer = 0;
        clocktime = 0;
    }

    public override void Act(GameObject player, Transform enemy, Enemy ScriptEnemy) {
        // Runs even during the pop-in, so a clear sighting leads straight to Attack, which
        // InViewCallBack chooses while in this state.
        InViewMethod(player, enemy);
        if (!DotweenOver)
            return;
        if (clocktime < 5)
            clocktime += Time.unscaledDeltaTime;
        if (timer < 0.5f) {
            timer += Time.unscaledDeltaTime;
        } else if (IsInit) {
            IsInit = false;
            alertPosition = Root.instance.ccPlayerTransform.position;
            Root.instance.Enemies[fsm.Index].e_agent.speed = Root.instance.Enemies[fsm.Index].EnemyRunSpeed;
            SetAni("EnemyMove");
            TweenerHideStunned(HideCallBack);
        }
    }

    /// <summary>
    /// 移动到报警点
    /// </summary>
    /// <param name="enemy"></param>
    private void MoveToAlertPos(GameObject player, Transform enemy) {
        Root.instance.Enemies[fsm.Index].e_agent.isStopped = false;
        Root.instance.Enemies[fsm.Index].e_agent.SetDestination(alertPosition);
    }

      
    /// <summary>
    /// 此状态下的射击
    /// </summary>
    /// <param name="enemy"></param>
    /// <param name="player"></param>
    public void Attack(GameObject player, Transform enemy) {
        // Moves to Attack only when API.HasObstacle reports no obstacle between player and enemy.
        if (!API.HasObstacle(player, enemy))
            fsm.PerformTransition(Transition.Attack);
    }

    public override void DoBeforeEntering() {
        Init();
        DotweenOver = false;
        once = false;
        // Child 1 of the enemy's UI marker is this state's icon.
        childIndex = 1;
        base.DoBeforeEntering();
        //敌人面向玩家
        Root.instance.EnemiesTras[fsm.Index].LookAt(Root.instance.ccPlayerTransform.position);
        ChangeViewColor("FF8732");
        SetAni("EnemyIdle");
        ShowAni(CallBack);
    }

    public override void DoBeforeLeaving() {
        Init();
        base.DoBeforeLeaving();
        ChangeViewColor("BEC5DA");
        Show(false);
    }

    private void CallBack() {
        DotweenOver = true;
    }

    /// <summary>
    /// TweenerHideStunned完成回调
    /// </summary>
    private void HideCallBack() {
        MoveToAlertPos(Root.instance.ccPlayer, Root.instance.EnemiesTras[fsm.Index]);
    }
    public override void Reason(GameObject player, Transform enemy) {

        if (clocktime >= 5)
            fsm.PerformTransition(fsm.DefaultTransition);

        if (!IsInit && Vector3.Distance(Root.instance.EnemiesTras[fsm.Index].position, alertPosition) <= 1)//已经看到了玩家,跑到
            fsm.PerformTransition(fsm.DefaultTransition);//回到指定状态
    }
}
