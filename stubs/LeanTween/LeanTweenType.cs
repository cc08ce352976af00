// Stand-in for LeanTween's LeanTweenType: the eases of a tween.
public enum LeanTweenType
{
    linear, easeInBack, punch
}
