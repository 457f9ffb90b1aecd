/// <summary>
/// The enemy FSM's state ids.
/// </summary>
public enum StateID
{
    NullStateID = 0,
    IdleState,
    PatrolState,
    ChaseState,
    SpottingState,
    AttackState,
    WanderState,
    StunnedState,
}
