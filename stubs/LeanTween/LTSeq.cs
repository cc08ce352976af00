// Stand-in for LeanTween's LTSeq (a sequence of tweens); the first commit only creates one.
public class LTSeq
{
}
