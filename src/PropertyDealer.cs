/*
 * Presents one buyable property: its price label, locked or unlocked model and which garages and
 * parking it offers. Inventory.BuyProperty calls UnlockProperty after charging, which marks it
 * bought, saves every dealer's ownership through Inventory.Instance and enlarges the building and
 * prop, then shrinks the prop and sold sign three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyDealer : MonoBehaviour {

	[SerializeField]
	private Garage garage1;
	[SerializeField]
	private Garage garage2;

	[SerializeField]
	private GameObject unLockedProperty;
	[SerializeField]
	private GameObject lockedProperty;
	[SerializeField]
	private GameObject garage1Text;
	[SerializeField]
	private GameObject garage2Text;
	[SerializeField]
	private GameObject parkingText;
	[SerializeField]
	private GameObject priceText;

	public int price;
	/// <summary>
	/// bought is set by Inventory.LoadProperty and UnlockProperty; the has flags decide which
	/// garages and labels appear.
	/// </summary>
	public bool bought, hasGarage1 = true, hasGarage2 = false, hasParking = false;
	[SerializeField]
	private Text priceUI;
	private Text prompt;

	[SerializeField]
	private GameObject BuygTower;
	[SerializeField]
	private GameObject prop;
	[SerializeField]
	private GameObject sold;

	void Awake () {
		LoadGarages ();
	}
	void Start () {
		priceUI.text = "$" + price;

		DisplayGotGarages ();
	}
	
	public void UnlockProperty () {
		bought = true;
		Debug.Log ("Bought, " + bought);

		DisplayGotGarages ();
		Inventory.Instance.SaveProperty ();
		if (lockedProperty != null)
			lockedProperty.SetActive (false);
		unLockedProperty.SetActive (true);
		scale(BuygTower);
		scale(prop);
		// Calls UnscaleProp by name after three seconds, so renaming that method means changing
		// this string too.
		Invoke ("UnscaleProp", 3);

	}

	/// <summary>
	/// Only activates objects: a locked model or an unflagged garage keeps whatever state the scene
	/// gave it.
	/// </summary>
	void LoadGarages () {
		if (bought) {
			unLockedProperty.SetActive (true);
		} else {
			lockedProperty.SetActive (true);
		}

		if (hasGarage1)
			garage1.gameObject.SetActive (true);
		if (hasGarage2)
			garage2.gameObject.SetActive (true);

		DisplayGotGarages ();
	}

	void DisplayGotGarages () {
		if (hasGarage1)
			garage1Text.SetActive (true);
		else
			garage1Text.SetActive (false);
		if (hasGarage2)
			garage2Text.SetActive (true);
		else
			garage2Text.SetActive (false);
		if (hasParking)
			parkingText.SetActive (true);
		else
			parkingText.SetActive (false);

	}

	void scale(GameObject target) {
		if (target != null)
			target.transform.localScale = new Vector3 (0.25f, 0.25f, 0.25f);
	}
	/// <summary>
	/// The sold sign is never enlarged by scale, so only its final size is set here.
	/// </summary>
	void UnscaleProp() {
		if (prop != null)
			prop.transform.localScale = new Vector3 (0.025f,0.025f,0.025f);
		if (sold != null)
			sold.transform.localScale = new Vector3 (0.05f,0.05f,0.05f);
	}
}
