/*
 * Awake sets the static Instance; callers then draw a random suit texture, or move a particle
 * system somewhere and play it.
 */
using UnityEngine;

public class FxManager : MonoBehaviour
{
	public static FxManager Instance;

	public Texture[] suits;

	public ParticleSystem musicPs;

	private void Awake()
	{
		Instance = this;
	}

	public Texture GetRandomSuit()
	{
		return suits[Random.Range(0, suits.Length)];
	}

	public void PlayGlobalPs(ParticleSystem ps, Vector3 position)
	{
		ps.transform.position = position;
		ps.Play();
	}
}
