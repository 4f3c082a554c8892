/// <summary>
/// The kind of a level target.
/// </summary>
public enum ObjectTargetType
{
    Unbreakable,
    Breakable,
    Tnt
}
