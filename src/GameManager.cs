using UnityEngine;

/// <summary>
/// Holds the player, the wanted level and the cheats, and spawns what the phone orders in front of
/// the player.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public Player player;

	public Shooter shooter;

	public GameObject carToDrive;

	public bool InTheCar;

	public int wantedLevel;

	public string[] cheatCodes;

	/// <summary>
	/// IDude stores one of the Order methods here and runs it when the car ad's callback arrives.
	/// </summary>
	public System.Action currentOrder;

	public GameObject quad, kart, lambo, rampy, delorean, sanchez, skate, drifty, buggati, cycle;

	public GameObject chair, formula, cash;

	private GameObject orderedCar;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// The game scene is up, so the loading screen fades out.
		if (Loader.Instance)
		{
			Loader.Instance.IsLoading = false;
		}
	}

	public void WantedLevelUp()
	{
		wantedLevel++;
		// Two police a level, as SubtractPolice drops a level for every two killed.
		AIManager.Instance.SpawnPolice(2);
	}

	public void WantedLevelDown()
	{
		wantedLevel--;
	}

	public void ActivateCheat(int id)
	{
		// 0 giant people, 1 tiny people, 2 normal people.
		if (id == 0)
		{
			AIManager.Instance.ScalePeople(2f);
		}
		else if (id == 1)
		{
			AIManager.Instance.ScalePeople(0.5f);
		}
		else if (id == 2)
		{
			AIManager.Instance.ScalePeople(1f);
		}
		UIManager.Instance.ShowOtherMessage("Cheat Activated!");
	}

	public void OrderQuad() { orderedCar = quad; }

	public void OrderKart() { orderedCar = kart; }

	public void OrderLambo() { orderedCar = lambo; }

	public void OrderRampy() { orderedCar = rampy; }

	public void OrderDelorean() { orderedCar = delorean; }

	public void OrderSanchez() { orderedCar = sanchez; }

	public void OrderSkate() { orderedCar = skate; }

	public void OrderDrifty() { orderedCar = drifty; }

	public void OrderBuggati() { orderedCar = buggati; }

	public void OrderCycle() { orderedCar = cycle; }

	/// <summary>
	/// Invoked by name from IDude once the car ad is watched.
	/// </summary>
	public void SpawnOrderedCar()
	{
		Instantiate(orderedCar, InFrontOfPlayer(), player.transform.rotation);
	}

	public void SpawnChair()
	{
		Instantiate(chair, InFrontOfPlayer(), player.transform.rotation);
	}

	public void SpawnFormula()
	{
		Instantiate(formula, InFrontOfPlayer(), player.transform.rotation);
	}

	public void SpawnCash(Vector3 position)
	{
		Instantiate(cash, position, Quaternion.identity);
	}

	public float DistanceFromPlayer(Vector3 position)
	{
		return Vector3.Distance(player.transform.position, position);
	}

	private Vector3 InFrontOfPlayer()
	{
		return player.transform.position + player.transform.forward * 5f;
	}
}
