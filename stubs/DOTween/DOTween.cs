// Stand-in for the DOTween plugin: plays or reverses every live DOTweenAnimation with an id.

namespace DG.Tweening
{
    /// <summary>
    /// Only live DOTweenAnimation components match an id here, while DOTween matches every tween
    /// with that id.
    /// </summary>
    public static class DOTween
    {
        public static void Restart(object id, bool includeDelay = true, float changeDelayTo = -1)
        {
            ForId(id, a => a.Restart(includeDelay, changeDelayTo));
        }

        public static void PlayBackwards(object id)
        {
            ForId(id, a => a.DOPlayBackwards());
        }

        static void ForId(object id, System.Action<DOTweenAnimation> action)
        {
            foreach (DOTweenAnimation a in DOTweenAnimation.Live.ToArray())
            {
                if (a != null && Equals(a.id, id))
                {
                    action(a);
                }
            }
        }
    }
}
