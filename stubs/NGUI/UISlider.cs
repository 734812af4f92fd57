// Stand-in for NGUI's UISlider: a progress bar that the player can drag.
public class UISlider : UIProgressBar
{
}
