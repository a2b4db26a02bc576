/*
 * Covers the store and the overview: camera views of trenches and missile positions, buying
 * soldiers, barriers, launchers and specials, pausing, starting level 1 and the cooldown of
 * specials in stock. Tests reach UI through GameManager.panels by index, such as 0 for the
 * overview menu, 1 for the slot markers, 3 for the store, 5 for the specials bar and 8 for the
 * pause menu. Buy joins opening a page, paging and buying into one Play.More call, so its output
 * holds every line printed by that purchase. Game.AddMoney tops up the $1500 start so that dearer
 * items can be bought.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    static GameManager Game
    {
        // Not Camera.main: the store switches the camera off while it is open.
        get { return GameObject.Find("Main Camera").GetComponent<GameManager>(); }
    }

    static Transform Panel(int index)
    {
        // Goes through Game each call, so it reads the GameManager on the named camera as it is at
        // that moment.
        return Game.panels[index].transform;
    }

    static Text Stock(int special)
    {
        // Child special of panel 5 is the special's button, and the Text of its first child shows
        // how many are in stock.
        return Panel(5).GetChild(special).GetChild(0).GetComponent<Text>();
    }

    // Opens a store page, pages to the item and presses Buy.
    static string Buy(string open, int item)
    {
        var commands = new List<string> { open };
        // Repeat with item 0 adds no paging, so the first page is bought.
        commands.AddRange(Enumerable.Repeat("click Store.NextItems", item));
        commands.Add("click Store.BuyButton");
        return Play.More(commands.ToArray());
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        // Compares within 0.01 units, since screen-space and moved positions carry float error.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    static int Count(string name)
    {
        // The root && root test uses Unity's bool conversion, which is false for destroyed
        // objects, so destroyed roots are not counted.
        return Host.Roots.Count(root => root.name == name && root);
    }

    // Two Bombardments cost $5000: more than the $1500 start.
    static void StockTwoBombardments()
    {
        // $1500 plus $3500 is $5000, exactly two bombardments at $2500 each.
        Play.Run("click UIManager.NextButton");
        Game.AddMoney(3500);
        Buy("click Store.AddSpecials", 3);
        Buy("click Store.AddSpecials", 3);
        Assert.Equal("2", Stock(1).text);
    }

    [Fact]
    public void GameStartShowsMoneyAndSoldiersAndLoadsTheAds()
    {
        string output = Play.Run("click UIManager.NextButton", "screen");
        // Cuts the output at the game scene's load, so lines printed by the menu scene can't
        // match. If scene 1 never loads, Substring throws.
        string game = output.Substring(output.IndexOf("Scene 1 loaded"));
        Assert.Contains("Canvas/HUD/Money text \" $1500\"", game);
        Assert.Contains("Canvas/HUD/Soldiers text \"0\"", game);
        Assert.Contains("Interstitial YOUR_AD_UNIT_ID loaded", game);
        Assert.True(game.IndexOf("Banner YOUR_AD_UNIT_ID loaded") >= 0);
        // The banner is loaded before it is hidden.
        Assert.True(game.IndexOf("Banner YOUR_AD_UNIT_ID loaded") < game.IndexOf("Banner YOUR_AD_UNIT_ID hidden"));
    }

    [Fact]
    public void PauseStopsGameTimeUntilEscapeOrContinue()
    {
        // The enemy has moved for 2 seconds before Escape pauses with timeScale 0.
        Play.Run("click UIManager.NextButton", "click GameManager.Play", "wait 2", "key Escape");
        Transform enemy = GameObject.Find("Infantry0").transform;
        Vector3 paused = enemy.position;
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.panels[8].activeSelf);
        Play.More("wait 3");
        Assert.Equal(paused, enemy.position);

        // A second Escape resumes the game, and the enemy moves on toward lower x.
        Play.More("key Escape", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.panels[8].activeSelf);
        Assert.True(enemy.position.x < paused.x);

        // Pauses again so that Continue can be checked as the other way to resume.
        Play.More("key Escape");
        paused = enemy.position;
        Play.More("click GameManager.Continue", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.panels[8].activeSelf);
        Assert.True(enemy.position.x < paused.x);
    }

    [Fact]
    public void TrenchViewsMoveTheCameraPlaceTheMarkersAndComeBack()
    {
        // The second move is refused while the first one runs.
        Play.Run("click UIManager.NextButton", "click GameManager.CameraFollowPosition 1",
            "click GameManager.CameraFollowPosition 2", "wait 3");
        // The camera ends at trench 1's view, not trench 2's.
        Assert.Equal(new Vector3(-32, 7.75f, -20), Camera.main.transform.position);
        Transform trench = GameObject.Find("Trench1").transform;
        Assert.True(Game.panels[1].activeSelf);
        for (int slot = 0; slot < 5; slot++)
        {
            // Each of the five slot markers sits at the screen position of its slot in the trench.
            AssertNear(Camera.main.WorldToScreenPoint(trench.GetChild(slot).position), Panel(1).GetChild(slot).position);
        }
        // While a view is open, child 9 of the overview menu shows, child 7 hides and the specials
        // bar is off. Exiting reverses this.
        Assert.True(Panel(0).GetChild(9).gameObject.activeSelf);
        Assert.False(Panel(0).GetChild(7).gameObject.activeSelf);
        Assert.False(Game.panels[5].activeSelf);

        Play.More("click GameManager.CameraExitEquip", "wait 3");
        Assert.Equal(new Vector3(0, 19, -70), Camera.main.transform.position);
        Assert.False(Game.panels[1].activeSelf);
        Assert.False(Panel(0).GetChild(9).gameObject.activeSelf);
        Assert.True(Panel(0).GetChild(7).gameObject.activeSelf);
        Assert.True(Panel(0).GetChild(8).gameObject.activeSelf);
        Assert.True(Game.panels[5].activeSelf);

        Play.More("click GameManager.CameraFollowMissile 3", "wait 3");
        Assert.Equal(new Vector3(-45, 12, 12), Camera.main.transform.position);
        Assert.True(Game.panels[2].activeSelf);
        // Missile view 3 places its marker over MissilePos1.
        AssertNear(Camera.main.WorldToScreenPoint(GameObject.Find("MissilePos1").transform.position), Panel(2).GetChild(0).position);
        Assert.True(Panel(0).GetChild(9).gameObject.activeSelf);
    }

    [Fact]
    public void BuySoldierPagesTurnsThePreviewAndFillsTheSlot()
    {
        string output = Play.Run("click UIManager.NextButton", "click GameManager.CameraFollowPosition 1", "wait 3",
            "click Store.AddSoldiers 2", "screen");
        // AddSoldiers 2 opens on the first page, priced $150, for slot 2.
        Assert.Contains("Canvas/StorePanel/Store/Description text \"Power   :35\nSpeed   :45", output);
        Assert.Contains("Canvas/StorePanel/BuyButton/Price text \"$150\"", output);
        // BackItems on the first page prints no price, so paging does not go past the start.
        Assert.DoesNotContain("[Price]", Play.More("click Store.BackItems"));
        // Five presses reach the last page at $500. A sixth prints no price and throws nothing,
        // then BackItems shows $400.
        Assert.EndsWith("[Price] $500\n", Play.More(Enumerable.Repeat("click Store.NextItems", 5).ToArray()));
        output = Play.More("click Store.NextItems");
        Assert.DoesNotContain("[Price]", output);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("[Price] $400", Play.More("click Store.BackItems"));
        Transform itemParent = GameObject.Find("ItemParent").transform;
        // Only one preview model is under ItemParent after paging back and forth.
        Assert.Equal(1, itemParent.childCount);

        Play.More("drag 30");
        // A drag of 30 turns the preview -30 degrees about y.
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, -30, 0), itemParent.localRotation) < 0.01f);

        output = Play.More("click Store.BuyButton");
        // Buys the $400 page: $1500 - $400 = $1100. Money is printed before the soldier count.
        Assert.True(output.IndexOf("[Money]  $1100") >= 0);
        Assert.True(output.IndexOf("[Money]  $1100") < output.IndexOf("[Soldiers] 1"));
        Transform slot = GameObject.Find("Trench1").transform.GetChild(2);
        Assert.Equal("Soldier4(Clone)", slot.GetChild(0).name);
        // Buying closes the store and turns the camera back on, with the markers still shown.
        Assert.False(Game.panels[3].activeSelf);
        Assert.True(Game.panels[1].activeSelf);
        Assert.True(Camera.main.enabled);
        Play.More("wait 1");
        // Within a second the soldier stands at its slot's position.
        AssertNear(slot.position, slot.GetChild(0).position);
    }

    [Fact]
    public void SoldierBuyNeedsTheMoneyAndDoneClosesWithoutBuying()
    {
        Play.Run("click UIManager.NextButton", "click GameManager.CameraFollowPosition 0", "wait 3");
        // Three last-page soldiers at $500 each spend the $1500 down to $0. The third is still
        // placed in slot 2.
        Buy("click Store.AddSoldiers 0", 5);
        Buy("click Store.AddSoldiers 1", 5);
        Assert.Contains("[Money]  $0", Buy("click Store.AddSoldiers 2", 5));
        Transform trench = GameObject.Find("Trench0").transform;
        Assert.Equal(1, trench.GetChild(2).childCount);

        // With $0 the first page's $150 soldier is refused: no money line, the store stays open
        // and slot 3 stays empty.
        string output = Buy("click Store.AddSoldiers 3", 0);
        Assert.DoesNotContain("[Money]", output);
        Assert.True(Game.panels[3].activeSelf);
        // Camera.main is null because the store disables the camera while open.
        Assert.Null(Camera.main);
        Assert.Equal(0, trench.GetChild(3).childCount);

        Play.More("click Store.DoneButton");
        Assert.False(Game.panels[3].activeSelf);
        Assert.True(Game.panels[0].activeSelf);
        Assert.True(Game.panels[1].activeSelf);
        Assert.True(Camera.main.enabled);
        Assert.Equal(0, trench.GetChild(3).childCount);
        // Done closes the store with nothing bought, leaving the money at 0.
        Assert.Equal(0, Game.Money);
    }

    [Fact]
    public void BarrierStandsInSlotFourOnTheGround()
    {
        string output = Play.Run("click UIManager.NextButton", "click GameManager.CameraFollowPosition 0", "wait 3",
            "click Store.AddBarriers", "screen", "click Store.BuyButton");
        // The barrier costs $100: $1500 - $100 = $1400.
        Assert.Contains("Canvas/StorePanel/BuyButton/Price text \"$100\"", output);
        Assert.Contains("[Money]  $1400", output);
        Transform slot = GameObject.Find("Trench0").transform.GetChild(4);
        Assert.Equal("Barrier0(Clone)", slot.GetChild(0).name);
        // The barrier sits under slot 4's x and z with y set to 0, on the ground.
        Assert.Equal(new Vector3(slot.position.x, 0, slot.position.z), slot.GetChild(0).position);
    }

    [Fact]
    public void MissileLauncherStandsAtTheMissilePositionReplacingTheOldOne()
    {
        string output = Play.Run("click UIManager.NextButton", "click GameManager.CameraFollowMissile 3", "wait 3",
            "click Store.AddMissiles", "screen", "click Store.BuyButton");
        Assert.Contains("Canvas/StorePanel/BuyButton/Price text \"$1000\"", output);
        // The first launcher costs $1000: $1500 - $1000 = $500.
        Assert.Contains("[Money]  $500", output);
        Transform position = GameObject.Find("MissilePos1").transform;
        Assert.Equal("MissileLauncher0(Clone)", position.GetChild(0).name);
        Assert.Equal(position.position, position.GetChild(0).position);

        // The second launcher costs $1500: more than is left.
        Game.AddMoney(1000);
        Assert.Contains("[Money]  $0", Buy("click Store.AddMissiles", 1));
        // The new launcher takes the place of the old one, so MissilePos1 still has one child.
        Assert.Equal(1, position.childCount);
        Assert.Equal("MissileLauncher1(Clone)", position.GetChild(0).name);
    }

    [Fact]
    public void SpecialsBuyMinesAndStockHelicoptersAndBombardments()
    {
        Play.Run("click UIManager.NextButton");
        // Two mines, three helicopters and a bombardment cost $10000.
        Game.AddMoney(9000);
        Buy("click Store.AddSpecials", 0);
        Assert.Equal(1, Count("Mine(Clone)"));
        Buy("click Store.AddSpecials", 1);
        Assert.Equal(1, Count("RemoteMine(Clone)"));
        // Mines are placed in the scene at once and don't add to any stock count.
        Assert.Equal("0", Stock(0).text);

        Buy("click Store.AddSpecials", 2);
        Buy("click Store.AddSpecials", 2);
        Assert.Equal("2", Stock(0).text);
        // The helicopter count turns pure green only at 3.
        Assert.NotEqual(new Color(0, 1, 0, 1), Stock(0).color);
        Buy("click Store.AddSpecials", 2);
        Assert.Equal("3", Stock(0).text);
        Assert.Equal(new Color(0, 1, 0, 1), Stock(0).color);
        Assert.Contains("[Money]  $500", Buy("click Store.AddSpecials", 3));
        Assert.Equal("1", Stock(1).text);
        Assert.Equal("3", Stock(0).text);
        // Buying a special closes the store and returns to the overview.
        Assert.False(Game.panels[3].activeSelf);
        Assert.True(Game.panels[0].activeSelf);
    }

    [Fact]
    public void PlayStartsLevelOneAndShowsTheSpecialsInStock()
    {
        Play.Run("click UIManager.NextButton");
        // A bombardment costs $2500.
        Game.AddMoney(1000);
        Buy("click Store.AddSpecials", 3);
        string output = Play.More("click GameManager.Play");
        Assert.Contains("[Level] Level :1 ", output);
        Assert.Equal(1, Count("Level1(Clone)"));
        Assert.False(Game.panels[0].activeSelf);
        // Only the bombardment button shows, because nothing is in the helicopter stock.
        Assert.True(Panel(5).GetChild(1).gameObject.activeSelf);
        Assert.False(Panel(5).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void CreateSpecialItemUsesStockAndHidesTheButtonFor20Seconds()
    {
        StockTwoBombardments();
        Play.More("click GameManager.Play");
        GameObject button = Panel(5).GetChild(1).gameObject;
        // Using one takes 1 from the stock, spawns a Bombardment and hides the button.
        Play.More("click GameManager.CreateSpecialItem 1");
        Assert.Equal("1", Stock(1).text);
        Assert.Equal(1, Count("Bombardment(Clone)"));
        Assert.False(button.activeSelf);
        // The button comes back between 19.5 and 20.5 seconds.
        Play.More("wait 19.5");
        Assert.False(button.activeSelf);
        Play.More("wait 1");
        Assert.True(button.activeSelf);

        // When the last one is used, the stock reaches 0 and the button stays hidden after the
        // cooldown.
        Play.More("click GameManager.CreateSpecialItem 1", "wait 21");
        Assert.Equal("0", Stock(1).text);
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void CallSpecialItemUsesStockAndDoesNothingAtZero()
    {
        StockTwoBombardments();
        GameObject label = Stock(1).gameObject;
        // Through the store, using one hides the stock label and turns it red instead of hiding
        // the button.
        Play.More("click Store.CallSpecialItem 1");
        Assert.Equal("1", Stock(1).text);
        Assert.Equal(1, Count("Bombardment(Clone)"));
        Assert.False(label.activeSelf);
        Assert.Equal(new Color(200 / 255f, 0, 0, 1), Stock(1).color);
        Play.More("wait 19.5");
        Assert.False(label.activeSelf);
        Play.More("wait 1");
        Assert.True(label.activeSelf);

        Play.More("click Store.CallSpecialItem 1", "wait 21");
        Assert.Equal("0", Stock(1).text);
        Assert.True(label.activeSelf);
        // A call at zero stock throws nothing, spawns nothing (the count stays at 2) and keeps the
        // label shown.
        string output = Play.More("click Store.CallSpecialItem 1", "wait 1");
        Assert.DoesNotContain("Exception", output);
        Assert.Equal("0", Stock(1).text);
        Assert.True(label.activeSelf);
        Assert.Equal(2, Count("Bombardment(Clone)"));
    }
}
