/// <summary>
/// The enemy FSM's transitions. The numbers are fixed: FSMSystem.PerformTransition reads
/// states[(int)transition - 1], in the order Enemy.Init adds the states.
/// </summary>
public enum Transition
{
    NullTransition = 0,
    Idle = 1,
    Patrol = 2,
    Chase = 3,
    Spotting = 4,
    Attack = 5,
    Wander = 6,
    Stuned = 7,
}
