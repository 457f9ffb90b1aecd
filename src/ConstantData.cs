public static class ConstantData
{
    /// <summary>
    /// The current level's index from 0 (level id 1001 + Index).
    /// </summary>
    public static int Index;
}
