// Stand-in for the DOTween plugin: what a DOTweenAnimation animates, and how it loops.

namespace DG.Tweening.Core
{
    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        Rotate,
        LocalRotate,
        Scale,
        Fade
    }
}

namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }
}
