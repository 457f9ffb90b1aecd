/// <summary>
/// WanderState's probe directions; their names key its weight table.
/// </summary>
public enum DirectionWeight
{
    Forward,
    Left,
    Right,
}
