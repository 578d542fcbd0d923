/*
 * Keeps spawned people, idle people, shop people and AI cars switched on only when they are near
 * the player, and spawns police. Start spawns manCount + nearManCount people at random man
 * targets, then timers toggle objects by distance. Another timer re-activates an inactive recent
 * person at a target in a ring around the player while ActivePeopleCount is below nearManCount.
 * MinimizeDist and ResetDist swap the distance limits, and ScalePeople resizes people and retunes
 * their audio pitch. Every timer reads GameManager.Instance.player.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake so other scripts can reach the manager; if several exist, the last one to
	/// wake is kept.
	/// </summary>
	public static AIManager Instance;

	public GameObject man;

	public GameObject popo;

	public int manCount = 10;

	public int nearManCount = 5;

	public List<Transform> alivePeople = new List<Transform>();

	public List<Transform> idlePeople = new List<Transform>();

	public List<Transform> shopPeople = new List<Transform>();

	public int AlivePolice;

	public int ActivePeopleCount;

	public int drivablesDist = 100;

	public int aiCarDist = 100;

	public int aiPeopleDist = 150;

	public int idleDist = 100;

	public int shopDist = 40;

	public Transform[] manTargets;

	public Transform[] carTargets;

	public List<Transform> aiCars;

	private int drivablesBackup;

	private int carBackup;

	private int peopleBackup;

	private void Start()
	{
		// The backups are taken before the overrides at the end of Start, so ResetDist restores
		// the inspector values, not 120 and 50.
		carBackup = aiCarDist;
		peopleBackup = aiPeopleDist;
		drivablesBackup = drivablesDist;
		SpawnPeople();
		// People are checked every 0.1 s and cars every 0.25 s after 1 s. Close spawning is tried
		// every 2 s after 2 s.
		InvokeRepeating("OptimizePeople", 0.1f, 0.1f);
		InvokeRepeating("OptimizeCars", 1f, 0.25f);
		InvokeRepeating("SpawnPeopleClose", 2f, 2f);
		Invoke("PeopleZero", 0.5f);
		aiCarDist = 120;
		aiPeopleDist = 50;
	}

	private void SpawnPeople()
	{
		// With the defaults this spawns 10 + 5 = 15 people.
		for (int i = 0; i < manCount + nearManCount; i++)
		{
			SpawnAIManRandomPos();
		}
	}

	private void PeopleZero()
	{
		ActivePeopleCount = 0;
	}

	public void MinimizeDist()
	{
		aiCarDist = 5;
		aiPeopleDist = 10;
		drivablesDist = 30;
	}

	public void ResetDist()
	{
		aiCarDist = carBackup;
		aiPeopleDist = peopleBackup;
		drivablesDist = drivablesBackup;
	}

	private void OptimizePeople()
	{
		foreach (Transform person in alivePeople)
		{
			// Each list has its own limit. A person is only re-enabled when inactive, which avoids
			// redundant SetActive calls.
			if (Vector3.Distance(person.position, GameManager.Instance.player.transform.position) > aiPeopleDist)
			{
				person.gameObject.SetActive(false);
			}
			else if (!person.gameObject.activeInHierarchy)
			{
				person.gameObject.SetActive(true);
			}
		}
		foreach (Transform idlePerson in idlePeople)
		{
			if (Vector3.Distance(idlePerson.position, GameManager.Instance.player.transform.position) > idleDist)
			{
				idlePerson.gameObject.SetActive(false);
			}
			else if (!idlePerson.gameObject.activeInHierarchy)
			{
				idlePerson.gameObject.SetActive(true);
			}
		}
		foreach (Transform shopPerson in shopPeople)
		{
			if (Vector3.Distance(shopPerson.position, GameManager.Instance.player.transform.position) > shopDist)
			{
				shopPerson.gameObject.SetActive(false);
			}
			else if (!shopPerson.gameObject.activeInHierarchy)
			{
				shopPerson.gameObject.SetActive(true);
			}
		}
	}

	private void OptimizeCars()
	{
		foreach (Transform aiCar in aiCars)
		{
			if (Vector3.Distance(aiCar.position, GameManager.Instance.player.transform.position) > aiCarDist)
			{
				aiCar.gameObject.SetActive(false);
			}
			else if (!aiCar.gameObject.activeInHierarchy)
			{
				aiCar.gameObject.SetActive(true);
			}
		}
	}

	private void SpawnPeopleClose()
	{
		if (ActivePeopleCount < nearManCount)
		{
			SpawnAIManClosestPos();
		}
	}

	public void SpawnAIManRandomPos()
	{
		Spawn(GetRandomTarget().position);
	}

	public Transform GetRandomTarget()
	{
		return manTargets[Random.Range(0, manTargets.Length)];
	}

	private void Spawn(Vector3 target)
	{
		GameObject person = Instantiate(man, target, Quaternion.identity);
		if (alivePeople.Count > 0)
		{
			// Copies the first person's scale so newcomers match any earlier ScalePeople call.
			person.transform.localScale = alivePeople[0].localScale;
		}
		alivePeople.Add(person.transform);
	}

	public void SpawnAIManClosestPos()
	{
		Transform closestAiPointTarget = GetClosestAiPointTarget();
		bool found = false;
		if (closestAiPointTarget != null)
		{
			// With 15 people and nearManCount 5, indices 9 to 14 are checked, the six newest. The
			// break means at most one person is moved per call.
			for (int i = alivePeople.Count - nearManCount - 1; i < alivePeople.Count; i++)
			{
				if (!alivePeople[i].gameObject.activeInHierarchy)
				{
					alivePeople[i].position = closestAiPointTarget.position;
					alivePeople[i].gameObject.SetActive(true);
					found = true;
				}
				if (found)
				{
					break;
				}
			}
		}
	}

	public Transform GetClosestAiPointTarget()
	{
		foreach (Transform target in manTargets)
		{
			float distance = Vector3.Distance(target.position, GameManager.Instance.player.transform.position);
			// Picks the first target in array order inside a ring, not the nearest. With
			// aiPeopleDist 50 the ring is 37.5 to 50 units from the player.
			if (distance < aiPeopleDist && distance > aiPeopleDist * 0.75f)
			{
				return target;
			}
		}
		return null;
	}

	public Transform GetNextCarTarget(int index)
	{
		return carTargets[index];
	}

	public void SpawnPolice(int count)
	{
		for (int i = 0; i < count; i++)
		{
			// Officers are not added to alivePeople, so distance culling and ScalePeople never
			// touch them. They only copy the crowd's scale.
			GameObject officer = Instantiate(popo, GetRandomTarget().position, Quaternion.identity);
			if (alivePeople.Count > 0)
			{
				officer.transform.localScale = alivePeople[0].localScale;
			}
			AlivePolice++;
			// Needs a ManAI component on the police prefab.
			if (GameManager.Instance.wantedLevel > 2)
			{
				officer.GetComponent<ManAI>().IsShooter = true;
			}
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	public void SubtractPolice()
	{
		AlivePolice--;
		// The wanted level drops each time the remaining count becomes even. For example, 5 to 4
		// lowers it, but 4 to 3 does not.
		if (AlivePolice % 2 == 0)
		{
			GameManager.Instance.WantedLevelDown();
		}
	}

	public void ScalePeople(float scale)
	{
		// A scale above 1 gives a lower pitch of 0.7 and a scale below 1 a higher pitch of 1.5.
		// Exactly 1 restores the pitch to 1. Shop people and cars are left unscaled.
		float pitch = !(scale <= 1f) ? 0.7f : 1.5f;
		if (scale == 1f)
		{
			pitch = 1f;
		}
		foreach (Transform person in alivePeople)
		{
			person.localScale = Vector3.one * scale;
			AudioSource source = person.GetComponent<AudioSource>();
			if (source)
			{
				source.pitch = pitch;
			}
		}
		foreach (Transform idlePerson in idlePeople)
		{
			idlePerson.localScale = Vector3.one * scale;
			AudioSource source = idlePerson.GetComponent<AudioSource>();
			if (source)
			{
				source.pitch = pitch;
			}
		}
	}
}
