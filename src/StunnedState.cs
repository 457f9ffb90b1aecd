/*
 * Stunned state: halts the enemy by setting agent speed to 0 and shows the alert icon at child 0,
 * since childIndex is never set here. It holds the icon for 0.5 s after the pop-in, fades it, and
 * then transitions to Attack. On leaving, if IsInview is still set (DoBeforeEntering sets it), it
 * raises the alarm at the player's current position through Root.AlarmBegin.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 发现玩家时的停顿状态.
/// </summary>
public class StunnedState : FSMState {


    public StunnedState(FSMSystem fsm) : base(fsm) {
        stateID = StateID.StunnedState;
        AddTransition(Transition.Stuned, StateID.StunnedState);
    }


    public override void Act(GameObject player, Transform enemy, Enemy ScriptEnemy) {
        if (!DotweenOver)
            return;
        if (timer <= 0.5f)
            timer += Time.unscaledDeltaTime;
     
    }

    public override void Reason(GameObject player, Transform npc) {
        HideStunned(npc);
    }

    private void HideStunned(Transform npc) {
        // once keeps the fade from restarting on later frames.
        if (timer >= 0.5f && !once) {
            once = true;
            TweenerHideStunned(HideCallBack);
        }
    }

    public override void DoBeforeEntering() {
        timer = 0;
        DotweenOver = false;
        once = false;
        IsInview = true;
        Root.instance.Enemies[fsm.Index].e_agent.speed = 0;
        SetAni("EnemyIdle");
        ShowAni(CallBack);
    }

    private void CallBack() {
        DotweenOver = true;
    }

    private void HideCallBack() {
        fsm.PerformTransition(Transition.Attack);
    }

    public override void DoBeforeLeaving() {
        timer = 0;
        if (IsInview) {
            alertPosition = Root.instance.ccPlayerTransform.position;
            Root.AlarmBegin(alertPosition);
            IsInview = false;
        }
        Show(false);
    }
}
