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
    static Inventory I => Inventory.Instance;
    static Bank B => Bank.Instance;
    static Shooter S => GameManager.Instance.shooter;
    static T F<T>(PropertyDealer d, string n) => (T)typeof(PropertyDealer).GetField(n, (BindingFlags)36).GetValue(d);
    static GameObject G(string n) => F<GameObject>(I.Dealers[0], n);
    static void Reload() { SceneManager.LoadScene(2); Host.RunFrame(.02f); }

    [Fact]
    public void BankMoneyAndTime()
    {
        Program.EnterGame();
        B.CollectMoney(50);
        Assert.Equal("$150", UIManager.Instance.moneyText.text);
        B.DeductMoney(120);
        Assert.Equal(30, B.MyMoney);
        Assert.Equal("$30", UIManager.Instance.moneyText.text);
        string t = B.GetTime();
        Assert.Matches(@"^[A-Z][a-z]{2} {5}\d{1,2}:\d{1,2}$", t);
        Assert.StartsWith(DateTime.Today.DayOfWeek.ToString()[..3], t);
    }

    [Fact]
    public void BuyAmmo()
    {
        Program.EnterGame();
        Weapon g = S.CurrentGun;
        I.BuyAmmo();
        Assert.Equal("12/72", g.bulletCounter.text);
        Assert.Equal("$0", UIManager.Instance.moneyText.text);
        B.MyMoney = 100;
        I.BuyAmmoOld();
        Assert.Equal("12/108", g.bulletCounter.text);
        Assert.Equal(0, B.MyMoney);
    }

    [Fact]
    public void GrenadeAmmo()
    {
        Program.EnterGame();
        Weapon g = S.CurrentGun = I.RealGuns[1];
        foreach (Action buy in new Action[] { I.BuyAmmo, I.BuyAmmoOld })
        {
            B.MyMoney = 100;
            g.loadedBullets = g.ammo = 0;
            g.fakeGrenade.SetActive(false);
            buy();
            Assert.Equal("1/2", g.bulletCounter.text);
            Assert.True(g.fakeGrenade.activeSelf);
            Assert.Equal("$50", UIManager.Instance.moneyText.text);
            g.fakeGrenade.SetActive(false);
            buy();
            Assert.Equal("1/5", g.bulletCounter.text);
            Assert.False(g.fakeGrenade.activeSelf);
            Assert.Equal(0, B.MyMoney);
        }
    }

    [Fact]
    public void BuyGun()
    {
        Program.EnterGame();
        B.MyMoney = 500;
        I.BuyGun(I.guns[0]);
        I.BuyGunOld(I.guns[1]);
        for (int k = 0; k < 2; k++)
        {
            Assert.False(I.RealGuns[k].IsLocked);
            Assert.True(I.guns[k].bought);
            Assert.Equal("SOLD", I.gunText[k].text);
            Assert.Equal(I.soldColor, I.gunText[k].color);
            Assert.Equal(I.guns[k].name, Social.reports[k].id);
        }
        Assert.Equal(0, B.MyMoney);
        Assert.Equal("$0", UIManager.Instance.moneyText.text);
    }

    [Fact]
    public void PriceGates()
    {
        Program.EnterGame();
        var log = new StringWriter();
        TextWriter err = Console.Error;
        Console.SetError(log);
        B.MyMoney = 99;
        I.BuyAmmo(); I.BuyAmmoOld();
        S.CurrentGun = I.RealGuns[1];
        B.MyMoney = 49;
        I.BuyAmmo(); I.BuyAmmoOld();
        B.MyMoney = 199;
        I.BuyGun(I.guns[0]); I.BuyGunOld(I.guns[0]);
        B.MyMoney = 499;
        I.BuyProperty(); I.BuyPropertyOLD();
        Console.SetError(err);
        Assert.Equal(36, I.RealGuns[0].ammo);
        Assert.Equal(3, I.RealGuns[1].ammo);
        Assert.Equal(2, Regex.Matches(log.ToString(), "Not Enough Money").Count);
        Assert.True(I.RealGuns[0].IsLocked);
        Assert.False(I.guns[0].bought);
        Assert.NotEqual("SOLD", I.gunText[0].text);
        Assert.Empty(Social.reports);
        Assert.False(I.Dealers[0].bought);
        Assert.False(G("unLockedProperty").activeSelf);
        Assert.Equal(499, B.MyMoney);
    }

    [Fact]
    public void BuyProperty()
    {
        foreach (Action buy in new Action[] { () => I.BuyProperty(), () => I.BuyPropertyOLD() })
        {
            Program.EnterGame();
            B.MyMoney = 600;
            Assert.True(G("lockedProperty").activeSelf);
            buy();
            Assert.True(I.Dealers[0].bought);
            Assert.Equal("$100", UIManager.Instance.moneyText.text);
            Assert.True(G("unLockedProperty").activeSelf);
            Assert.False(G("lockedProperty").activeSelf);
            Assert.Equal(.25f, G("BuygTower").transform.localScale.x);
            Assert.Equal(.25f, G("prop").transform.localScale.x);
            Assert.True(File.Exists(Application.persistentDataPath + "/PDealer.poxel"));
            Host.Run(3.1f);
            Assert.Equal(.025f, G("prop").transform.localScale.x);
            Assert.Equal(.05f, G("sold").transform.localScale.x);
        }
    }

    [Fact]
    public void DealerLabels()
    {
        Program.EnterGame();
        PropertyDealer d = I.Dealers[0];
        Assert.Equal("$500", F<UnityEngine.UI.Text>(d, "priceUI").text);
        Assert.True(G("garage1Text").activeSelf);
        Assert.False(G("garage2Text").activeSelf || G("parkingText").activeSelf);
        d.hasGarage1 = false;
        d.hasGarage2 = d.hasParking = true;
        d.price = 7;
        d = UnityEngine.Object.Instantiate(d.gameObject, Vector3.zero, Quaternion.identity).GetComponent<PropertyDealer>();
        Host.RunFrame(.02f);
        Assert.Equal("$7", F<UnityEngine.UI.Text>(d, "priceUI").text);
        Assert.False(F<GameObject>(d, "garage1Text").activeSelf);
        Assert.True(F<GameObject>(d, "garage2Text").activeSelf && F<GameObject>(d, "parkingText").activeSelf);
        Assert.True(F<Garage>(d, "garage2").gameObject.activeSelf);
    }

    [Fact]
    public void SaveAndLoad()
    {
        foreach (Action save in new Action[] { () => I.SaveGameAll(), () => I.SaveInventoryAll() })
        {
            Program.EnterGame();
            B.MyMoney = 700;
            I.BuyGun(I.guns[0]);
            I.BuyProperty();
            I.RealGuns[0].ammo = 20;
            B.MyMoney = 42;
            S.totalGrenades = 4;
            I.garages[0].parkedCar = GameManager.Instance.lambo;
            save();
            Reload();
            Assert.Equal(42, B.MyMoney);
            Assert.True(I.guns[0].bought);
            Assert.False(I.guns[1].bought || I.RealGuns[0].IsLocked);
            Assert.True(I.RealGuns[1].IsLocked);
            Assert.Equal(44, I.RealGuns[0].ammo);
            Assert.Equal("SOLD", I.gunText[0].text);
            Assert.Equal(I.soldColor, I.gunText[0].color);
            Assert.Null(I.guns[0].GetComponent<BoxCollider>());
            Assert.True(I.Dealers[0].bought);
            Assert.True(G("unLockedProperty").activeSelf);
            Assert.Equal(4, S.totalGrenades);
            Assert.Equal("lambo", PlayerPrefs.GetString("Garage1"));
            Assert.Equal("", PlayerPrefs.GetString("Garage2"));
        }
    }

    [Fact]
    public void OldSaves()
    {
        Program.EnterGame();
        B.MyMoney = 42;
        I.guns[1].bought = I.Dealers[0].bought = true;
        I.RealGuns[1].ammo = 5;
        I.SaveGameAll();
        B.MyMoney = 0;
        I.guns[1].bought = I.Dealers[0].bought = false;
        I.LoadDataOld(); I.LoadMoneyOld(); I.LoadPropertyOld();
        Assert.Equal(42, B.MyMoney);
        Assert.True(I.guns[1].bought && I.Dealers[0].bought);
        Assert.Equal(7, I.RealGuns[1].ammo);
        B.MyMoney = 9;
        I.guns[1].bought = I.Dealers[0].bought = false;
        I.guns[0].bought = true;
        I.SaveDataOld(); I.SaveMoneyOld(); I.SavePropertyOld();
        Reload();
        Assert.Equal(9, B.MyMoney);
        Assert.True(I.guns[0].bought);
        Assert.False(I.guns[1].bought || I.Dealers[0].bought);
        Assert.Equal(48 + 12, I.RealGuns[0].ammo);
    }

    [Fact]
    public void SavedArrayLengths()
    {
        Program.EnterGame();
        PropertyDealer d = I.Dealers[0], e = UnityEngine.Object.Instantiate(d.gameObject, Vector3.zero, Quaternion.identity).GetComponent<PropertyDealer>();
        using (FileStream f = File.Create(Application.persistentDataPath + "/GunSave.poxel"))
            new BinaryFormatter().Serialize(f, new GunSave { boughtGuns = new[] { true }, ammo = new[] { 5 } });
        foreach (bool old in new[] { false, true })
        {
            I.Dealers = new[] { d, e };
            e.bought = true;
            d.bought = false;
            I.SaveProperty();
            I.Dealers = new[] { d };
            d.bought = true;
            if (old) I.LoadPropertyOld(); else I.LoadProperty();
            Assert.False(d.bought);
            d.bought = true;
            I.SaveProperty();
            I.Dealers = new[] { e, d };
            e.bought = false;
            if (old) I.LoadPropertyOld(); else I.LoadProperty();
            Assert.True(e.bought && d.bought);
            I.guns[0].bought = false;
            I.guns[1].bought = true;
            if (old) I.LoadDataOld(); else I.LoadData();
            Assert.True(I.guns[0].bought && I.guns[1].bought);
            Assert.Equal(17, I.RealGuns[0].ammo);
        }
    }
}
