/*
 * Exercises the armory, the store and coin store, and the energy popup by calling their handlers
 * and asserting on labels, GameManager statics and prefs-backed lock arrays. The unpaid store test
 * makes no UnityPurchasing.PayNextPurchase call and ends with a declined toast and nothing
 * granted. The paid test calls PayNextPurchase before every buy. Energy tests write the last-saved
 * time into prefs as an offset from DateTime.Now. They then read back the countdown text and
 * energy counts to check the refill rate of one energy per five minutes and the cap of ten.
 */
using System;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class ArmoryTests : GameTest
{
    /// <summary>
    /// Opens the menu in the given mode with the armory page shown, starting on the first gun.
    /// </summary>
    static MenuScene OpenArmory(string mode) { return MenuScene.Open(mode, ui => ui.ShowUpgrade()); }

    [Fact]
    public void BuyingAGunThenSelectingItHostsTheMissionForOneEnergy()
    {
        GameManager.currentlevel = 2;
        GameManager.Coins = 3000;
        // The mission scene is registered before the menu opens, so selecting a gun has Mission2
        // to host.
        MissionScene.BuildOn("Mission2");
        MenuScene s = OpenArmory("singleplayer");
        Upgrade a = s.armory;
        Assert.Equal("Gun 0", a.gname.text);
        Assert.Equal("SELECT", a.inbuyrsel.text);
        Assert.Equal(0.1f, a.range.localScale.x, 3);
        a.OnNextGunClick();
        Assert.Equal("Gun 1", a.gname.text);
        Assert.Equal("BUY", a.inbuyrsel.text);
        Assert.Equal("2000", a.guncost.text);
        Assert.Equal("12", a.dam2.text);
        a.OnBuyrSelectClick();
        Assert.Equal("SELECT", a.inbuyrsel.text);
        // Buying gun 1 takes 3000 - 2000 = 1000 coins; the second click selects the gun and spends
        // one energy, from 10 to 9.
        Assert.Equal("1000", a.availablecoins.text);
        a.OnBuyrSelectClick();
        Assert.Equal(1, GameManager.currentweapon);
        Assert.Equal(9, GameManager.energy);
        // A short run is enough for Mission2 to load and spawn the main player.
        Engine.Run(0.04f);
        Assert.Equal("Mission2", SceneManager.GetActiveScene().name);
        Assert.True(PlayerController.mainplayer);
        Assert.True(Clean());
    }

    [Fact]
    public void TooFewCoinsForAGunShowsAToast()
    {
        MenuScene s = OpenArmory("singleplayer");
        s.armory.OnNextGunClick();
        s.armory.OnBuyrSelectClick();
        Assert.Equal("You don't have enough coins", AdsManager.Instance.toast.text);
        Assert.Equal("BUY", s.armory.inbuyrsel.text);
    }

    [Fact]
    public void VideosUnlockAGunThatAsksForThem()
    {
        MenuScene s = OpenArmory("singleplayer");
        // Five clicks, then one more, land on gun 5, which is unlocked by watching videos rather
        // than by paying coins.
        for (int i = 0; i < 5; i++) s.armory.OnNextGunClick();
        s.armory.OnNextGunClick();
        Assert.Equal("Gun 5", s.armory.gname.text);
        Assert.Equal("Watch 3 videos to unlock", s.armory.watchVideosToUnlockText.text);
        s.armory.OnWatchVideoClick();
        s.armory.OnWatchVideoClick();
        Assert.Equal("Watch 1 videos to unlock", s.armory.watchVideosToUnlockText.text);
        s.armory.OnWatchVideoClick();
        Assert.Equal("SELECT", s.armory.inbuyrsel.text);
    }

    [Fact]
    public void SelectingOpensTheLobbyInMultiplayerAndHostsPractise()
    {
        MenuScene s = OpenArmory("multiplayer");
        // In multiplayer, SELECT opens the lobby page instead of hosting a mission.
        s.armory.OnBuyrSelectClick();
        Assert.Equal(Pages.MultiPlayer, s.ui.ShowingPage);
        ModeSelect.selectedmode = "practise";
        MissionScene.BuildOn("PractiseMode");
        s.ui.ShowUpgrade();
        Engine.Run(1f);
        s.armory.OnBuyrSelectClick();
        Engine.Step();
        Assert.Equal("PractiseMode", SceneManager.GetActiveScene().name);
        // Hosting practise mode leaves energy at 10, unlike the single-player mission, which costs
        // one.
        Assert.Equal(10, GameManager.energy);
    }

    [Fact]
    public void LauncherAndHealthBuysAddThreeAndAJacketBuyAddsOne()
    {
        GameManager.Coins = 4000;
        MenuScene s = OpenArmory("singleplayer");
        Upgrade a = s.armory;
        a.OnLaunIcnClick();
        a.OnNextMissileClick();
        Assert.Equal("Launcher 1", a.gname.text);
        a.OnBuyMissileClick();
        // A launcher buy adds three missiles for launcher 1, and the status label shows the new
        // count.
        Assert.Equal("3", a.status.text);
        Assert.Equal(3, GameManager.GetMissiles(1));
        a.OnHealthIcnClick();
        a.OnBuyHealthClick();
        Assert.Equal(3, GameManager.GetHealth(0));
        a.OnJackIcnClick();
        a.OnBuyJacketClick();
        // The three buys together spend all 4000 coins, so the second jacket buy below finds none
        // and the balance stays at zero.
        Assert.Equal(0, GameManager.Coins);
        Assert.Equal("1", a.status.text);
        a.OnBuyJacketClick();
        Assert.Equal(0, GameManager.Coins);
    }

    [Fact]
    public void DraggingTheMouseTurnsTheModel()
    {
        MenuScene s = OpenArmory("singleplayer");
        Transform gun = s.armory.UpgradeWeapon[0].transform;
        Input.mousePressed = true;
        Engine.Step();
        // Angles are zeroed after the press frame, so the measured turn comes only from the drag
        // in the next step.
        gun.eulerAngles = Vector3.zero;
        Input.mousePosition = new Vector3(-40, 0);
        Engine.Step();
        Assert.Equal(19.75f, gun.eulerAngles.y, 2);
    }
}

public class StoreTests : GameTest
{
    [Fact]
    public void EveryPurchaseIsAnsweredUnpaidAndGrantsNothing()
    {
        MenuScene s = MenuScene.Open();
        // The stored price string is shown as the all-guns cost.
        PlayerPrefs.SetString("all_guns", "$2.99");
        s.ui.ShowStore();
        Assert.Equal("BUY", s.store.noads_text.text);
        Assert.Equal("$2.99", s.store.guncost_text.text);
        s.store.OnNoAdsClick();
        s.store.OnGunsPurchaseClick();
        s.store.OnCharactersUnlockClick();
        s.ui.ShowCoinPurchases();
        s.coinStore.OnUltimatePackClick();
        Assert.Equal("Purchase failed: PaymentDeclined", AdsManager.Instance.toast.text);
        Assert.False(AdsManager.AdsRemoved);
        Assert.Equal(0, GameManager.Coins);
        // Every weapon lock is still true after the declined purchases.
        Assert.True(PlayerPrefsX.GetBoolArray("LineOfControlWeapons", true, 10).All(l => l));
    }

    [Fact]
    public void PaidPurchasesGrantTheirProduct()
    {
        MenuScene s = MenuScene.Open();
        s.ui.ShowCoinPurchases();
        // Each PayNextPurchase covers only the next buy, so it is called again before every
        // purchase.
        UnityPurchasing.PayNextPurchase();
        s.coinStore.OnLargepackClick();
        // The large pack grants 30000 coins, and the coin label shows the same amount.
        Assert.Equal(30000, GameManager.Coins);
        Assert.Equal("30000", s.coinStore.coinsavailable.text);
        UnityPurchasing.PayNextPurchase();
        Purchaser.Instance.BuyProductID(6);
        UnityPurchasing.PayNextPurchase();
        s.store.OnGunsPurchaseClick();
        UnityPurchasing.PayNextPurchase();
        s.store.OnCharactersUnlockClick();
        UnityPurchasing.PayNextPurchase();
        Purchaser.Instance.BuyProductID(9);
        Assert.True(AdsManager.AdsRemoved);
        Assert.True(PlayerPrefsX.GetBoolArray("LineOfControlWeapons", true, 10).All(l => !l));
        Assert.True(PlayerPrefsX.GetBoolArray("LineOfGloryCharacetes", true, 5).All(l => !l));
        // After the five paid buys, ads are removed and every weapon, character and level lock in
        // prefs is cleared.
        Assert.True(PlayerPrefsX.GetBoolArray("LineOfGloryLocks", true, 10).All(l => !l));
    }

    [Fact]
    public void FreeVideoAddsCoins()
    {
        MenuScene s = MenuScene.Open();
        s.ui.ShowCoinPurchases();
        s.coinStore.OnFreeVideoClick();
        // One free video adds 500 coins.
        Assert.Equal(500, GameManager.Coins);
        Assert.Equal("500", s.coinStore.coinsavailable.text);
    }
}

public class EnergyPopupTests : GameTest
{
    static void LastSaved(double secondsAgo)
    {
        // The time is stored as DateTime.ToBinary text, shifted back by the given seconds.
        PlayerPrefs.SetString("LineOfGloryLastTime", DateTime.Now.AddSeconds(-secondsAgo).ToBinary().ToString());
    }

    static MenuScene OpenEnergy(int energy, double secondsAgo = 0)
    {
        MenuScene s = MenuScene.Open();
        // Energy and the last-saved time are written into prefs before the popup is shown.
        PlayerPrefs.SetInt("LineOfGloryEnergies", energy);
        LastSaved(secondsAgo);
        s.ui.ShowEnergyPopup();
        return s;
    }

    // The clock is the device's: a second of frames here is a second later on it too.
    static void Wait(double secondsAgo)
    {
        // Moving the saved time further back while a real second passes keeps the prefs and the
        // device clock in step.
        LastSaved(secondsAgo);
        Engine.Run(1f);
    }

    [Fact]
    public void PopupCountsDownToTheNextRefill()
    {
        MenuScene s = OpenEnergy(5, 75);
        Assert.Equal("5/10", s.energy.energylifes.text);
        // The next refill is due 30:00 after the last save, and 75 s have passed, so 30:00 - 1:15
        // = 28:45 remains.
        Assert.Equal("28:45", s.energy.timer.text);
        Assert.True(s.energy.vidbtn.interactable && s.energy.get4btn.interactable);
        // With only five energies, the eight-energy pack is not offered.
        Assert.False(s.energy.get8btn.interactable);
        Wait(76);
        Assert.Equal("28:44", s.energy.timer.text);
    }

    [Fact]
    public void ThirtyMinutesRefillWhileOpenAndFullStopsTheClock()
    {
        MenuScene s = OpenEnergy(2, 1799.5);
        Wait(1800.5);
        // 1800.5 s covers six five-minute periods, so 2 + 6 = 8 while the popup is open.
        Assert.Equal("8/10", s.energy.energylifes.text);
        PlayerPrefs.SetInt("LineOfGloryEnergies", 10);
        Engine.Run(1f);
        Assert.Equal("FULL", s.energy.timer.text);
    }

    [Fact]
    public void EnergyPacksCostCoinsAboveTheirPrice()
    {
        MenuScene s = OpenEnergy(1);
        GameManager.Coins = 10000;
        s.energy.On4EnergyPurchase();
        // 10000 coins are not enough for the four-energy pack, so energy stays at 1.
        Assert.Equal("No Sufficient Cash", AdsManager.Instance.toast.text);
        Assert.Equal(1, GameManager.energy);
        GameManager.Coins = 25002;
        s.energy.On4EnergyPurchase();
        s.energy.On8EnergyPurchase();
        Assert.Equal(10, GameManager.energy);
        // Both packs take 25000 of the 25002 coins; 1 + 4 + 8 = 13 energies would exceed the cap,
        // and 10 is asserted.
        Assert.Equal(2, GameManager.Coins);
    }

    [Fact]
    public void OneEnergyPerFiveMinutesAwayUpToTheCap()
    {
        PlayerPrefs.SetInt("LineOfGloryEnergies", 3);
        LastSaved(23 * 60);
        GameManager.GetTimerEnergies();
        // 23 minutes hold four whole five-minute periods, so 3 + 4 = 7.
        Assert.Equal(7, GameManager.energy);
        LastSaved(600 * 60);
        GameManager.GetTimerEnergies();
        // 600 minutes would add 120 energies, and the count stops at the cap of 10.
        Assert.Equal(10, GameManager.energy);
    }

    [Fact]
    public void VideoGivesTwoEnergies()
    {
        MenuScene s = OpenEnergy(4);
        s.energy.On2EnergyPurchase();
        // A video adds two energies: 4 + 2 = 6.
        Assert.Equal(6, GameManager.energy);
    }
}
