/*
 * Plays scripted scenes of level 1 and level 2 and checks their outcome, such as enemy positions,
 * what trench slots hold, money, the report, game over and the campaign end. Command fragments
 * (Barrier, MissileLauncher, Back and Soldier) are flattened in argument order by Commands.
 * PlayLevel runs them from a fresh start, and each Play.More call then moves game time on from
 * where the last one stopped. Several asserts are therefore checkpoints in one timeline, not
 * independent checks. The lookup helpers find objects by name in the live scene, so they only work
 * while the named object exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Has no camera move of its own, so it buys for whatever trench view is open. In the first
    /// test it follows Soldier(1), which is why trench 1 slot 4 holds one item.
    /// </summary>
    static readonly string[] Barrier = { "click Store.AddBarriers", "click Store.BuyButton" };
    /// <summary>
    /// The 3-second wait lets the camera reach missile view 3 before the store page is opened.
    /// Buying with no NextItems takes the first launcher page.
    /// </summary>
    static readonly string[] MissileLauncher = { "click GameManager.CameraFollowMissile 3", "wait 3", "click Store.AddMissiles", "click Store.BuyButton" };
    /// <summary>
    /// The 2-second wait lets the camera settle back on the overview before the next command, such
    /// as GameManager.Play.
    /// </summary>
    static readonly string[] Back = { "click GameManager.CameraExitEquip", "wait 2" };

    // From the trench's view, buys a store item (3: Power 60, $300, its box reaches the stations) for slot 0.
    static IEnumerable<string> Soldier(int trench, int item = 3)
    {
        yield return "click GameManager.CameraFollowPosition " + trench;
        yield return "wait 2";
        yield return "click Store.AddSoldiers 0";
        // Each NextItems pages one item forward from the first. With the default item 3 there are
        // three presses, and item 0 buys the first page as it stands.
        for (int i = 0; i < item; i++)
        {
            yield return "click Store.NextItems";
        }
        yield return "click Store.BuyButton";
    }

    static string[] Commands(params IEnumerable<string>[] parts)
    {
        // An empty parts array gives an empty command array, so PlayLevel() with no purchases
        // still skips the intro, runs Back and presses Play.
        return parts.SelectMany(part => part).ToArray();
    }

    // Skips the intro, makes the purchases, goes back to the overview and plays level 1.
    static string PlayLevel(params IEnumerable<string>[] purchases)
    {
        // Back runs even when nothing was bought, so every level starts from the overview camera.
        return Play.Run(Commands(new[] { "click UIManager.NextButton" }, Commands(purchases), Back, new[] { "click GameManager.Play" }));
    }

    static float X(string name)
    {
        // GameObject.Find only sees active objects and returns null otherwise, so reading the
        // position of a missing object throws.
        return GameObject.Find(name).transform.position.x;
    }

    static int Held(int trench, int slot)
    {
        // Counts what a slot holds as its child objects. A placed soldier or barrier adds one, and
        // clearing the slot brings it back to 0.
        return Child(GameObject.Find("Trench" + trench).transform, "Slot" + slot).childCount;
    }

    static Transform Child(Transform parent, string name)
    {
        // Searches direct children only, including inactive ones. First throws if no child has the
        // name.
        return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).First(child => child.name == name);
    }

    // A UI object by its path of names under the Canvas, shown or not.
    static Transform Part(string path)
    {
        // The Canvas itself must be active for Find. From there Child can descend into panels that
        // are hidden.
        Transform part = GameObject.Find("Canvas").transform;
        foreach (string name in path.Split('/'))
        {
            part = Child(part, name);
        }
        return part;
    }

    [Fact]
    public void ConvoyShellsTheMannedTrenchesThenDrivesToTheCity()
    {
        // Trench 1 gets a soldier in slot 0 and a barrier in slot 4, and trench 2 gets a soldier
        // in slot 0, so there are two soldiers in all.
        PlayLevel(Soldier(1), Barrier, Soldier(2));
        Play.More("wait 100");
        float panzerX = X("Panzer");
        Assert.InRange(panzerX, 58, 65);
        Assert.True(X("Tank") > 50);
        Assert.Equal(1, Held(2, 0));

        string panzerFired = Play.More("wait 25");
        // The panzer holds still while it fires, while the tank keeps driving into the 40 to 49
        // range.
        Assert.Equal(panzerX, X("Panzer"));
        float tankX = X("Tank");
        Assert.InRange(tankX, 40, 49);
        // The soldier count drops from 2 to 1 once the panzer's shot clears trench 2.
        Assert.Contains("[Soldiers] 1", panzerFired);
        Assert.Equal(0, Held(2, 0));
        Assert.Equal(1, Held(1, 0));
        Assert.Equal(1, Held(1, 4));

        string tankFired = Play.More("wait 15");
        // The tank's shot clears both the soldier and the barrier of trench 1, leaving 0 soldiers.
        Assert.Contains("[Soldiers] 0", tankFired);
        Assert.Equal(0, Held(1, 0));
        Assert.Equal(0, Held(1, 4));
        Assert.True(X("Tank") < tankX && X("Panzer") < panzerX);

        // The lone enemy of lane 0 brought 40; the tank adds its 200.
        string city = Play.More("wait 70");
        Assert.Contains("Total Health :240", city);
    }

    [Fact]
    public void BombCarExplodesAtItsStationAndClearsTheTrench()
    {
        // Item 0 buys the first soldier page for trench 0, then the barrier goes into trench 0
        // slot 4.
        PlayLevel(Soldier(0, 0), Barrier);
        Play.More("wait 25");
        Assert.True(X("BombCar") > -18);
        Assert.Equal(1, Held(0, 0));
        Assert.Equal(1, Held(0, 4));

        Play.More("wait 3");
        Transform car = GameObject.Find("BombCar").transform;
        // The car stops exactly at x = -18, the station checked after 28 seconds in all.
        Assert.Equal(-18, car.position.x);
        // On exploding, the wreck and the explosion are shown and the model is hidden.
        Assert.True(Child(car, "Wreck").gameObject.activeSelf && car.GetComponent<BombCar>().explosion.activeSelf);
        Assert.False(Child(car, "Model").gameObject.activeSelf);
        Assert.Equal(0, Held(0, 0));
        Assert.Equal(0, Held(0, 4));

        Play.More("wait 5");
        // The car object is gone from the scene within five more seconds.
        Assert.Null(GameObject.Find("BombCar"));
    }

    [Fact]
    public void BombCarClearsATrenchHeldOnlyPastSlotZero()
    {
        // Only opens trench 0's view without buying a soldier, so the barrier in slot 4 is all the
        // trench holds.
        PlayLevel(new[] { "click GameManager.CameraFollowPosition 0", "wait 2" }, Barrier);
        Play.More("wait 35");
        Assert.Null(GameObject.Find("BombCar"));
        Assert.Equal(0, Held(0, 4));
    }

    [Fact]
    public void DestroyingTheTankWinsTheLevelAndTheReportFollows()
    {
        PlayLevel(Soldier(1), Soldier(2));
        // The first kills pay for the launcher.
        Play.More("wait 8");
        // Bought mid-level, 8 seconds in, then Back returns the camera to the overview.
        Play.More(Commands(MissileLauncher, Back));
        string won = Play.More("wait 163");
        Assert.Equal("Untagged", GameObject.Find("Tank").tag);
        GameObject panzer = GameObject.Find("Panzer");
        // A fleeing panzer loses both its tag and its MilitaryVehicle component.
        Assert.True(panzer.tag == "Untagged" && panzer.GetComponent<MilitaryVehicle>() == null);
        // $300 left: +750 for the tank, then +500 for the panzer that flees.
        Assert.Contains("[Money]  $1050", won);
        Assert.Contains("[Money]  $1550", won);
        float fleeing = X("Infantry0");
        Assert.True(fleeing > -25);
        // When the win money is paid, the report is not shown yet.
        Assert.Null(GameObject.Find("Report"));

        // The screen command prints the UI, so report texts and images can be matched as lines.
        string report = Play.More("wait 7") + Play.More("screen");
        Assert.True(X("Infantry0") > fleeing);
        Assert.Contains("ReportText text \"For Press and Public;", report);
        Assert.Contains("attack;\n1 tank destroyed\n4 terrorists killed\nMany ammunition", report);
        Assert.DoesNotContain("humvee", report);
        Assert.DoesNotContain("bomb vehicle", report);
        // Score 13 against preemptiveScore 16: above 75%.
        Assert.Contains("Canvas/Report/Sheet/Bonus text \"$300\nBonus\"", report);
        Assert.Contains("Canvas/Report/Sheet/Medal300 image Medal300", report);
        Assert.DoesNotContain("Medal200", report);
        Assert.Contains("Canvas/Report/Sheet/Rank image Rank1", report);
        Assert.Contains("[Money]  $1850", report);
    }

    [Fact]
    public void LevelIsWonOnceWhenTankAndPanzerFallInTheSameBlast()
    {
        // Starts level 1 with no defenses at all.
        PlayLevel();
        LevelManager level = GameObject.Find("Level1(Clone)").GetComponent<LevelManager>();
        // Both counters are set to 1 right after the level starts, before any time passes.
        level.TankNumber = 1;
        level.PanzerNumber = 1;
        Play.More("wait 15");
        // currentLevel is 2, not 3, so the win was counted once even though both vehicles fell
        // together.
        Assert.Equal(2, Camera.main.GetComponent<GameManager>().currentLevel);
        // $1500, +750 and +500 for the kills, +1000 for the two vehicles that flee, one $200 bonus.
        Assert.Equal(" $3950", GameObject.Find("Money").GetComponent<Text>().text);
    }

    [Fact]
    public void CityHealthAtTwoHundredEndsTheGame()
    {
        // With no defenses, lone enemies reach the city without being stopped.
        PlayLevel();
        Play.More("wait 150");
        // At 150 seconds the health bar is 120 wide and there is no game over yet.
        Assert.Contains("Canvas/HUD/CityHealth image none (120, 33.8)", Play.More("screen"));
        Assert.Null(GameObject.Find("GameOver"));

        string lost = Play.More("wait 50") + Play.More("screen");
        Assert.Contains("Total Health :320", lost);
        Assert.Contains("Canvas/HUD/CityHealth image none (200, 33.8)", lost);
        Assert.Contains("Canvas/GameOver/Sheet/Rank image Rank1", lost);
        // Game over sets timeScale to 0, so Escort1 does not move during the next 5 seconds.
        Assert.Equal(0, Time.timeScale);
        float escort = X("Escort1");
        Play.More("wait 5");
        Assert.Equal(escort, X("Escort1"));
    }

    [Fact]
    public void NextLevelStartsLevelTwoAndTheLastOneEndsTheCampaign()
    {
        // A soldier in each of trenches 0, 1 and 2. Level 1 then ends within 100 seconds with the
        // $200 bonus and Medal200.
        PlayLevel(Soldier(0), Soldier(1), Soldier(2));
        string first = Play.More("wait 100");
        Assert.Contains("[Bonus] $200", first);
        Assert.True(Part("Report/Sheet/Medal200").gameObject.activeSelf);

        Play.More("click GameManager.NextLevel");
        // NextLevel removes the level 1 instance and clears the report's texts, medal and rank
        // before the overview returns.
        Assert.Null(GameObject.Find("Level1(Clone)"));
        Assert.Null(GameObject.Find("Report"));
        Assert.Equal("", Part("Report/Sheet/ReportText").GetComponent<Text>().text);
        Assert.Equal("", Part("Report/Sheet/Bonus").GetComponent<Text>().text);
        Assert.False(Part("Report/Sheet/Medal200").gameObject.activeSelf);
        Assert.False(Part("Report/Sheet/Rank").GetComponent<Image>().enabled);
        Assert.NotNull(GameObject.Find("PlayButton"));

        // Play now starts level 2 and hides the ActionMenu.
        Assert.Contains("[Level] Level :2 ", Play.More("click GameManager.Play"));
        Assert.NotNull(GameObject.Find("Level2(Clone)"));
        Assert.Null(GameObject.Find("ActionMenu"));

        Play.More("wait 118");
        Assert.NotNull(GameObject.Find("Report"));
        // NextLevel after the last level shows the CampaignEnd sheet instead of starting another
        // level.
        string end = Play.More("click GameManager.NextLevel") + Play.More("screen");
        Assert.Contains("Canvas/CampaignEnd/Sheet/Rank image Rank2", end);
        Assert.Null(GameObject.Find("Report"));
    }

    [Fact]
    public void TryAgainStartsAfreshAndMainMenuLeavesTheGame()
    {
        PlayLevel(MissileLauncher);
        // The launcher wins level 1; level 2's lone enemies bring city health to 240.
        Play.More("wait 170", "click GameManager.NextLevel", "click GameManager.Play", "wait 140");
        Assert.NotNull(GameObject.Find("GameOver"));
        Assert.Equal(2, Camera.main.GetComponent<GameManager>().currentLevel);

        // TryAgain reloads scene 1. This restores timeScale 1, the $1500 start and level 1, and
        // removes the bought launcher from MissilePos1.
        Assert.Contains("Scene 1 loaded", Play.More("click GameManager.TryAgain"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(" $1500", GameObject.Find("Money").GetComponent<Text>().text);
        Assert.Equal(1, Camera.main.GetComponent<GameManager>().currentLevel);
        Assert.Equal(0, GameObject.Find("MissilePos1").transform.childCount);
        Assert.Null(GameObject.Find("GameOver"));
        Assert.Contains("[Level] Level :1 ", Play.More("click GameManager.Play", "wait 2"));
        // Infantry0 has moved within 2 seconds, so level 1 really runs again.
        Assert.True(X("Infantry0") < 79);

        // Escape pauses first; GoMainMenu still loads scene 0 and sets timeScale back to 1.
        string menu = Play.More("key Escape", "click GameManager.GoMainMenu");
        Assert.Contains("Scene 0 loaded", menu);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("MainMenu"));
    }
}
