// Stand-in for the Vectrosity line-drawing plug-in: the game only names its namespace.
namespace Vectrosity
{
    internal static class Placeholder
    {
    }
}
