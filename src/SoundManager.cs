/*
 * Central audio player kept alive across scene loads and reached through the static _soundManager
 * field. Music goes through one source and is tracked by a text tag, so asking again for the track
 * already marked as playing does nothing. One-shot effects and voice lines rotate through the
 * _audiosSources pool, and timed clips rotate through _audioControlled, where a coroutine stops
 * them. Voice arrays are walked either in order, each with its own wrapping index, or picked at
 * random. Walking and coin pickup each have a dedicated source and never take a pool slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton. One-shot sounds rotate through the _audiosSources pool, so each new sound
/// takes the next slot instead of cutting off the one just started. Every one-shot Play method
/// sets the volume and clip on the current slot, plays it, and then advances the index.
/// </summary>
public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so callers get an instance only after a SoundManager has awakened; a
    /// second one that awakens replaces the reference.
    /// </summary>
    public static SoundManager _soundManager;
    public AudioSource[] _audiosSources;
    /// <summary>
    /// Index of the pool slot the next one-shot will use, kept in the range 0 to
    /// _audiosSources.Length - 1 by AddCurrentSource.
    /// </summary>
    int currentAudioSource;
    /// <summary>
    /// Used only by PlayControlledAudio, whose clips are cut off after a set time instead of
    /// playing out.
    /// </summary>
    public AudioSource[] _audioControlled;
    int currentAudioControlled;
    public AudioSource musicSouce;
    public AudioSource walkSource;
    public AudioSource coinSource;
    public AudioClip inGameMusic, victoryMusic, menuMusic, huntMusic, huntVictory;
    public AudioClip simpleButton;
    public AudioClip jump, totemPart, totemComplete, llamaDeath;
    public AudioClip ok, confirm, back;
    public AudioClip unlocklevel, newLlama, coinsTotem, coinSplash;
    public AudioClip wallButton, wallBlock, cannonShot, completHuntlevel, bestScore, bell, openChest;
	/// <summary>
	/// Holds "None", "Menu", "InGame" or "Victory"; the music methods compare against it so they do
	/// not restart a track that is already marked as playing.
	/// </summary>
	public string currentMusicPlaying = "None";

    public AudioClip[] llamaDeathVoices;
    /// <summary>
    /// Each sequential voice array has its own index, so its voices cycle in order and wrap to the
    /// first after the last.
    /// </summary>
    int currentLlamaDeathVoice;
    public AudioClip[] llamaJumpVoices;
    int currentLlamaJumpVoice;
    public AudioClip[] llamaGetArtefactVoices;
    public AudioClip[] llamaCompleteLevelVoices;
    int currentLlamaCompleteLevelVoice;
    public AudioClip[] llamaEnterGameVoices;
    

    // Use this for initialization
    public void Awake()
    {
        _soundManager = this;
        // Keeps this object, with its sources and clips, when a new scene loads.
        DontDestroyOnLoad(this.gameObject);
        // The listener volume scales every source, so music set to 0.5 is heard at 0.35.
        AudioListener.volume = 0.7f;
    }
    void Start () {

	}

    /// <summary>
    /// Advances the shared pool index and wraps it: with four sources, index 3 becomes 4 and is
    /// reset to 0, so the fifth sound reuses the first slot.
    /// </summary>
    void AddCurrentSource()
    {
        currentAudioSource++;      
        if (currentAudioSource >= _audiosSources.Length)
        {
            currentAudioSource = 0;
        }
    }
    void AddCurrentControlled()
    {
        currentAudioControlled++;
        if (currentAudioControlled >= _audioControlled.Length)
        {
            currentAudioControlled = 0;
        }
    }


    public void StopMusic()
    {
		musicSouce.Stop();
        // Clearing the tag lets the next music request start, even if it names the track that was
        // just stopped.
        currentMusicPlaying = "None";
    }
    public void PlayMainMenuMusic()
    {
        // A repeat request for the track already marked as playing returns here, so that track
        // does not restart from its beginning.
        if (currentMusicPlaying == "Menu")
        {
            return;
        }
        musicSouce.volume = 0.5f;
        musicSouce.clip = menuMusic;
        musicSouce.Play();
        currentMusicPlaying = "Menu";
    }
    public void PlayInGameMusic()
    {
        if (currentMusicPlaying == "InGame")
        {
            return;
        }
        musicSouce.volume = 0.5f;
        musicSouce.clip = inGameMusic;
        musicSouce.Play();
        currentMusicPlaying = "InGame";
    }
	public void PlayVictoryMusic()
	{
        if (currentMusicPlaying == "Victory")
        {
            return;
        }
        musicSouce.volume = 0.5f;
        musicSouce.clip = victoryMusic;
        musicSouce.Play();
        currentMusicPlaying = "Victory";
    }
    public void PlayHuntInGameMusic()
    {
        // Uses the same "InGame" tag as PlayInGameMusic, so while either track is marked as
        // playing, a call for the other returns here without switching clips; PlayHuntVictoryMusic
        // shares "Victory" with PlayVictoryMusic in the same way.
        if (currentMusicPlaying == "InGame") {
            return;
        }
        musicSouce.volume = 0.5f;
        musicSouce.clip = huntMusic;
        musicSouce.Play();
        currentMusicPlaying = "InGame";
    }
    public void PlayHuntVictoryMusic()
    {
        if (currentMusicPlaying == "Victory") {
            return;
        }
        musicSouce.volume = 0.5f;
        musicSouce.clip = huntVictory;
        musicSouce.Play();
        currentMusicPlaying = "Victory";
    }
    public void PlayDefaultButton()
	{
        _audiosSources[currentAudioSource].volume = 0.6f;
        _audiosSources[currentAudioSource].clip = simpleButton;
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
	}
	public void PlayJump()
	{
		// Unity's integer Random.Range excludes its upper bound, so the result is 0 to 9 and only
		// 8 or 9 pass: about two jumps in ten play a voice line, and the rest play the plain jump
		// clip.
		if (Random.Range (0, 10) > 7) {
            _audiosSources[currentAudioSource].volume = 1f;
            _audiosSources[currentAudioSource].clip = llamaJumpVoices [currentLlamaJumpVoice];
			_audiosSources[currentAudioSource].Play ();
			// The jump voice index moves only when a voice is played, so plain jumps do not skip
			// any voices.
			currentLlamaJumpVoice++;
			if(currentLlamaJumpVoice >= llamaJumpVoices.Length)
				currentLlamaJumpVoice = 0;
    		AddCurrentSource ();
		}else{
            _audiosSources[currentAudioSource].volume = 0.6f;
            _audiosSources[currentAudioSource].clip = jump;
			_audiosSources[currentAudioSource].Play();
			AddCurrentSource();
		}
	}
	public void PlayCompleteLevelVoice()
	{
        _audiosSources[currentAudioSource].volume = 1f;
        // Voices play in order: with three clips, successive calls play 0, 1, 2, then 0 again.
        _audiosSources[currentAudioSource].clip = llamaCompleteLevelVoices [currentLlamaCompleteLevelVoice];
		_audiosSources[currentAudioSource].Play ();
		currentLlamaCompleteLevelVoice++;
		if (currentLlamaCompleteLevelVoice >= llamaCompleteLevelVoices.Length) {
			currentLlamaCompleteLevelVoice = 0;
		}
		AddCurrentSource ();
	}
	public void PlayGetArtefact()
	{
        _audiosSources[currentAudioSource].volume = 1f;
        // A new clip is picked on each call; because the integer upper bound is exclusive, every
        // index from 0 to Length - 1 can come up.
        _audiosSources[currentAudioSource].clip = llamaGetArtefactVoices [Random.Range (0, llamaGetArtefactVoices.Length)];
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
	}
	public void PlayEnterGameVoice()
	{
        _audiosSources[currentAudioSource].volume = 1f;
        _audiosSources[currentAudioSource].clip = llamaEnterGameVoices [Random.Range (0, llamaEnterGameVoices.Length)];
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
    }

    public void PlayGetTotemPart()
    {
        _audiosSources[currentAudioSource].volume = 0.6f;
        _audiosSources[currentAudioSource].clip = totemPart;
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
	}

	public void PlayTotemComplete()
	{
        _audiosSources[currentAudioSource].volume = 0.6f;
        _audiosSources[currentAudioSource].clip = totemComplete;
        _audiosSources[currentAudioSource].Play();
		AddCurrentSource ();
	}

	public void PlayBell()
	{
		_audiosSources[currentAudioSource].volume = 0.8f;
		_audiosSources[currentAudioSource].clip = bell;
		_audiosSources[currentAudioSource].Play();
		AddCurrentSource ();
	}

	public void PlayLlamaDeath()
	{
        // The death clip and a voice start together on two consecutive pool slots, and the index
        // advances after each, so the voice does not replace the clip.
        _audiosSources[currentAudioSource].volume = 0.3f;
        _audiosSources[currentAudioSource].clip = llamaDeath;
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
        _audiosSources[currentAudioSource].volume = 1f;
        _audiosSources[currentAudioSource].clip = llamaDeathVoices[currentLlamaDeathVoice];
		_audiosSources[currentAudioSource].Play ();
		currentLlamaDeathVoice ++;
		if (currentLlamaDeathVoice >= llamaDeathVoices.Length) {
			currentLlamaDeathVoice = 0;
		}
		AddCurrentSource ();
	}
	public void PlaySplash()
	{
		_audiosSources[currentAudioSource].volume = 0.4f;
        _audiosSources[currentAudioSource].clip = llamaDeath;
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
	}

	public void ButtonOk()
	{
        _audiosSources[currentAudioSource].volume = 0.8f;
        _audiosSources[currentAudioSource].clip = ok;
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
	}
	public void ButtonBack()
	{
        _audiosSources[currentAudioSource].volume = 0.8f;
        _audiosSources[currentAudioSource].clip = back;
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
	}
	public void ButtonConfirm()
	{
        _audiosSources[currentAudioSource].volume = 0.8f;
        _audiosSources[currentAudioSource].clip = confirm;
		_audiosSources[currentAudioSource].Play ();
		AddCurrentSource ();
	}

    public void PlayOpenChest()
    {
        _audiosSources[currentAudioSource].volume = 0.9f;
        _audiosSources[currentAudioSource].clip = openChest;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayUnlockLevel()
    {
        _audiosSources[currentAudioSource].volume = 0.9f;
        _audiosSources[currentAudioSource].clip = unlocklevel;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }
    public void PlayNewLlama()
    {
        _audiosSources[currentAudioSource].volume = 0.9f;
        _audiosSources[currentAudioSource].clip = newLlama;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }
    public void PlayCompleteHuntlevel()
    {
        
        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = completHuntlevel;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }
    public void PlayCoinsTotem()
    {

        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = coinsTotem;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }
    public void PlayCoinSplash()
    {
        _audiosSources[currentAudioSource].volume = 0.4f;
        _audiosSources[currentAudioSource].clip = coinSplash;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }
    public void PlayWallButton()
    {
        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = wallButton;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }
    public void PlayCannonShot()
    {
        _audiosSources[currentAudioSource].volume = 0.35f;
        _audiosSources[currentAudioSource].clip = cannonShot;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }
    public void PlayBestScore(){
        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = bestScore;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }
    public void PlayCollectCoin()
    {
        // Uses its own source, so a new coin restarts that one sound instead of taking a pool
        // slot.
        coinSource.Play();
	}

	/// <summary>
	/// Must be run with StartCoroutine. It plays clip on the next controlled source and stops
	/// that source after time seconds. originalValue is kept because the shared index moves on
	/// before the wait ends.
	/// </summary>
	public IEnumerator PlayControlledAudio(float time, AudioClip clip)
	{
		int originalValue = currentAudioControlled;
        _audioControlled[currentAudioControlled].clip = clip;
		_audioControlled[currentAudioControlled].Play ();
		AddCurrentControlled ();
		yield return new WaitForSeconds (time);
		_audioControlled[originalValue].Stop ();
	}

	public void StopAllCoroutinesFunc()
    {
        // Stopping the coroutines first keeps any pending PlayControlledAudio from running its
        // Stop later; then every controlled source is silenced at once, whether or not its wait
        // had ended.
        StopAllCoroutines();
        for(int i = 0; i < _audioControlled.Length; i++)
        {
			_audioControlled[i].Stop();
        }
    }

    public void WalkOff()
    {
        // These isPlaying checks let WalkOn and WalkOff be called every frame: WalkOn does not
        // restart a loop that is already playing, and WalkOff stops only a playing one.
        if (walkSource.isPlaying) {
            walkSource.Stop();
        }
    }
    public void WalkOn()
    {
        if (!walkSource.isPlaying) {
            walkSource.Play();
        }

    }
}
