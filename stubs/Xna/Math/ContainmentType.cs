// Stand-in for XNA 3.1: Microsoft.Xna.Framework.ContainmentType.
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// How one bounding volume holds another.
    /// </summary>
    public enum ContainmentType
    {
        Disjoint,
        Contains,
        Intersects
    }
}
