namespace LantaRa
{

/// <summary>
/// The available animation types.
/// </summary>
public enum AnimationLoopType
{
    /// <summary>
    /// Only plays the wrapped sequence once.
    /// </summary>
    NoLoop = 0,
    /// <summary>
    /// Loops in the rendered sequence.
    /// [1 2 3 4 5 6 7 1 2 3 4 5 6 7 1 2 3..]
    /// </summary>
    Loop = 1,
    /// <summary>
    /// Plays the rendered sequence in a loop forwards, then backwards and back to start.
    /// [1 2 3 4 5 6 7 6 5 4 3 2 1 2 3 4 5 6..]
    /// </summary>
    PingPong = 2,
}

/// <summary>
/// The available quality options.
/// </summary>
public enum QualityLevel
{
    /// <summary>
    /// Values rise from NONE at 0 to BEST at 4, one step per level.
    /// </summary>
    NONE = 0,
    BASE = 1,
    MEDIUM = 2,
    HIGH = 3,
    BEST = 4
};

}
