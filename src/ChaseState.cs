using UnityEngine;

/// <summary>
/// 追击状态: runs to where the hero was last seen, then returns to the default state.
/// </summary>
public class ChaseState : FSMState {

    public ChaseState(FSMSystem fsm) : base(fsm) {
        stateID = StateID.ChaseState;
        AddTransition(Transition.Chase, StateID.ChaseState);
    }

    public override void Act(GameObject player, Transform enemy, Enemy ScriptEnemy) {
        SetAni("EnemyMove");
    }

    public override void Reason(GameObject player, Transform enemy) {
        // A sighting goes through the base callback to Stunned, and from there to Attack.
        InViewMethod(player, enemy);
        if (fsm.CurrentState != this)
            return;
        if (Vector3.Distance(Root.instance.EnemiesTras[fsm.Index].position, alertPosition) <= 1)
            fsm.PerformTransition(fsm.DefaultTransition);
    }

    public override void DoBeforeEntering() {
        base.DoBeforeEntering();
        // alertPosition is handed over by AttackState before the transition.
        Enemy enemy = Root.instance.Enemies[fsm.Index];
        enemy.e_agent.speed = enemy.EnemyRunSpeed;
        enemy.e_agent.isStopped = false;
        enemy.e_agent.SetDestination(alertPosition);
        ChangeViewColor("FF8732");
        SetAni("EnemyMove");
    }

    public override void DoBeforeLeaving() {
        base.DoBeforeLeaving();
        ChangeViewColor("BEC5DA");
    }
}
