/*
 * Decides whether a dying player may be offered a revive, and runs the revive menu. A revive is
 * offered when the score is close enough to the saved top score or the current challenge is far
 * enough along, and a rewarded ad is also ready. Opening the menu starts the ReviveUI countdown.
 * Pressing the button plays the ad: its reward callback revives the player and its no-reward
 * callback ends the run.
 */
using Alrenix.Framework.Saving;
using Alrenix.Framework.Stats;
using Alrenix.Framework.Utility;
using Alrenix.Module.Challenge;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Revive : MonoBehaviour
{
    public static Revive _;

    [HideInInspector]
    public bool Active;

    public float ReviveTimer = 5;

    public int minScoreToShowRevive = 15;

    [Tooltip("Percentage Of Hightscore needed to show a revive.")]
    public float minimumPercentageOfHightscore = 50;

    [Header("Challenge Revive")]
    public int MinimumChallenge = 5;
    public float PercentFromXValueChallenge = 0.7f;
    public float PercentFromZValueChallenge = 0.5f;


    private void Awake()
    {
        // Keeps the first instance; any later copy destroys its whole GameObject.
        if (_ == null)
        {
            _ = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    bool ReviveRequirementsMet()
    {
        return ReviveHighscoreRequirementsMet() || ReviveChallengeRequirementsMet();
    }

    bool ReviveHighscoreRequirementsMet()
    {
        int topScore = Singleton<StatManager>.Instance.GetStatFromName("TopScore").value.GetValue<int>();
        
		// The top-score check comes first, so with the default minimum of 15 the division never
		// sees zero. Example: top score 40 and score 22 give 0.55, which meets the 50 percent
		// threshold; a score above the top score fails.
		return topScore >= minScoreToShowRevive			&& 
        ((ScoreController._.score * 1.0f) / (topScore*1.0f) ) >= minimumPercentageOfHightscore * 0.01 && 
        ScoreController._.score <= topScore;
	}

    bool ReviveChallengeRequirementsMet()
    {
        // Challenge numbers below MinimumChallenge never qualify, and neither does a current model
        // that is not a ChallengeModel.
        if (Singleton<ChallengeManager>.Instance.GetChallengeNumber() < MinimumChallenge)
            return false;
        ChallengeModel cm = Singleton<ChallengeManager>.Instance.challengeController.GetCurrentModel() as ChallengeModel;
        if (cm == null)
            return false;

        return cm.GetPartialCompletion(PercentFromXValueChallenge, PercentFromZValueChallenge);
    }

    public bool IsReviveReady()
    {
        return ReviveRequirementsMet() && Ads._.RewardAdReady();
    }
    public void OpenReviveMenu()
    {
        //sometimes this function is called after the "PlayerController._.Hit()" so we have to wait
        Invoke("DelayOpenReviveMenu", 0.1f);
    }

    public void DelayOpenReviveMenu()
    {
        AudioController._.Revive();
        // The menu is the first child of the ReviveUI object; timer and maxTimer are both set so
        // the fill bar starts full.
        GameObject reviveCanvas = ReviveUI._.transform.GetChild(0).gameObject;
        Active = true;
        ReviveUI._.GetComponent<ReviveUI>().timer = ReviveTimer;
        ReviveUI._.GetComponent<ReviveUI>().maxTimer = ReviveTimer;
        UICanvas._.EnableRaycast();
        reviveCanvas.SetActive(true);
        LavaFloorController._.DeletePoppup();
    }

    public void OnReviveButton()
    {
        if (Active)
        {
            AudioController._.StopRevive();
            // The callbacks are set before the ad plays, so its outcome chooses between reviving
            // and ending the run.
            Ads._.OnRewardAction = delegate { DoRevive(); };
            Ads._.OnNoRewardAction = delegate {DoNotRevive();};
            Ads._.PlayRewardedAd();
            // Clearing Active ignores further presses and also stops the ReviveUI countdown while
            // the ad plays.
            Active = false;
        }
    }

    public void DoRevive()
    {
        PlayerController._.DoRevive();
        GameObject reviveCanvas = ReviveUI._.transform.GetChild(0).gameObject;
        reviveCanvas.SetActive(false);
        UICanvas._.DisableRaycast();
        Active = false;
    }

    public void DoNotRevive()
    {
        PlayerController._.EndRun();
        ReviveUI._.GetComponent<ReviveUI>().Close();
        UICanvas._.DisableRaycast();
        Active = false;
    }

}
