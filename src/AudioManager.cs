/*
 * Shared sound player. Awake publishes the instance and caches the AudioSource. Each play method
 * calls PlayOneShot on that one source, so clips overlap rather than cut each other off.
 */
using UnityEngine;

/// <summary>
/// Guarantees that GetComponent in Awake finds a source.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public AudioClip grenadeSound;

	public AudioClip[] manScream;

	public AudioClip[] fearSounds;

	public AudioClip[] carManHits;

	public AudioClip slap;

	public AudioClip punch;

	public AudioClip woosh;

	public AudioClip DigiButton;

	public AudioClip[] collisionHits;

	public AudioClip shoot;

	public AudioClip wasted;

	public AudioClip hiThere;

	public AudioClip happySong;

	public AudioClip shockSound;

	public AudioClip runMusic;

	public AudioClip cash;

	public AudioClip orderSound;

	public AudioClip shutter;

	public AudioClip tick;

	public AudioClip rocketLaunch;

	public AudioClip throwSound;

	public AudioClip blip;

	public AudioClip Dun;

	public AudioClip cycleJump;

	public AudioClip door;

	private AudioSource audioSource;

	private void Awake()
	{
		Instance = this;
		audioSource = GetComponent<AudioSource>();
	}

	public void PlayGlobalAudio(AudioClip clip)
	{
		audioSource.PlayOneShot(clip);
	}

	/// <summary>
	/// The integer Random.Range excludes its maximum, so any index from 0 to Length − 1 can be
	/// picked. An empty array gives an out-of-range index.
	/// </summary>
	public AudioClip GetRandomFromArray(AudioClip[] clips)
	{
		return clips[Random.Range(0, clips.Length)];
	}

	public void PlayRandomCarAHit()
	{
		audioSource.PlayOneShot(carManHits[Random.Range(0, carManHits.Length)]);
	}

	public AudioClip GetRandomScream()
	{
		return manScream[Random.Range(0, manScream.Length)];
	}

	public void PlayGrenadeSound()
	{
		audioSource.PlayOneShot(grenadeSound);
	}
}
