/// <summary>
/// The hero's states (Player.playerState).
/// </summary>
public enum PlayerState
{
    Idle,
    Run,
    Attack,
    Died,
}
