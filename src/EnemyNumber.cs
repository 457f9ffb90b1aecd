/// <summary>
/// The enemy's weapon kind. The names are EnemyTemplate keys, and LevelData saves ToString().
/// </summary>
public enum EnemyNumber
{
    enemy_pistol,
    enemy_ak,
}
