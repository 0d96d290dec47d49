/*
 * Drives the desktop scene with scripted input and checks power states, the start menu and clock,
 * windows and the taskbar, the work screen's earnings and upgrades, and the market's buy, install
 * and delete flow. Commands go through the inherited Play, and results are read back by path.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DesktopTests : PlayTest
{
    [Fact]
    public void PowerBootsSleepsWakesAndShutsDownAfterFiveSeconds()
    {
        // Sleep is clicked once before the menu opens, which gives the "not on screen" line
        // instead of a scene change.
        string output = Play("click Start", "click Sleep", "click Menu", "click Sleep", "click WakeUp", "click Menu", "click ShutDown", "wait 4.8");

        Assert.Equal(new[] { "scene: OS", "Sleep is not on screen", "scene: Sleeping", "scene: OS", "scene: Exiting" }, Lines(output));
        // ShutDown came 4.8 s ago, so 0.4 s more passes the 5 s mark, and Host.Run then returns
        // false.
        Assert.False(Host.Run("wait 0.4"));
    }

    [Fact]
    public void StartMenuTogglesAndClockShowsNow()
    {
        Play("click Start", "click Menu");
        Assert.NotNull(Host.Find("StartMenu/ShutDown"));
        Assert.NotNull(Host.Find("StartMenu/Sleep"));

        Play("click Menu");
        Assert.Null(Host.Find("StartMenu"));

        // The first three of the four parts are read as hours, minutes and seconds, so 14:05:30
        // gives 50730 s, which must trail the current time by 0 to 2 s.
        int[] time = Text("Time").Split(':').Select(int.Parse).ToArray();
        Assert.Equal(4, time.Length);
        Assert.InRange(System.DateTime.Now.TimeOfDay.TotalSeconds - (time[0] * 3600 + time[1] * 60 + time[2]), 0, 2);
        Assert.Equal(System.DateTime.Now.ToString("dd.MM.yyyy"), Text("Date"));
    }

    [Fact]
    public void WindowsOpenOnceMinimiseRestoreDragAndClose()
    {
        Play("click Start", "click Work", "click Work", "click Market");
        Assert.Null(Host.Find("WorkWindow:2"));
        // Taskbar entries sit 25 apart: the first at x 45, the next at 70.
        Assert.Equal(45, At("Task").x);
        Assert.Equal("WorkIcon", Get<Image>("Task").sprite.name);
        Assert.Equal(70, At("Task:2").x);

        Play("click Task");
        Assert.Null(Host.Find("WorkWindow"));
        Play("click Task");
        Transform desktop = Host.Find("Desktop").transform;
        Assert.Equal("WorkWindow(Clone)", desktop.GetChild(desktop.childCount - 1).name);

        Play("down WorkWindow/Title", "mouse 100 0", "up WorkWindow/Title", "mouse 300 0");
        Assert.Equal(-300, At("WorkWindow").x);

        Play("click MarketWindow/Close");
        Assert.Null(Host.Find("MarketWindow"));
        Assert.Null(Host.Find("Task:2"));

        // With the pointer on the first entry, Mouse1 closes Work, so Market moves into the slot
        // at 45 with its own icon.
        Play("click Market", "enter Task", "key Mouse1");
        Assert.Null(Host.Find("WorkWindow"));
        Assert.Equal(45, At("Task").x);
        Assert.Equal("MarketIcon", Get<Image>("Task").sprite.name);
    }

    [Fact]
    public void WorkEarnsUpgradesAndQuitsOnSpace()
    {
        Play("click Start", "click Work");
        Play(Repeat("click WorkButton", 3));
        // Each click earns one cent: 3 clicks give $0.03, and 100 give $1.00.
        Assert.Equal("$0.03", Text("Balance"));

        string label = Text("UpgradeClick");
        Play("click UpgradeClick");
        Assert.Equal(label, Text("UpgradeClick"));

        Play(Repeat("click WorkButton", 97));
        Assert.Equal("$1.00", Text("Balance"));

        // The income upgrade takes the whole $1.00, and one second later a cent has come in.
        Play("click UpgradeIncome");
        Assert.Equal("$0.00", Text("Balance"));
        Assert.Equal("Увеличить доход до\n0.05 к/с\nСтоимость: $2", Text("UpgradeIncome"));
        Play("wait 1");
        Assert.Equal("$0.01", Text("Balance"));

        // After Ctrl+Shift+D the later tests count their costs down from 1,000,000; here the first
        // click upgrade costs 1.
        Play("key LeftControl", "key LeftShift", "key D", "click UpgradeClick");
        Assert.Equal(999999, Balance);
        Assert.Equal("Улучшить нажатие до 0.05\nСтоимость: $5", Text("UpgradeClick"));

        Assert.Equal("quit", Play("key Space").Trim());
    }

    [Fact]
    public void BalanceShowsFewerDecimalsAsTheClickGrows()
    {
        Play("click Start", "click Work", "key LeftControl", "key LeftShift", "key D");
        Play(Repeat("click UpgradeClick", 3));
        // Three upgrades cost 16 in all, and the balance shows a group separator and one decimal;
        // after four more upgrades and a click it shows neither.
        Assert.Equal("$999,984.0", Text("Balance"));

        Play(Repeat("click UpgradeClick", 4));
        Play("click WorkButton");
        Assert.Equal("$999785", Text("Balance"));
    }

    [Fact]
    public void UpgradeLadderStopsBeforeItsEnd()
    {
        Play("click Start", "click Work", "key LeftControl", "key LeftShift", "key D");
        Play(Repeat("click UpgradeClick", 14));

        Assert.Equal(1000000 - 43416, Balance);
        Assert.Equal(1000, UnityEngine.Object.FindFirstObjectByType<WorkScript>().GetClickUpgradeClass().Current);
    }

    [Fact]
    public void MarketBuysInstallsDeletesAndKeepsItsState()
    {
        Play("click Start", "click Market", "click BuyCars");
        Assert.NotNull(Host.Find("BuyCars"));

        Play("key LeftControl", "key LeftShift", "key D", "click BuyCars", "click InstallCars", "click BuyShooter", "click InstallShooter");
        // Buying and installing both apps costs 30 in all, and the installed icons sit 25 apart,
        // starting at x 35.
        Assert.Equal(1000000 - 30, Balance);
        Assert.Equal(35, At("Apps/Cars").x);
        Assert.Equal(60, At("Apps/Shooter").x);

        Play("click MarketWindow/Close", "click Market");
        Assert.Null(Host.Find("BuyCars"));
        Assert.Null(Host.Find("InstallCars"));
        Assert.NotNull(Host.Find("BuyPlatformer"));

        Play("click DeleteCars");
        Assert.Null(Host.Find("Apps/Cars"));
        Assert.Equal(35, At("Apps/Shooter").x);

        // Deleting an app whose window is open also closes that window and its taskbar entry.
        Play("click Shooter", "click DeleteShooter");
        Assert.Null(Host.Find("ShooterWindow"));
        Assert.Null(Host.Find("Apps/Shooter"));
        Assert.Null(Host.Find("Task:2"));
        Assert.NotNull(Host.Find("InstallShooter"));
    }
}
