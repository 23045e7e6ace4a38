/// <summary>
/// Names the four sides of a box. Values start at 1, so the default zero matches no side.
/// </summary>
public enum BoxSide
{
    Top = 1,
    Bottom = 2,
    Right = 3,
    Left = 4
}
