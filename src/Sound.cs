/*
 * Routes every music and sound-effect request to its own AudioSource. Music calls go through one
 * gate keyed on the static musicOn. Each effect call plays its source directly, even with music
 * off, and overlaps whatever is already sounding. Because musicOn is static, it keeps its value
 * across scene loads, together with the kept Sound object.
 */
using UnityEngine;

/// <summary>
/// Sound manager on the object tagged "SoundSystem", kept across scenes. It starts the title music
/// itself as it wakes, so TitleScreen leaves that first track playing. Music plays only while
/// musicOn, and one track at a time.
/// </summary>
public class Sound : MonoBehaviour {

	public static bool musicOn = true;
	public static bool justWokeUp = true;

	public AudioSource titleScreenMusic;
	public AudioSource townScreenMusic;
	public AudioSource battleThemeMusic;
	public AudioSource bossThemeMusic;
	public AudioSource victoryThemeMusic;

	public AudioSource metal1SE;
	public AudioSource metal2SE;
	public AudioSource fireballSE;
	public AudioSource cureSE;
	public AudioSource flurrySE;
	public AudioSource mBuffSE;
	public AudioSource rejuvSE;
	public AudioSource pBuffSE;
	public AudioSource raiseSE;
	public AudioSource climbStaircaseSE;
	public AudioSource levelUpSE;
	public AudioSource monsterDeathSE;
	public AudioSource monsterHurtSE;
	public AudioSource moneySpendSE;
	public AudioSource awakeningSE;

	void Awake () {
		// GameHost creates a single Sound only while no "SoundSystem"-tagged object exists, and
		// this call keeps that one object through later loads.
		DontDestroyOnLoad(transform.gameObject);
		PlayTitleScreenMusic();
	}

	public void StopAllMusic () {
		titleScreenMusic.Stop();
		townScreenMusic.Stop();
		battleThemeMusic.Stop();
		bossThemeMusic.Stop();
		victoryThemeMusic.Stop();
	}

	/// <summary>
	/// With musicOn false nothing changes, so a track already playing keeps playing. Silencing it
	/// needs a separate StopAllMusic call.
	/// </summary>
	private void PlayMusic (AudioSource music) {
		if (musicOn) {
			StopAllMusic();
			music.Play();
		}
	}

	public void PlayTitleScreenMusic () { PlayMusic(titleScreenMusic); }
	public void PlayTownScreenMusic () { PlayMusic(townScreenMusic); }
	public void PlayBattleThemeMusic () { PlayMusic(battleThemeMusic); }
	public void PlayBossThemeMusic () { PlayMusic(bossThemeMusic); }
	public void PlayVictoryThemeMusic () { PlayMusic(victoryThemeMusic); }

	public void PlayMetal1SE () { metal1SE.Play(); }
	public void PlayMetal2SE () { metal2SE.Play(); }
	public void PlayFireballSE () { fireballSE.Play(); }
	public void PlayCureSE () { cureSE.Play(); }
	public void PlayFlurrySE () { flurrySE.Play(); }
	public void PlayMBuffSE () { mBuffSE.Play(); }
	public void PlayRejuvSE () { rejuvSE.Play(); }
	public void PlayPBuffSE () { pBuffSE.Play(); }
	public void PlayRaiseSE () { raiseSE.Play(); }
	public void PlayClimbStaircaseSE () { climbStaircaseSE.Play(); }
	public void PlayLevelUpSE () { levelUpSE.Play(); }
	public void PlayMonsterDeathSE () { monsterDeathSE.Play(); }
	public void PlayMonsterHurtSE () { monsterHurtSE.Play(); }
	public void PlayMoneySpendSE () { moneySpendSE.Play(); }
	public void PlayAwakeningSE () { awakeningSE.Play(); }
}
