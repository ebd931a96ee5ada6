namespace Client.Platform
{
    /// <summary>
    /// Placeholder: files name this namespace in a using, and a namespace exists only if it holds a
    /// type. ApplicationUtil stays global because some of its callers have no such using.
    /// </summary>
    internal static class PlatformPlaceholder
    {
    }
}
