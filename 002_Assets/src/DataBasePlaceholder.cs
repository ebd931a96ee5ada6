namespace DataBase
{
    /// <summary>
    /// Placeholder: Main and LevelItem name this namespace in a using, and a namespace exists only if
    /// it holds a type.
    /// </summary>
    internal static class DataBasePlaceholder
    {
    }
}
