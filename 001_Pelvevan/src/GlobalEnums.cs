/// <summary>
/// Small global enums for flip direction, joystick side and ranking kind; RankType starts at 1.
/// </summary>
public enum FlipMode
{
    RightToLeft = 0,
    LeftToRight = 1,
}

public enum JoyType
{
    LEFT = 0,
    RIGHT = 1,
}

public enum RankType
{
    Score = 1,
    DanGrading = 2,
}
