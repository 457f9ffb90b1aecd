/// <summary>
/// An enemy's default behaviour, which Root turns into the Transition and StateID for Enemy.Init.
/// </summary>
public enum EnemEnemyType
{
    Idle,
    Patrol,
    Wander,
}
