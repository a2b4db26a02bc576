using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 16, 17 and 20 to 23: soldiers, lone enemies, the missile launcher, the helicopter, the
/// bombardment and the mines, each played through level 1 from the player's commands.
/// </summary>
public class BattleTests
{
    static readonly string[] EnterGame = { "click UIManager.NextButton" };
    static readonly string[] StartLevel = { "click GameManager.Play" };
    static readonly string[] MissileAtPosition1 = MissileAt(3);

    static string[] MissileAt(int position)
    {
        return new[]
        {
            "click GameManager.CameraFollowMissile " + position, "wait 3", "click Store.AddMissiles", "click Store.BuyButton",
            "click GameManager.CameraExitEquip", "wait 3",
        };
    }

    static string[] Soldier(int trench, int slot, int item)
    {
        var commands = new List<string> { "click GameManager.CameraFollowPosition " + trench, "wait 3", "click Store.AddSoldiers " + slot };
        commands.AddRange(Enumerable.Repeat("click Store.NextItems", item));
        commands.AddRange(new[] { "click Store.BuyButton", "click GameManager.CameraExitEquip", "wait 3" });
        return commands.ToArray();
    }

    static string[] Special(int item)
    {
        var commands = new List<string> { "click Store.AddSpecials" };
        commands.AddRange(Enumerable.Repeat("click Store.NextItems", item));
        commands.Add("click Store.BuyButton");
        return commands.ToArray();
    }

    static string[] Commands(params object[] parts)
    {
        return parts.SelectMany(part => part as string[] ?? new[] { (string)part }).ToArray();
    }

    // A tap on the screen point where the ground at (x, 0, z) is seen.
    static string TapGround(float x, float z)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
        return "tap " + (int)point.x + " " + (int)point.y;
    }

    const string SkyTap = "tap 640 719";

    static string[] Money(string output)
    {
        return output.Split('\n').Where(line => line.StartsWith("[Money]")).Select(line => line.Substring(8).TrimEnd('\r')).ToArray();
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    static bool Dead(string enemy)
    {
        return Find(enemy).GetComponent<EnemyMilis>().health <= 0 && Find(enemy).tag == "Untagged";
    }

    static string Report()
    {
        return Find("ReportText").GetComponent<Text>().text;
    }

    [Fact]
    public void SoldierShootsTheEnemiesInItsLaneBoxUntilTheyDie()
    {
        // Soldier 0 in trench 1 scans x -30 to 80 around z -20: Infantry1 and later Escort1.
        string output = Play.Run(Commands(EnterGame, Soldier(1, 0, 0), StartLevel, "wait 95"));

        Assert.Contains("Enemy Detected", output);
        Assert.True(Dead("Infantry1") && Dead("Escort1"));
        Assert.Equal(new[] { " $1350", " $1450", " $1550" }, Money(output));
        foreach (string other in new[] { "Infantry0", "Infantry2" })
        {
            Assert.Equal(20, Find(other).GetComponent<EnemyMilis>().health);
            Assert.Equal("Enemy", Find(other).tag);
        }
    }

    [Fact]
    public void SoldierShootsTheBombCarAndTheWonLevelReportsIt()
    {
        // Soldier 3 in trench 0 (x -30 to 120 at z -43); the launcher at MissilePos1 wins the level.
        string output = Play.Run(Commands(EnterGame, Soldier(0, 0, 3), MissileAtPosition1, StartLevel, "wait 20"));

        Assert.Contains("bomb Detected", output);
        Assert.Equal(new[] { " $1200", " $200", " $300", " $550" }, Money(output));
        // Shot down before its station at x -18, so trench 0 keeps its soldier; the wreck blows up
        // and is removed.
        Assert.Null(Find("BombCar"));
        Assert.Equal(1, Find("Trench0").transform.GetChild(0).childCount);

        Play.More("wait 150");
        Assert.Contains("\n1 bomb vehicle destroyed\n", Report());
    }

    [Fact]
    public void SoldierScansOnWhenTheCarItShootsIsRemovedBetweenShots()
    {
        // Soldier 5 (the slowest shot) fights the bomb car; the remote mine at x 10 kills the car,
        // and its wreck is removed while the soldier waits for its next shot.
        string output = Play.Run(Commands(EnterGame, Soldier(0, 0, 5), Special(1)));
        output += Play.More(Commands(TapGround(10, -43), StartLevel, "wait 20", "click Mine.TriggerbyPressing", "wait 20"));

        Assert.Contains("bomb Detected", output);
        Assert.Null(Find("BombCar"));
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("Enemy scanning", Play.More("wait 6"));
    }

    [Fact]
    public void LoneEnemyKillsOneSoldierOfItsMannedTrenchThenRaisesCityHealth()
    {
        // Soldier 0 in trench 2 scans x -30 to 60: Infantry2's station (62 to 70) is out of its reach.
        string output = Play.Run(Commands(EnterGame, Soldier(2, 0, 0), StartLevel, "wait 70"));

        int firing = output.IndexOf("sona geldi");
        Assert.True(firing >= 0 && firing < output.IndexOf("[Soldiers] 0"));
        Assert.Equal("0", Find("Soldiers").GetComponent<Text>().text);
        Assert.Equal(0, Find("Trench2").transform.GetChild(0).childCount);
        Transform infantry = Find("Infantry2").transform;
        Assert.Equal(20, infantry.GetComponent<EnemyMilis>().health);

        // The unguarded Infantry0 and Infantry1 have brought the city to 80 by then.
        RectTransform cityHealth = (RectTransform)Find("CityHealth").transform;
        Play.More("wait 88");
        Assert.True(infantry.position.x > -20);
        Assert.Equal(80, cityHealth.sizeDelta.x);
        Play.More("wait 12");
        Assert.True(infantry.position.x <= -20);
        Assert.Equal(120, cityHealth.sizeDelta.x);
    }

    [Fact]
    public void LoneEnemyKillsOnlyTheFirstSoldierOfItsTrench()
    {
        string output = Play.Run(Commands(EnterGame, Soldier(2, 0, 0), Soldier(2, 1, 0), StartLevel, "wait 70"));

        Assert.Contains("[Soldiers] 2", output);
        Assert.Equal("1", Find("Soldiers").GetComponent<Text>().text);
        Assert.Equal(0, Find("Trench2").transform.GetChild(0).childCount);
        Assert.Equal("YpgMilis", Find("Trench2").transform.GetChild(1).GetChild(0).tag);
    }

    [Fact]
    public void MissileLauncherTurnsFiresAndItsBlastDestroysTheTank()
    {
        string output = Play.Run(Commands(EnterGame, MissileAtPosition1, StartLevel, "wait 155"));

        Missile launcher = Find("MissilePos1").transform.GetChild(0).GetComponent<Missile>();
        Transform tank = Find("Tank").transform;
        Assert.Contains("Düşman bulundu", output);
        Vector3 toTank = tank.position - launcher.turret.position;
        Assert.True(Quaternion.Angle(launcher.turret.rotation, Quaternion.LookRotation(new Vector3(toTank.x, 0, toTank.z))) < 3);
        Assert.Equal("Untagged", tank.tag);
        Assert.True(tank.GetChild(1).gameObject.activeSelf);
        // Escort1 is within the blast's radius 8, Escort2 in the next lane is not.
        Assert.True(Dead("Escort1"));
        Assert.Equal(20, Find("Escort2").GetComponent<EnemyMilis>().health);
        // Tank +750, Escort1 +100, then the fleeing panzer +500.
        Assert.Equal(new[] { " $500", " $1250", " $1350", " $1850" }, Money(output));

        Play.More("wait 12");
        Assert.Contains("\n1 tank destroyed\n", Report());
        // The bomb car blew up at its station: that is not counted.
        Assert.DoesNotContain("bomb vehicle", Report());
    }

    [Fact]
    public void MissileShotEndsAtTheLastSpotOfATargetRemovedInFlight()
    {
        // The soldier in trench 0 shoots the bomb car while MissilePos2's rocket flies at it, and the
        // wreck is removed before the rocket arrives.
        string output = Play.Run(Commands(EnterGame, Soldier(0, 0, 0), MissileAt(4), "wait 1", StartLevel, "wait 35"));

        Missile launcher = Find("MissilePos2").transform.GetChild(0).GetComponent<Missile>();
        Assert.Null(Find("BombCar"));
        Assert.DoesNotContain("Exception", output);
        Assert.Equal(new Vector3(-0.7592697f, 0.5535946f, -1.140438f), launcher.rocket.localPosition);
        Assert.Equal(0, launcher.smoke.emission.rate.constant);
        Assert.Contains("Düşmanlar taranıyor", Play.More("wait 10"));
    }

    [Fact]
    public void HelicopterStrikesATappedVehicleThenFliesOffAndIsRemoved()
    {
        Play.Run(EnterGame);
        // The helicopter costs $2000.
        Camera.main.GetComponent<GameManager>().AddMoney(500);
        string output = Play.More(Commands(Special(2), StartLevel, "wait 80", "click GameManager.CreateSpecialItem 0", "wait 0.5"));

        Helicopter helicopter = Find("Helicopter(Clone)").GetComponent<Helicopter>();
        Assert.Equal("Canvas", helicopter.description.parent.name);
        Assert.Equal(0, helicopter.description.localPosition.x);
        Play.More("wait 0.75");
        Assert.Equal(700, helicopter.description.localPosition.x);

        Transform panzer = Find("Panzer").transform;
        output += Play.More("tap Panzer", "wait 4");
        Assert.Contains("TARGET (vehicle)", output);
        Assert.True(helicopter.description == null);
        Assert.Equal(50, ((RectTransform)helicopter.crosshair).sizeDelta.x);
        Assert.True(Vector3.Distance(helicopter.crosshair.position, Camera.main.WorldToScreenPoint(panzer.position)) < 5);
        Play.More("wait 3");
        Assert.True(helicopter.rocket.gameObject.activeSelf && helicopter.rocket2.gameObject.activeSelf);

        output += Play.More("wait 5");
        Assert.Equal("Untagged", panzer.tag);
        Assert.True(panzer.GetChild(1).gameObject.activeSelf);
        Assert.True(Dead("Escort2"));
        Assert.False(Find("Tank").transform.GetChild(1).gameObject.activeSelf);
        Assert.True(helicopter.crosshair == null);
        // Panzer +500, Escort2 +100, then the fleeing tank +500.
        Assert.Equal(new[] { " $0", " $500", " $600", " $1100" }, Money(output));

        Play.More("wait 10");
        Assert.True(Find("Helicopter(Clone)") == null);
    }

    [Fact]
    public void HelicopterStrikeEndsAtTheLastSpotOfACarRemovedInFlight()
    {
        Play.Run(EnterGame);
        // The helicopter costs $2000.
        Camera.main.GetComponent<GameManager>().AddMoney(500);
        // The car blows up at its station and is removed while the rockets fly at it.
        string output = Play.More(Commands(Special(2), StartLevel, "wait 24", "click GameManager.CreateSpecialItem 0", "wait 0.1", "tap BombCar", "wait 20"));

        Assert.Contains("TARGET (vehicle)", output);
        Assert.DoesNotContain("Exception", output);
        Assert.True(Find("Crosshair") == null && Find("Rocket") == null && Find("Rocket2") == null);
    }

    [Fact]
    public void HelicopterStrikesATappedGroundPoint()
    {
        Play.Run(EnterGame);
        // The helicopter costs $2000.
        Camera.main.GetComponent<GameManager>().AddMoney(500);
        Play.More(Commands(Special(2), StartLevel, "wait 25", "click GameManager.CreateSpecialItem 0", "wait 1"));

        Helicopter helicopter = Find("Helicopter(Clone)").GetComponent<Helicopter>();
        Vector3 start = helicopter.transform.position;
        // A tap on the sky hits nothing: the hint stays and the helicopter waits for the next tap.
        Play.More(SkyTap, "wait 2");
        Assert.True(helicopter.description != null);
        Assert.Equal(start, helicopter.transform.position);

        Vector3 ground = Find("Infantry1").transform.position + new Vector3(-6, 0, 0);
        string output = Play.More(TapGround(ground.x, ground.z), "wait 10");

        Assert.DoesNotContain("TARGET (vehicle)", output);
        Assert.True(helicopter.explosion.gameObject.activeSelf);
        Assert.True(Vector3.Distance(helicopter.explosion.position, ground) < 0.5f);
        Assert.True(Dead("Infantry1"));
        Assert.Equal(20, Find("Infantry0").GetComponent<EnemyMilis>().health);
        Assert.Equal(20, Find("Infantry2").GetComponent<EnemyMilis>().health);
        Assert.Equal(new[] { " $100" }, Money(output));
    }

    [Fact]
    public void BombardmentDropsThreeBombsOnTheTappedPointThenIsRemoved()
    {
        Play.Run(EnterGame);
        // The bombardment costs $2500.
        Camera.main.GetComponent<GameManager>().AddMoney(1000);
        Play.More(Commands(Special(3), StartLevel, "wait 25", "click GameManager.CreateSpecialItem 1", "wait 1"));

        GameObject strike = Find("Bombardment(Clone)");
        Bombardment bombardment = strike.GetComponent<Bombardment>();
        Vector3 ground = Find("Infantry1").transform.position + new Vector3(-6, 0, 0);
        string output = Play.More(TapGround(ground.x, ground.z), "wait 1");

        Assert.True(Vector3.Distance(strike.transform.position, ground) < 0.5f);
        Assert.Equal("Canvas", bombardment.crosshair.parent.name);
        Assert.Equal(50, ((RectTransform)bombardment.crosshair).sizeDelta.x);
        Assert.False(bombardment.childTransforms[0].gameObject.activeSelf);

        output += Play.More("wait 9");
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(strike.transform.position.x - 4 + 4 * i, bombardment.childTransforms[i].position.x, 3);
            Assert.Equal(0, bombardment.childTransforms[i].position.y);
        }
        Assert.True(Dead("Infantry1"));
        Assert.Equal(new[] { " $100" }, Money(output));

        Play.More("wait 3");
        Assert.True(strike == null);
    }

    [Fact]
    public void RemoteMineBlowsOnItsTriggerAndContactMineOnAnEnemy()
    {
        string output = Play.Run(Commands(EnterGame, Special(1)));
        // A tap on the sky places nothing; the next tap is waited for.
        output += Play.More(SkyTap, TapGround(30, -20));
        Mine remote = Find("RemoteMine(Clone)").GetComponent<Mine>();
        Assert.Equal(30, remote.transform.position.x, 0);
        Assert.Equal("SpecialBar", remote.triggerButton.parent.name);
        output += Play.More(Special(0));
        output += Play.More(TapGround(30, 0), "click GameManager.Play", "wait 60");

        // Infantry1 walks along z -20 toward the remote mine at x 30.
        Assert.True(Find("Infantry1").transform.position.x > 31.5f);
        output += Play.More("click Mine.TriggerbyPressing", "wait 1.4");
        Assert.True(remote.triggerButton == null);
        Assert.False(remote.explosion.gameObject.activeSelf);
        Assert.False(Dead("Infantry1"));
        output += Play.More("wait 0.2");
        Assert.True(remote.explosion.gameObject.activeSelf);
        Assert.True(Dead("Infantry1"));

        // Infantry2 walks along z 0 into the contact mine.
        Mine contact = Find("Mine(Clone)").GetComponent<Mine>();
        Assert.False(contact.explosion.gameObject.activeSelf);
        output += Play.More("wait 3");
        Assert.True(contact.explosion.gameObject.activeSelf);
        Assert.True(Dead("Infantry2"));
        Assert.Equal(new[] { " $500", " $0", " $100", " $200" }, Money(output));
    }
}
