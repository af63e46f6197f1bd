// Stand-in for NGUI's UISlider (the UI library can't be had here): a progress bar the player sets; the host sets its value.
public class UISlider : UIProgressBar {
}
