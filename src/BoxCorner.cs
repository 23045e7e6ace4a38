/// <summary>
/// Names the four corners of a box. Values start at 1, so the default zero matches no corner.
/// </summary>
public enum BoxCorner
{
    TopRight = 1,
    BottomRight = 2,
    TopLeft = 3,
    BottomLeft = 4
}
