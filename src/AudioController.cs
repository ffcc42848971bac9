using UnityEngine;
using Alrenix.Framework.Saving;

/// <summary>
/// Plays the game's sounds through its AudioSources: one-shot effects, the music loop, the lava
/// loop and the rocket, balloon and revive sounds. The sound and music mute settings are saved.
/// The first instance is kept, so a copy made by a scene reload does not take over "_".
/// </summary>
public class AudioController : MonoBehaviour
{
    public static AudioController _;

    public AudioSource sfxSource;
    public AudioSource musicSource;
    public AudioSource lavaSource;
    // Rocket and balloon loops and the revive countdown; only one of them plays at a time.
    public AudioSource loopSource;

    public AudioClip music;
    public AudioClip lava;
    public AudioClip jump;
    public AudioClip land;
    public AudioClip lavaHit;
    public AudioClip hurt;
    public AudioClip death;
    public AudioClip endGame;
    public AudioClip startGame;
    public AudioClip revive;
    public AudioClip currencyPickup;
    public AudioClip currencyReward;
    public AudioClip heartPickup;
    public AudioClip powerupPickup;
    public AudioClip rocket;
    public AudioClip balloon;
    public AudioClip balloonPop;
    public AudioClip multiplierParticles;
    public AudioClip settingsIn;
    public AudioClip settingsOut;
    public AudioClip buttonPress;
    public AudioClip challengeBarIncrease;
    public AudioClip challengeBarDecrease;
    public AudioClip characterUnlockReveal;
    public AudioClip characterUnlockCelebration;

    bool sfxMute;
    bool musicMute;

    private void Awake()
    {
        if (_ == null)
        {
            _ = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Nothing saved yet means sound and music are on.
        sfxMute = SaveManager.Load<bool>("MuteSFX");
        musicMute = SaveManager.Load<bool>("MuteMusic");
        ApplyMute();
    }

    private void Start()
    {
        musicSource.clip = music;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void Jump() { Play(jump); }
    public void Land() { Play(land); }
    public void LavaHit() { Play(lavaHit); }
    public void Hurt() { Play(hurt); }
    public void Death() { Play(death); }
    public void EndGame() { Play(endGame); }
    public void StartGame() { Play(startGame); }
    public void CurrencyPickup() { Play(currencyPickup); }
    public void CurrencyReward() { Play(currencyReward); }
    public void HeartPickup() { Play(heartPickup); }
    public void PowerupPickup() { Play(powerupPickup); }
    public void BalloonPop() { Play(balloonPop); }
    public void MultiplierParticles() { Play(multiplierParticles); }
    public void SettingsIn() { Play(settingsIn); }
    public void SettingsOut() { Play(settingsOut); }
    public void ButtonPress() { Play(buttonPress); }
    public void ChallengeBarIncrease() { Play(challengeBarIncrease); }
    public void ChallengeBarDecrease() { Play(challengeBarDecrease); }
    public void CharacterUnlockReveal() { Play(characterUnlockReveal); }
    public void CharacterUnlockCelebration() { Play(characterUnlockCelebration); }

    public void StartLava() { PlayOn(lavaSource, lava, true); }
    public void StopLava() { lavaSource.Stop(); }

    public void StartRocket() { PlayOn(loopSource, rocket, true); }
    public void StopRocket() { loopSource.Stop(); }

    public void StartBalloon() { PlayOn(loopSource, balloon, true); }
    public void StopBalloon() { loopSource.Stop(); }

    // Not looped: when the countdown runs out without a revive, the sound ends by itself.
    public void Revive() { PlayOn(loopSource, revive, false); }
    public void StopRevive() { loopSource.Stop(); }

    public void MuteSFX(bool mute)
    {
        sfxMute = mute;
        SaveManager.Save(mute, "MuteSFX");
        ApplyMute();
    }

    public void MuteMusic(bool mute)
    {
        musicMute = mute;
        SaveManager.Save(mute, "MuteMusic");
        ApplyMute();
    }

    public bool SFXIsMute()
    {
        return sfxMute;
    }

    public bool MusicIsMute()
    {
        return musicMute;
    }

    void Play(AudioClip clip)
    {
        sfxSource.PlayOneShot(clip);
    }

    void PlayOn(AudioSource source, AudioClip clip, bool loop)
    {
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    void ApplyMute()
    {
        sfxSource.mute = sfxMute;
        lavaSource.mute = sfxMute;
        loopSource.mute = sfxMute;
        musicSource.mute = musicMute;
    }
}
