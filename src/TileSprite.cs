/// <summary>
/// The logical value of a cell. one to five follow the order of a theme's five sprites, so index k
/// casts to (TileSprite)k.
/// </summary>
public enum TileSprite
{
    one, two, three, four, five, empty
}
