/*
 * Exercises the shop inventory and bank after entering the game: ammo, grenade, gun and property
 * purchases, and the price checks that refuse them. It also covers the binary save files and
 * preference keys that carry purchases across a scene reload. Tests read private fields of the
 * property dealer by reflection and load the game scene again to check what a fresh start
 * restores. Several tests run both the current and the Old-suffixed methods on the same setup, so
 * the two paths must agree.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ShopTests
{
    static Inventory Shop => Inventory.Instance;
    static Bank Account => Bank.Instance;
    static Shooter Shooter => GameManager.Instance.shooter;
    /// <summary>
    /// Flags 36 are Instance plus NonPublic, so this reads a private instance field by name.
    /// </summary>
    static T Field<T>(PropertyDealer d, string n) => (T)typeof(PropertyDealer).GetField(n, (BindingFlags)36).GetValue(d);
    static GameObject DealerPart(string n) => Field<GameObject>(Shop.Dealers[0], n);
    /// <summary>
    /// Runs one frame after the load so the new scene's objects have started before the assertions.
    /// </summary>
    static void Reload() { SceneManager.LoadScene(2); Host.RunFrame(.02f); }

    [Fact]
    public void BankMoneyAndTime()
    {
        Program.EnterGame();
        // The start-up balance is 100; adding 50 and then taking 120 leaves 30.
        Assert.Equal("$100", UIManager.Instance.moneyText.text);
        Account.CollectMoney(50);
        Assert.Equal("$150", UIManager.Instance.moneyText.text);
        Account.DeductMoney(120);
        Assert.Equal(30, Account.MyMoney);
        Assert.Equal("$30", UIManager.Instance.moneyText.text);
        string t = Account.GetTime();
        // A three-letter weekday, five spaces, then the hour and two-digit minutes.
        Assert.Matches(@"^[A-Z][a-z]{2} {5}\d{1,2}:\d{2}$", t);
        Assert.StartsWith(DateTime.Today.DayOfWeek.ToString()[..3], t);
    }

    [Fact]
    public void BuyAmmo()
    {
        Program.EnterGame();
        Weapon g = Shooter.CurrentGun;
        // Each ammo purchase costs 100 and adds 36 reserve rounds: 36 goes to 72, then to 108,
        // with 12 loaded.
        Shop.BuyAmmo();
        Assert.Equal("12/72", g.bulletCounter.text);
        Assert.Equal("$0", UIManager.Instance.moneyText.text);
        Account.MyMoney = 100;
        Shop.BuyAmmoOld();
        Assert.Equal("12/108", g.bulletCounter.text);
        Assert.Equal(0, Account.MyMoney);
    }

    [Fact]
    public void GrenadeAmmo()
    {
        Program.EnterGame();
        // RealGuns[1] takes grenades: each buy costs 50 and adds three, so from empty the counter
        // shows 1/2, then 1/5.
        Weapon g = Shooter.CurrentGun = Shop.RealGuns[1];
        foreach (Action buy in new Action[] { Shop.BuyAmmo, Shop.BuyAmmoOld })
        {
            Account.MyMoney = 100;
            g.loadedBullets = g.ammo = 0;
            g.fakeGrenade.SetActive(false);
            buy();
            Assert.Equal("1/2", g.bulletCounter.text);
            Assert.True(g.fakeGrenade.activeSelf);
            Assert.Equal("$50", UIManager.Instance.moneyText.text);
            g.fakeGrenade.SetActive(false);
            buy();
            Assert.Equal("1/5", g.bulletCounter.text);
            // The fake grenade is shown by the first buy, made from empty, but not by the second.
            Assert.False(g.fakeGrenade.activeSelf);
            Assert.Equal(0, Account.MyMoney);
        }
    }

    [Fact]
    public void BuyGun()
    {
        Program.EnterGame();
        Account.MyMoney = 500;
        Shop.BuyGun(Shop.guns[0]);
        Shop.BuyGunOld(Shop.guns[1]);
        // The colliders are destroyed, which only takes effect at the end of the frame.
        Host.RunFrame(.02f);
        for (int k = 0; k < 2; k++)
        {
            Assert.Null(Shop.guns[k].GetComponent<BoxCollider>());
            Assert.False(Shop.RealGuns[k].IsLocked);
            Assert.True(Shop.guns[k].bought);
            Assert.Equal("SOLD", Shop.gunText[k].text);
            Assert.Equal(Shop.soldColor, Shop.gunText[k].color);
            // Each purchase reports the gun's name, in purchase order.
            Assert.Equal(Shop.guns[k].name, Social.reports[k].id);
        }
        // Both guns together take the full 500.
        Assert.Equal(0, Account.MyMoney);
        Assert.Equal("$0", UIManager.Instance.moneyText.text);
    }

    [Fact]
    public void PriceGates()
    {
        Program.EnterGame();
        var log = new StringWriter();
        TextWriter err = Console.Error;
        // Error output is captured to count refusal messages and is restored before the assertions
        // so failure output is not lost.
        Console.SetError(log);
        // Balances sit one below the ammo (100), grenade (50) and property (500) prices; 199 is
        // also refused for the first gun.
        Account.MyMoney = 99;
        Shop.BuyAmmo(); Shop.BuyAmmoOld();
        Shooter.CurrentGun = Shop.RealGuns[1];
        Account.MyMoney = 49;
        Shop.BuyAmmo(); Shop.BuyAmmoOld();
        Account.MyMoney = 199;
        Shop.BuyGun(Shop.guns[0]); Shop.BuyGunOld(Shop.guns[0]);
        Account.MyMoney = 499;
        Shop.BuyProperty(); Shop.BuyPropertyOLD();
        Console.SetError(err);
        Assert.Equal(36, Shop.RealGuns[0].ammo);
        Assert.Equal(3, Shop.RealGuns[1].ammo);
        // Only two of the eight refused calls write Not Enough Money.
        Assert.Equal(2, Regex.Matches(log.ToString(), "Not Enough Money").Count);
        Assert.True(Shop.RealGuns[0].IsLocked);
        Assert.False(Shop.guns[0].bought);
        Assert.NotEqual("SOLD", Shop.gunText[0].text);
        Assert.Empty(Social.reports);
        Assert.False(Shop.Dealers[0].bought);
        Assert.False(DealerPart("unLockedProperty").activeSelf);
        Assert.Equal(499, Account.MyMoney);
    }

    [Fact]
    public void BuyProperty()
    {
        // Each variant starts a fresh game because a bought property cannot be bought again.
        foreach (Action buy in new Action[] { () => Shop.BuyProperty(), () => Shop.BuyPropertyOLD() })
        {
            Program.EnterGame();
            Account.MyMoney = 600;
            Assert.True(DealerPart("lockedProperty").activeSelf);
            buy();
            Assert.True(Shop.Dealers[0].bought);
            // 600 less the 500 price leaves 100.
            Assert.Equal("$100", UIManager.Instance.moneyText.text);
            Assert.True(DealerPart("unLockedProperty").activeSelf);
            Assert.False(DealerPart("lockedProperty").activeSelf);
            // The tower and prop are scaled to 0.25 at once; after 3.1 s the prop is 0.025 and the
            // sold sign is 0.05 and visible.
            Assert.Equal(.25f, DealerPart("BuygTower").transform.localScale.x);
            Assert.Equal(.25f, DealerPart("prop").transform.localScale.x);
            // The purchase writes the dealer save file at once.
            Assert.True(File.Exists(Application.persistentDataPath + "/PDealer.poxel"));
            Host.Run(3.1f);
            Assert.Equal(.025f, DealerPart("prop").transform.localScale.x);
            Assert.Equal(.05f, DealerPart("sold").transform.localScale.x);
            Assert.True(DealerPart("sold").activeInHierarchy);
            Account.MyMoney = 600;
            // A second purchase is refused and costs nothing.
            buy();
            Assert.Equal(600, Account.MyMoney);
        }
    }

    [Fact]
    public void DealerLabels()
    {
        Program.EnterGame();
        PropertyDealer d = Shop.Dealers[0];
        Assert.Equal("$500", Field<UnityEngine.UI.Text>(d, "priceUI").text);
        Assert.True(DealerPart("garage1Text").activeSelf);
        Assert.False(DealerPart("garage2Text").activeSelf || DealerPart("parkingText").activeSelf);
        // The fields are changed on the original and then cloned; on the next frame the clone's
        // start-up shows the new price and labels and activates the second garage.
        d.hasGarage1 = false;
        d.hasGarage2 = d.hasParking = true;
        d.price = 7;
        d = UnityEngine.Object.Instantiate(d.gameObject, Vector3.zero, Quaternion.identity).GetComponent<PropertyDealer>();
        Host.RunFrame(.02f);
        Assert.Equal("$7", Field<UnityEngine.UI.Text>(d, "priceUI").text);
        Assert.False(Field<GameObject>(d, "garage1Text").activeSelf);
        Assert.True(Field<GameObject>(d, "garage2Text").activeSelf && Field<GameObject>(d, "parkingText").activeSelf);
        Assert.True(Field<Garage>(d, "garage2").gameObject.activeSelf);
    }

    [Fact]
    public void SaveAndLoad()
    {
        // Both save entry points must restore the same state after a reload.
        foreach (Action save in new Action[] { () => Shop.SaveGameAll(), () => Shop.SaveInventoryAll() })
        {
            Program.EnterGame();
            Account.MyMoney = 700;
            Shop.BuyGun(Shop.guns[0]);
            Shop.BuyProperty();
            Shop.RealGuns[0].ammo = 20;
            Account.MyMoney = 42;
            Shooter.totalGrenades = 4;
            // A parked car is stored by name under the Garage1 preference key.
            Shop.garages[0].parkedCar = GameManager.Instance.lambo;
            save();
            Reload();
            Assert.Equal("$42", UIManager.Instance.moneyText.text);
            Assert.True(Shop.guns[0].bought);
            Assert.False(Shop.guns[1].bought || Shop.RealGuns[0].IsLocked);
            Assert.True(Shop.RealGuns[1].IsLocked);
            // Ammo saved as 20 reads back as 44 after the reload.
            Assert.Equal(44, Shop.RealGuns[0].ammo);
            Assert.Equal("SOLD", Shop.gunText[0].text);
            Assert.Equal(Shop.soldColor, Shop.gunText[0].color);
            Assert.Null(Shop.guns[0].GetComponent<BoxCollider>());
            Assert.True(Shop.Dealers[0].bought);
            Assert.True(DealerPart("unLockedProperty").activeSelf);
            Assert.Equal(4, Shooter.totalGrenades);
            Assert.Equal("lambo", PlayerPrefs.GetString("Garage1"));
            Assert.Equal("", PlayerPrefs.GetString("Garage2"));
        }
    }

    [Fact]
    public void OldSaves()
    {
        Program.EnterGame();
        Account.MyMoney = 42;
        Shop.guns[1].bought = Shop.Dealers[0].bought = true;
        Shop.RealGuns[1].ammo = 5;
        Shop.SaveGameAll();
        Account.MyMoney = 0;
        Shop.guns[1].bought = Shop.Dealers[0].bought = false;
        // Files written by SaveGameAll must load through the old loaders too.
        Shop.LoadDataOld(); Shop.LoadMoneyOld(); Shop.LoadPropertyOld();
        Assert.Equal(42, Account.MyMoney);
        Assert.True(Shop.guns[1].bought && Shop.Dealers[0].bought);
        // RealGuns[1], saved with 5, reads back as 7.
        Assert.Equal(7, Shop.RealGuns[1].ammo);
        Account.MyMoney = 9;
        Shop.guns[1].bought = Shop.Dealers[0].bought = false;
        Shop.guns[0].bought = true;
        // The old savers write files that the reloaded scene's normal start-up reads.
        Shop.SaveDataOld(); Shop.SaveMoneyOld(); Shop.SavePropertyOld();
        Reload();
        Assert.Equal(9, Account.MyMoney);
        Assert.True(Shop.guns[0].bought);
        Assert.False(Shop.guns[1].bought || Shop.Dealers[0].bought);
        Assert.Equal(48 + 12, Shop.RealGuns[0].ammo);
        // Files holding a list of the wrong type make every loader, new or old, throw
        // SerializationException.
        foreach (string f in new[] { "GunSave", "BankSave", "PDealer" })
            using (FileStream s = File.Create(Application.persistentDataPath + "/" + f + ".poxel"))
                new BinaryFormatter().Serialize(s, new System.Collections.Generic.List<int> { 1 });
        foreach (Action load in new Action[] { Shop.LoadData, Shop.LoadDataOld, Shop.LoadMoney, Shop.LoadMoneyOld, Shop.LoadProperty, Shop.LoadPropertyOld })
            Assert.Throws<System.Runtime.Serialization.SerializationException>(load);
    }

    [Fact]
    public void SavedArrayLengths()
    {
        Program.EnterGame();
        PropertyDealer d = Shop.Dealers[0], e = UnityEngine.Object.Instantiate(d.gameObject, Vector3.zero, Quaternion.identity).GetComponent<PropertyDealer>();
        // A gun save with one entry for two guns checks that loading handles shorter arrays.
        using (FileStream f = File.Create(Application.persistentDataPath + "/GunSave.poxel"))
            new BinaryFormatter().Serialize(f, new GunSave { boughtGuns = new[] { true }, ammo = new[] { 5 } });
        foreach (bool old in new[] { false, true })
        {
            // Saves two dealers and loads into one: d takes the first saved value, false, and the
            // extra entry is skipped.
            Shop.Dealers = new[] { d, e };
            e.bought = true;
            d.bought = false;
            Shop.SaveProperty();
            Shop.Dealers = new[] { d };
            d.bought = true;
            if (old) Shop.LoadPropertyOld(); else Shop.LoadProperty();
            Assert.False(d.bought);
            d.bought = true;
            Shop.SaveProperty();
            // Saves one dealer and loads into two: e takes the saved true, and d, past the saved
            // length, keeps its own true.
            Shop.Dealers = new[] { e, d };
            e.bought = false;
            if (old) Shop.LoadPropertyOld(); else Shop.LoadProperty();
            Assert.True(e.bought && d.bought);
            Shop.guns[0].bought = false;
            Shop.guns[1].bought = true;
            if (old) Shop.LoadDataOld(); else Shop.LoadData();
            // Guns past the saved length keep their state. The first gun reads 17 from the saved 5
            // on both loops, so loading sets ammo rather than adding to it.
            Assert.True(Shop.guns[0].bought && Shop.guns[1].bought);
            Assert.Equal(17, Shop.RealGuns[0].ammo);
        }
    }
}
