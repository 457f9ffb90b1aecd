/// <summary>
/// Whether the player is inside a level (RenveVanHelper.levelState).
/// </summary>
public enum LevelState
{
    Levelin,
    Levelout,
}
