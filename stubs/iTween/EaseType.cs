// Stand-in for iTween's easing curves as the program names them unqualified (EaseType.linear ...,
// passed to the program's own curve code). iTween.EaseType has the same names in the same order.
public enum EaseType
{
    linear,
    easeOutQuad,
    easeInOutQuad,
    easeOutSine,
    easeInOutCubic,
}
