/// <summary>
/// The stages Cardani moves through; only START moves on by itself, after FlipTime.
/// </summary>
public enum CardState
{
    START = 0,
    FLIPBACK1 = 1,
    FLIPFRONT1 = 2,
    OPENALL1 = 3,
}
