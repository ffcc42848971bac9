/// <summary>
/// True while the challenge-complete sequence plays at the end of a run. The ChallengeManager
/// sets it inside its "OnGameEnd" handler and clears it once every challenge view has hidden; the
/// scene reload waits on it.
/// </summary>
public static class ChallengeCompletedAnimationStages
{
    public static bool IsActive;
}
