/*
 * Keeps the player's purchases (guns, ammo, grenades and properties) and the bank balance, and
 * writes them to and reads them from binary files under Application.persistentDataPath. Awake
 * publishes the single instance through Instance, loads guns, money and property ownership, then
 * locks or unlocks each weapon to match. The guns, RealGuns and gunText arrays run in parallel:
 * one index names the shop item, the playable weapon and its label, so they must share length and
 * order. Buying methods check Bank.Instance.MyMoney, deduct the price and refresh the UI, while
 * the Save methods persist state on demand.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
public class Inventory : MonoBehaviour {

	/// <summary>
	/// Set in Awake; PropertyDealer calls Instance.SaveProperty after each purchase, so this must
	/// be assigned before any property is bought.
	/// </summary>
	public static Inventory Instance;
	public Garage[] garages;
	/// <summary>
	/// Shop entries whose index i matches RealGuns[i] and gunText[i]; their bought flags are what
	/// SaveData writes and LoadData restores.
	/// </summary>
	public GunId[] guns;
	public Text[] gunText;
	public Color soldColor;
	public Weapon[] RealGuns;
	/// <summary>
	/// Charged per ammo purchase for non-grenade weapons; grenadePrice is charged instead when the
	/// current gun is a grenade.
	/// </summary>
	public int ammoPrice = 100;
	public int grenadePrice = 50;
	/// <summary>
	/// Ownership flags are saved and loaded by array position, so reordering dealers changes which
	/// property a saved flag applies to.
	/// </summary>
	public PropertyDealer[] Dealers;


	/// <summary>
	/// Adds the current gun's shopAmmo when the balance covers the price, e.g. 120 money with
	/// ammoPrice 100 leaves 20. With too little money nothing is bought, but the bullet counter and
	/// money text are still refreshed.
	/// </summary>
	public void BuyAmmo () {
		if (GameManager.Instance.shooter.CurrentGun.type == WeaponType.Grenade)
		{
		if (Bank.Instance.MyMoney >= grenadePrice)
			{
				GameManager.Instance.shooter.CurrentGun.ammo+= GameManager.Instance.shooter.CurrentGun.shopAmmo;
				// A grenade slot with nothing loaded is reloaded at once and its held grenade
				// model shown again, so the bought grenade is ready to throw.
				if (GameManager.Instance.shooter.CurrentGun.loadedBullets==0) {
					GameManager.Instance.shooter.CurrentGun.LoadMagazine ();
					GameManager.Instance.shooter.CurrentGun.fakeGrenade.gameObject.SetActive (true);
				}
				Bank.Instance.MyMoney -= grenadePrice;

			}
		}
		else
		{
			if (Bank.Instance.MyMoney >= ammoPrice)
			{
				GameManager.Instance.shooter.CurrentGun.ammo+= GameManager.Instance.shooter.CurrentGun.shopAmmo;
				Bank.Instance.MyMoney -= ammoPrice;
			}
		}
		GameManager.Instance.shooter.CurrentGun.UpdateBulletCounter ();
		UIManager.Instance.UpdateMoneyText();
	}

	/// <summary>
	/// Same steps and outcome as BuyAmmo, reading the current gun once into a local.
	/// </summary>
	public void BuyAmmoOld () {
		var gun = GameManager.Instance.shooter.CurrentGun;
		if (gun.type == WeaponType.Grenade) {
			if (Bank.Instance.MyMoney >= grenadePrice) {
				gun.ammo += gun.shopAmmo;
				if (gun.loadedBullets == 0) {
					gun.LoadMagazine ();
					gun.fakeGrenade.gameObject.SetActive (true);
				}
				Bank.Instance.MyMoney -= grenadePrice;
			}
		} else if (Bank.Instance.MyMoney >= ammoPrice) {
			gun.ammo += gun.shopAmmo;
			Bank.Instance.MyMoney -= ammoPrice;
		}
		gun.UpdateBulletCounter ();
		UIManager.Instance.UpdateMoneyText ();
	}

	/// <summary>
	/// LoadData must run before SetRealGuns, which reads the restored bought flags. LoadMoney
	/// writes to Bank.Instance, so that instance has to be assigned by this point.
	/// </summary>
	void Awake () {
		Instance = this;

		LoadData ();
		LoadMoney ();
		LoadProperty ();

		SetRealGuns ();
	}

	/// <summary>
	/// Serializes the current balance into a Money object, which LoadMoney reads back from the same
	/// file name.
	/// </summary>
	public void SaveMoney () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file; 
		if (File.Exists (Application.persistentDataPath + "/BankSave.poxel")) 
		{file = File.Open (Application.persistentDataPath + "/BankSave.poxel", FileMode.Open);}
		else {
			file = File.Create (Application.persistentDataPath + "/BankSave.poxel");
		}
		Money m = new Money ();
		m.TotalMoney = Bank.Instance.MyMoney;
		bf.Serialize (file, m);
		file.Close ();
	}

	public void SaveMoneyOld () {
		string path = Application.persistentDataPath + "/BankSave.poxel";
		FileStream stream = File.Exists (path) ? File.Open (path, FileMode.Open) : File.Create (path);
		Money saved = new Money ();
		saved.TotalMoney = Bank.Instance.MyMoney;
		new BinaryFormatter ().Serialize (stream, saved);
		stream.Close ();
	}

	/// <summary>
	/// Stores the grenade total in PlayerPrefs and asks each garage to save its parked car; no save
	/// file of its own is written here.
	/// </summary>
	void SaveAmmo () {
		PlayerPrefs.SetInt(MyPlayerPrefs.grenades,GameManager.Instance.shooter.totalGrenades);
		foreach (Garage grg in garages) {
			grg.SaveParkedCar ();
		}
	}

	/// <summary>
	/// Same as SaveProperty.
	/// </summary>
	public void SavePropertyOld(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file; 
		if (File.Exists (Application.persistentDataPath + "/PDealer.poxel"))
		{
			file = File.Open (Application.persistentDataPath + "/PDealer.poxel", FileMode.Open);
		}
		else
		{
			file = File.Create (Application.persistentDataPath + "/PDealer.poxel");
		}
		Property p1= new Property();
		// Grows the array to one slot per dealer when the one Property starts with is shorter,
		// keeping index i below in range.
		if (p1.RealEstate.Length<Dealers.Length) {
			p1.RealEstate = new bool[Dealers.Length];
		}
		for (int i = 0; i < Dealers.Length; i++) {
			p1.RealEstate [i] = Dealers [i].bought;
		}
		bf.Serialize (file, p1);
		file.Close ();
	}


	/// <summary>
	/// Buys the property the player is looking at; nothing happens if that object has no
	/// PropertyDealer, is already bought or costs more than the balance. UnlockProperty saves
	/// ownership right away.
	/// </summary>
	public void BuyProperty () {
		PropertyDealer pd = GameManager.Instance.player.gb.GetObjectInView().GetComponent<PropertyDealer>();
		if (pd!=null && !pd.bought && Bank.Instance.MyMoney >= pd.price) {
			Bank.Instance.DeductMoney (pd.price);
			pd.UnlockProperty ();
			UIManager.Instance.UpdateMoneyText ();
		}
	}

	/// <summary>
	/// Finds g's slot, then with enough money marks it bought, unlocks the matching RealGuns
	/// weapon, labels it SOLD in soldColor, charges the price, reports the purchase and removes the
	/// shop item's BoxCollider.
	/// </summary>
	public void BuyGun (GunId g) {
		int k = getGunIndex (g);
		if (Bank.Instance.MyMoney >= g.price) {
			Debug.Log ("Buying Gun: " + g.name);
			g.bought = true;
			guns [k].bought = true;
			RealGuns [k].IsLocked = false;
			gunText [k].text = "SOLD";
			gunText [k].color = soldColor;
			Bank.Instance.DeductMoney (g.price);
			ProgressManager.Instance.ReportGunPurchase (g.name);
			Destroy (guns [k].GetComponent <BoxCollider> ());
		}
		else
		{
			Debug.Log ("Not Enough Money");
		}
	}
	/// <summary>
	/// Runs the four saves in turn; SaveGameAll performs the identical sequence.
	/// </summary>
	public void SaveInventoryAll () {
		SaveData();
		SaveMoney ();
		SaveProperty ();
		SaveAmmo ();
	}

	public void SaveGameAll () {
		SaveData ();
		SaveMoney ();
		SaveProperty ();
		SaveAmmo ();
	}

	/// <summary>
	/// Linear search by reference; returns the first matching index, or 999 when g is not in guns.
	/// </summary>
	int getGunIndex (GunId g) {
		int index= 999;
		for (int i = 0; i < guns.Length; i++) {
			if (guns [i] == g)
			{
				index = i;
			}
			if (index!= 999) {
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// Same as LoadProperty.
	/// </summary>
	public void LoadPropertyOld () {
		if (File.Exists (Application.persistentDataPath + "/PDealer.poxel")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveBinder ();
			using (FileStream file = File.Open (Application.persistentDataPath + "/PDealer.poxel", FileMode.Open)) {
				Property ps = (Property)bf.Deserialize (file);
				int k;
				if (ps.RealEstate.Length < Dealers.Length) {
					k = ps.RealEstate.Length;
				} else {
					k = Dealers.Length;
				}
				for (int i = 0; i < k; i++) {
				
					if (ps.RealEstate != null) {
						Dealers [i].bought = ps.RealEstate [i];
						Debug.Log ("loading: " + i + " " + Dealers [i].bought);
					}
				}
				file.Close ();
			}
		}
		else{
			Debug.Log ("No save game for Property found");
		}
	}

	/// <summary>
	/// Derives each weapon's lock from its shop entry: an owned gun is unlocked, loses its
	/// BoxCollider and shows SOLD, the same state BuyGun leaves. Unowned guns are locked and their
	/// labels left as they are.
	/// </summary>
	void SetRealGuns () {
		for (int i = 0; i < guns.Length; i++) {
			RealGuns [i].IsLocked = !guns [i].bought;
			if (RealGuns [i].IsLocked == false) {
				Destroy (guns [i].GetComponent <BoxCollider> ());
				gunText [i].text = "SOLD";
				gunText [i].color = soldColor;
			}
		}
	}
	/// <summary>
	/// Same as SaveData.
	/// </summary>
	public void SaveDataOld () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file; 
		if (File.Exists (Application.persistentDataPath + "/GunSave.poxel")) 
		{
			file = File.Open (Application.persistentDataPath + "/GunSave.poxel", FileMode.Open);
		}
		else {
			file = File.Create (Application.persistentDataPath + "/GunSave.poxel");
		}
		GunSave gs = new GunSave ();
		if (gs.boughtGuns.Length<guns.Length) {
			gs.boughtGuns = new bool[guns.Length];
		}
		for (int i = 0; i < guns.Length; i++) {
			gs.boughtGuns [i] = guns [i].bought;
			gs.ammo[i] = RealGuns [i].ammo + RealGuns [i].loadedBullets;
		}
		bf.Serialize (file, gs);
		file.Close ();
	}
	/// <summary>
	/// Writes each gun's bought flag and ammo count to GunSave.poxel, indexed like guns and
	/// RealGuns.
	/// </summary>
	public void SaveData () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file; 
		if (File.Exists (Application.persistentDataPath + "/GunSave.poxel")) 
		{
			file = File.Open (Application.persistentDataPath + "/GunSave.poxel", FileMode.Open);
		}
		else {
			file = File.Create (Application.persistentDataPath + "/GunSave.poxel");
		}
		GunSave gs = new GunSave ();
		if (gs.boughtGuns.Length<guns.Length) {
			gs.boughtGuns = new bool[guns.Length];
		}
		for (int i = 0; i < guns.Length; i++) {
			gs.boughtGuns [i] = guns [i].bought;
			// Stores reserve plus loaded rounds, e.g. 20 in reserve and 7 loaded saves 27;
			// LoadData then adds a full magazine on top.
			gs.ammo[i] = RealGuns [i].ammo + RealGuns [i].loadedBullets;
		}
		bf.Serialize (file, gs);
		file.Close ();
	}
	/// <summary>
	/// Writes one bought flag per dealer, in Dealers order, to PDealer.poxel;
	/// PropertyDealer.UnlockProperty calls this after each purchase.
	/// </summary>
	public void SaveProperty () {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file; 
		if (File.Exists (Application.persistentDataPath + "/PDealer.poxel"))
		{
			file = File.Open (Application.persistentDataPath + "/PDealer.poxel", FileMode.Open);
		}
		else
		{
			file = File.Create (Application.persistentDataPath + "/PDealer.poxel");
		}
		Property ps = new Property ();
		if (ps.RealEstate.Length < Dealers.Length) {
			ps.RealEstate = new bool[Dealers.Length];
		}
		for (int i = 0; i < Dealers.Length; i++) {
			ps.RealEstate [i] = Dealers [i].bought;
		}
		bf.Serialize (file, ps);
		file.Close ();
	}
	/// <summary>
	/// Same as BuyProperty.
	/// </summary>
	public void BuyPropertyOLD () {
		PropertyDealer pd = GameManager.Instance.player.gb.GetObjectInView().GetComponent<PropertyDealer>();
		if (pd!=null && !pd.bought && Bank.Instance.MyMoney >= pd.price) {
			Bank.Instance.DeductMoney (pd.price);
			pd.UnlockProperty ();
			UIManager.Instance.UpdateMoneyText ();
		}
	}



	/// <summary>
	/// Copies saved flags onto Dealers; with no file it only logs and leaves every dealer as set in
	/// the scene.
	/// </summary>
	public void LoadProperty () {
		if (File.Exists (Application.persistentDataPath + "/PDealer.poxel")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveBinder ();
			using (FileStream file = File.Open (Application.persistentDataPath + "/PDealer.poxel", FileMode.Open)) {
				Property ps = (Property)bf.Deserialize (file);
				int k;
				// Restores only min(saved length, dealer count) entries: 3 saved flags and 5
				// dealers set dealers 0 to 2 and leave 3 and 4 at their scene values.
				if (ps.RealEstate.Length < Dealers.Length) {
					k = ps.RealEstate.Length;
				} else {
					k = Dealers.Length;
				}
				for (int i = 0; i < k; i++) {
				
					if (ps.RealEstate != null) {
						Dealers [i].bought = ps.RealEstate [i];
						Debug.Log ("loading: " + i + " " + Dealers [i].bought);
					}
				}
				file.Close ();
			}
		}
		else{
			Debug.Log ("No save game for Property found");
		}
	}

	/// <summary>
	/// Replaces the bank balance with the saved total; when no file exists the balance is left
	/// untouched.
	/// </summary>
	public void LoadMoney () {
		if (File.Exists (Application.persistentDataPath + "/BankSave.poxel")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveBinder ();
			using (FileStream file = File.Open (Application.persistentDataPath + "/BankSave.poxel", FileMode.Open)) {
				Money m = (Money)bf.Deserialize (file);
				Bank.Instance.MyMoney = m.TotalMoney;
				file.Close ();
			}
		}
	}

	/// <summary>
	/// Same result as LoadMoney, returning early when no file exists.
	/// </summary>
	public void LoadMoneyOld () {
		string path = Application.persistentDataPath + "/BankSave.poxel";
		if (!File.Exists (path))
			return;
		using (FileStream stream = File.Open (path, FileMode.Open)) {
			Money saved = (Money)new BinaryFormatter { Binder = new SaveBinder () }.Deserialize (stream);
			Bank.Instance.MyMoney = saved.TotalMoney;
			stream.Close ();
		}
	}

	/// <summary>
	/// Restores bought flags for the first min(saved, guns) entries and refills ammo for owned
	/// guns.
	/// </summary>
	public void LoadData () {
		if (File.Exists (Application.persistentDataPath + "/GunSave.poxel")) {
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new SaveBinder ();
			using (FileStream file = File.Open (Application.persistentDataPath + "/GunSave.poxel", FileMode.Open)) {
				GunSave gs = (GunSave)bf.Deserialize (file);
				int l;
				if (gs.boughtGuns.Length < guns.Length) {
					l = gs.boughtGuns.Length;
				} else {
					l = guns.Length;
				}
				for (int i = 0; i < l; i++) {

					if (gs.boughtGuns != null) {
						guns [i].bought = gs.boughtGuns [i];
						if (gs.boughtGuns [i] == true) {
							// Saved count plus one magazine: 27 saved with magSize 12 gives 39.
							// Unowned guns keep their scene ammo.
							RealGuns [i].ammo = gs.ammo [i] + RealGuns [i].magSize;
						}
					} else {
						guns [i].bought = false;
					}
				}
				file.Close ();
			}
		}
	}

	/// <summary>
	/// Same as LoadData, with Mathf.Min for the bound.
	/// </summary>
	public void LoadDataOld () {
		string path = Application.persistentDataPath + "/GunSave.poxel";
		if (!File.Exists (path))
			return;
		using (FileStream stream = File.Open (path, FileMode.Open)) {
			GunSave saved = (GunSave)new BinaryFormatter { Binder = new SaveBinder () }.Deserialize (stream);
			int count = Mathf.Min (saved.boughtGuns.Length, guns.Length);
			for (int n = 0; n < count; n++) {
				if (saved.boughtGuns == null) {
					guns [n].bought = false;
					continue;
				}
				guns [n].bought = saved.boughtGuns [n];
				if (saved.boughtGuns [n])
					RealGuns [n].ammo = saved.ammo [n] + RealGuns [n].magSize;
			}
			stream.Close ();
		}
	}

	/// <summary>
	/// Same as BuyGun.
	/// </summary>
	public void BuyGunOld (GunId gg) {
		int j = getGunIndex (gg);
		if (Bank.Instance.MyMoney >= gg.price) {
			Debug.Log ("Buying Gun: " + gg.name);
			gg.bought = true;
			guns [j].bought = true;
			RealGuns [j].IsLocked = false;
			gunText [j].text = "SOLD";
			gunText [j].color = soldColor;
			Bank.Instance.DeductMoney (gg.price);
			ProgressManager.Instance.ReportGunPurchase (gg.name);
			Destroy (guns [j].GetComponent <BoxCollider> ());
		}
		else
		{
			Debug.Log ("Not Enough Money");
		}
	}
}
