/// <summary>
/// Where LevelManager's score, bonuses and lives would be placed on screen; an inspector choice.
/// </summary>
public enum Alignment
{
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
}
