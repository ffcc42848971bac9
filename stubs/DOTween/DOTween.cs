// Stand-in for the DOTween plugin: plays or reverses every live DOTweenAnimation with an id.

namespace DG.Tweening
{
    public static class DOTween
    {
        public static void Restart(object id, bool includeDelay = true, float changeDelayTo = -1)
        {
            foreach (DOTweenAnimation a in DOTweenAnimation.Live.ToArray())
            {
                if (a != null && Equals(a.id, id))
                {
                    a.Restart(includeDelay, changeDelayTo);
                }
            }
        }

        public static void PlayBackwards(object id)
        {
            foreach (DOTweenAnimation a in DOTweenAnimation.Live.ToArray())
            {
                if (a != null && Equals(a.id, id))
                {
                    a.DOPlayBackwards();
                }
            }
        }
    }
}
