/*
 * Idle state: stops the agent and plays the idle animation, does nothing in Act, and keeps
 * checking in Reason whether the player comes into view.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.AI;

public class IdleState : FSMState {

    public IdleState(FSMSystem fsm) : base(fsm) {
        stateID = StateID.IdleState;
        AddTransition(Transition.Idle, StateID.IdleState);
    }

    public override void Act(GameObject player, Transform enemy, Enemy ScriptEnemy) {

    }

    public override void DoBeforeEntering() {
        SetAni("EnemyIdle");
        Root.instance.Enemies[fsm.Index].e_agent.isStopped = true;
        base.DoBeforeEntering();
    }

    public override void DoBeforeLeaving() {
        base.DoBeforeLeaving();
    }

    public override void Reason(GameObject player, Transform enemy) {
        // When Idle is the machine's initial state, its DoBeforeEntering never ran, so the first
        // Reason call stops the agent and arms InViewCall here.
        if (InViewCall == null) {
            Root.instance.Enemies[fsm.Index].e_agent.isStopped = true;
            base.DoBeforeEntering();
        }
        InViewMethod(player, enemy);
    }
}
