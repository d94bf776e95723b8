using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	// Audio sources in scene
	public AudioSource[] extraBackgroundSources;

	// Audio clips
	public AudioClip dayBackgroundClip;
	public AudioClip nightBackgroundClip;
	public AudioClip caveClip;
	public AudioClip battleStartClip;
	public AudioClip gameOverClip;
	public AudioClip familyClip;
	public AudioClip bossClip;
	public AudioClip eatClip;
	public AudioClip lowEnergyClip;
	public AudioClip taskClip;
	public AudioClip levelUpClip;
	public AudioClip fireClip;
	public AudioClip logTouchClip;
	public AudioClip drinkClip;
	public AudioClip bossAttackClip;
	public AudioClip mushroomClip;
	public AudioClip clanBossDefeatClip;
	public AudioClip allBossesDefeatClip;
	public AudioClip allSuperBossesDefeatClip;
	public AudioClip invincibilityClip;
	public AudioClip homeCompleteClip;
	public AudioClip gameWonClip;
	public AudioClip healthRechargeClip;
	public AudioClip callClip;
	public AudioClip clanFoundClip;
	public AudioClip wiseClip;

	public delegate void SoundDelegate(float volume);
	public event SoundDelegate AdjustVolume;

	// Audio sources
	AudioSource eatSource;
	AudioSource lowEnergySource;
	AudioSource taskSource;
	AudioSource fireSource;
	AudioSource backgroundSource;
	AudioSource logTouchSource;
	AudioSource drinkSource;
	AudioSource bossAttackSource;
	AudioSource mushroomSource;
	AudioSource invincibilitySource;
	AudioSource healthRechargeSource;
	AudioSource callSource;
	AudioSource clanFoundSource;
	AudioSource wiseSource;

	bool isDay;

	// Use this for initialization
	void Start () 
	{
		float volume = Controller.GetMusicValue();
		float sfx = Controller.GetSFXValue();

		eatSource = GetAudioSource(eatClip, sfx);
		lowEnergySource = GetAudioSource(lowEnergyClip, sfx);
		taskSource = GetAudioSource(taskClip, sfx);
		fireSource = GetAudioSource(fireClip, sfx);
		logTouchSource = GetAudioSource(logTouchClip, sfx);
		drinkSource = GetAudioSource(drinkClip, sfx);
		drinkSource.loop = true;

		backgroundSource = GetAudioSource(dayBackgroundClip, volume);
		backgroundSource.Stop();
		backgroundSource.loop = true;

		bossAttackSource = GetAudioSource(bossAttackClip, sfx);
		mushroomSource = GetAudioSource(mushroomClip, sfx);
		invincibilitySource = GetAudioSource(invincibilityClip, sfx);
		healthRechargeSource = GetAudioSource(healthRechargeClip, sfx);
		callSource = GetAudioSource(callClip, sfx);
		clanFoundSource = GetAudioSource(clanFoundClip, sfx);
		wiseSource = GetAudioSource(wiseClip, sfx);

		for (int i = 0; i < extraBackgroundSources.Length; i++)
		{
			AudioSource source = extraBackgroundSources[i];
			source.volume = volume;
		}
	}

	// Plays the audio source once and then destroys it
	void PlayTempSource(AudioClip clip)
	{
		AudioSource clipSource = GetAudioSource(clip, Controller.GetSFXValue());
		clipSource.Play();
		Destroy(clipSource, clipSource.clip.length);
	}

	// Returns configured audio source
	AudioSource GetAudioSource(AudioClip clip, float volume = 0.75f)
	{
		AudioSource source = Camera.main.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.playOnAwake = false;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.loop = false;
		source.volume = volume;

		return source;
	}

	// Plays background sound
	public void PlayBackgroundSound(bool isDay)
	{
		AudioClip source = null;
		this.isDay = isDay;
		if (isDay)
		{
			source = dayBackgroundClip;
		}
		else
		{
			source = nightBackgroundClip;
		}
		if (backgroundSource.isPlaying)
		{
			backgroundSource.Stop();
		}
		backgroundSource.clip = source;
		backgroundSource.Play();
	}

	// Plays the sound that is to be played when the battle starts
	public void PlayBattleStartSound()
	{
		PlayTempSource(battleStartClip);
	}

	// Plays game over sound
	public void PlayGameOverSound()
	{
		PlayTempSource(gameOverClip);
	}

	// Plays sound on encountering a family member
	public void PlayFamilySound()
	{
		PlayTempSource(familyClip);
	}

	public void PlayBossSound()
	{
		PlayTempSource(bossClip);
	}

	// Plays eat sound
	public void PlayEatSound()
	{
		eatSource.Play();
	}

	// Plays low energy sound
	public void PlayLowEnergySound()
	{
		lowEnergySource.Play();
	}

	// Plays sound on level up
	public void PlayLevelUpSound()
	{
		PlayTempSource(levelUpClip);
	}

	// Plays fire sound
	public void PlayFireSound()
	{
		fireSource.Play();
	}

	// Plays sound when player completes some task
	public void PlayTaskSound(AudioClip clip = null)
	{
		if (clip != null)
		{
			taskSource.clip = clip;
		}
		taskSource.Play();
	}

	// Mutes or unmutes background source
	public void MuteBackgroundSource(bool mute)
	{
		backgroundSource.mute = mute;
	}

	// Plays cave sound
	public void PlayCaveSound()
	{
		if (backgroundSource.isPlaying)
		{
			backgroundSource.Stop();
		}
		backgroundSource.clip = caveClip;
		backgroundSource.Play();
	}

	// Plays normal background sound
	public void PlayNormalBackgroundSound()
	{
		PlayBackgroundSound(isDay);
	}

	// Plays log touch sound
	public void PlayLogTouchSound()
	{
		logTouchSource.Play();
	}

	// Plays drink sound
	public void PlayDrinkSound()
	{
		drinkSource.Play();
	}

	// Stops drink sound if it is playing
	public void StopDrinkSound()
	{
		if (drinkSource)
		{
			drinkSource.Stop();
		}
	}

	// Plays boss attack sound
	public void PlayBossAttackSound()
	{
		bossAttackSource.Play();
	}

	// Plays mushroom sound
	public void PlayMushroomSound()
	{
		mushroomSource.Play();
	}

	// Adjusts given volume for background source and all extra background sources
	public void AdjustBackgroundVolume(float volume)
	{
		if (backgroundSource)
		{
			backgroundSource.volume = volume;
		}
		for (int i = 0; i < extraBackgroundSources.Length; i++)
		{
			AudioSource source = extraBackgroundSources[i];
			source.volume = volume;
		}
	}

	public void PlayClanBossDefeatSound()
	{
		PlayTempSource(clanBossDefeatClip);
	}

	public void PlayAllClanBossesDefeatSound()
	{
		PlayTempSource(allBossesDefeatClip);
	}

	public void PlayAllBossesDefeatSound()
	{
		PlayTempSource(allBossesDefeatClip);
	}

	public void PlayAllSuperBossesDefeatSound()
	{
		PlayTempSource(allSuperBossesDefeatClip);
	}

	public void PlayHomeCompleteSound()
	{
		PlayTempSource(homeCompleteClip);
	}

	public void PlayGameWonSound()
	{
		PlayTempSource(gameWonClip);
	}

	// Plays invincibility sound
	public void PlayInvincibilitySound()
	{
		invincibilitySource.Play();
	}

	// Plays health recharge sound
	public void PlayHealthRechargeSound()
	{
		healthRechargeSource.Play();
	}

	// Plays call sound
	public void PlayCallSound()
	{
		callSource.Play();
	}

	// Plays clan found sound
	public void PlayClanFoundSound()
	{
		clanFoundSource.Play();
	}

	// Plays wise sound
	public void PlayWiseSound()
	{
		wiseSource.Play();
	}

	// Called when sound volume is to be adjusted
	public void ApplyVolume()
	{
		float sfx = Controller.GetSFXValue();
		if (AdjustVolume != null)
		{
			AdjustVolume(sfx);
		}

		eatSource.volume = sfx;
		lowEnergySource.volume = sfx;
		taskSource.volume = sfx;
		fireSource.volume = sfx;
		logTouchSource.volume = sfx;
		drinkSource.volume = sfx;
		bossAttackSource.volume = sfx;
		mushroomSource.volume = sfx;
		invincibilitySource.volume = sfx;
		healthRechargeSource.volume = sfx;
		callSource.volume = sfx;
		clanFoundSource.volume = sfx;
		wiseSource.volume = sfx;
	}
}
