/*
 * Drives the main menu through the Play base class and checks what persists between runs. Each
 * test sends command lines to Run, such as clicks, key presses, field and slider settings and
 * waits. It then checks which objects are active, their texts, PlayerPrefs values, the printed
 * output and gameData.dat in the test's own data folder. Restart quits and starts again on that
 * same folder, so assertions made after it show what was actually stored rather than held in
 * memory.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void ProfileKeepsNameAndFlagForTheNextStart()
    {
        // Shown relies on GameObject.Find, which only returns active objects, so a hidden panel
        // reads as not shown.
        Run("click Main_Menu.Profile");
        Assert.True(Shown("Profile_penal"));
        Assert.False(Shown("mainmanu"));

        // The dropdown value is a zero-based index, so 2 is the third option; Save is expected to
        // close the panel and copy the name into Nameinput.
        Run("set Name Robin", "set dropdown 2", "click Main_Menu.Save");
        Assert.False(Shown("Profile_penal"));
        Assert.Equal("Robin", Text("Nameinput"));

        // Reopening the profile after a restart must refill both controls, which only passes if
        // the name and the dropdown index were written out.
        Restart();
        Run("click Main_Menu.Profile");
        Assert.Equal("Robin", Find<InputField>("Name").text);
        Assert.Equal(2, Find<Dropdown>("dropdown").value);
    }

    [Fact]
    public void MenuShowsCoinsAndBests()
    {
        // These prefs are set after the menu has started, so the short wait checks that the labels
        // pick up the values on a later frame; 12.5f must print as "12.5".
        PlayerPrefs.SetInt("TotalCoins", 250);
        PlayerPrefs.SetFloat("BestDistance", 12.5f);
        PlayerPrefs.SetInt("BestScore", 40);
        Run("wait 0.1");
        Assert.Equal("250", Text("Total_Coins"));
        Assert.Equal("12.5", Text("Player_Best_Distance"));
        Assert.Equal("40", Text("Player_Best_Score"));
    }

    [Fact]
    public void QuitPanelAndEscapeQuitAndSave()
    {
        Run("click Main_Menu.Quit");
        Assert.True(Shown("Quit_Penal"));
        Run("click Main_Menu.NO");
        Assert.False(Shown("Quit_Penal"));

        // Changing IO.data just before Yes shows that confirming the quit writes the in-memory
        // data; the value 3 is serialized without decimals.
        IO.data.sensivity = 3f;
        Run("click Main_Menu.Quit", "click Main_Menu.Yes");
        Assert.True(Host.hasQuit);
        Assert.Contains("\"sensivity\":3", File.ReadAllText(GameDataPath));

        Restart();
        // After the restart, Escape on the menu must quit without passing through the confirmation
        // panel.
        Run("key escape");
        Assert.True(Host.hasQuit);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        // All four link actions run first; Contains searches the whole output, so the order of the
        // checks below does not matter.
        Run("click Main_Menu.Rate", "click Main_Menu.MORE", "click MenuController.RateGame",
            "click MenuController.OpenUrl https://example.com/page");
        Assert.Contains("Open URL: https://play.google.com/store/apps/dev?id=com.example.game", Output);
        Assert.Contains("Open URL: https://play.google.com/store/apps/dev?id=0000000000000000000", Output);
        Assert.Contains("Open URL: market://details?id=com.example.game", Output);
        Assert.Contains("Open URL: https://example.com/page", Output);
    }

    [Fact]
    public void SensitivityIsKeptShownInMatchesAndScalesTheAim()
    {
        // switchSettings toggles the panel: the first call shows it and the second hides it.
        Run("click MenuController.switchSettings");
        Assert.True(Shown("panelSettings"));
        // The value is stored only through UpdateSensivitySlider, which runs before the panel is
        // closed.
        Run("set sensivitySlider 0.5", "click MenuController.UpdateSensivitySlider", "click MenuController.switchSettings");
        Assert.False(Shown("panelSettings"));
        Assert.Contains("\"sensivity\":0.5", File.ReadAllText(GameDataPath));

        Restart();
        Run("click MenuController.switchSettings");
        Assert.Equal(0.5f, Find<Slider>("sensivitySlider").value);
        // The Eight constant is a 25-pixel drag at sensitivity 1; at 0.5, a 50-pixel drag scales
        // to 50 × 0.5 = 25 and must land in ring 8.
        PlayLevel(23);
        Shoot("shoot 0 50");
        Assert.Equal(new[] { 8 }, hits);

        // Escape in a match shows the in-game slider with the saved 0.5, and the game's own update
        // handler saves the new value.
        Run("key escape");
        Assert.Equal(0.5f, Find<Slider>("sensivitySlider").value);
        Run("set sensivitySlider 2", "click GameController.UpdateSensivitySlider");
        Assert.Contains("\"sensivity\":2", File.ReadAllText(GameDataPath));
    }

    [Fact]
    public void StoryModeShowsLevelsAndLoadsTheChosenOne()
    {
        // The loading screen must still be up at 0.9 s and give way to the level panel by 1.1 s.
        Run("click MenuController.Story_Mode_Btn", "wait 0.9");
        Assert.True(Shown("Loading_Screen"));
        Assert.False(Shown("level_Penal"));
        Run("wait 0.2");
        Assert.False(Shown("Loading_Screen"));
        Assert.True(Shown("level_Penal"));

        // Leaving the level panel also requests interstitial 0, which shows up as a printed line.
        Run("click MenuController.LevelBack");
        Assert.False(Shown("level_Penal"));
        Assert.True(Shown("mainmanu"));
        Assert.Contains("Ad: interstitial 0", Output);

        Run("click MenuController.StoryMode");
        Assert.True(Shown("level_Penal"));
        // The chosen level is kept in the "Levels" pref before the arcade scene loads.
        Run("click MenuController.Select_Level 7");
        Assert.Equal(7, PlayerPrefs.GetInt("Levels"));
        Assert.Equal("1_Arcade", Scene());
    }

    [Fact]
    public void OtherModesLoadAfterTheirLoadingScreens()
    {
        // Each mode has its own delay: distance loads between 2.9 and 3.1 s, time between 1.4 and
        // 1.6 s, and 1vs1 loads with no wait at all.
        Run("click MenuController.Distance_Mode_Btn", "wait 2.9");
        Assert.True(Shown("Loading_Screen"));
        Run("wait 0.2");
        Assert.Equal("My_Distance_Mode", Scene());

        Restart();
        Run("click MenuController.Time_Mode_Btn", "wait 1.4");
        Assert.Equal("Menu", Scene());
        Run("wait 0.2");
        Assert.Equal("My_Time_Mode", Scene());

        Restart();
        Run("click MenuController.iVS1Mode");
        Assert.Equal("1vs1 Mode", Scene());
    }

    [Fact]
    public void DailyRewardAddsToCoinsOnceADay()
    {
        // Starting at 50, a claim gives 50 + 100 = 150 and records 100; a second claim on the same
        // day leaves both values unchanged.
        PlayerPrefs.SetInt("TotalCoins", 50);
        Run("click DailyRewards.ClaimPrize");
        Assert.Equal(150, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(100, PlayerPrefs.GetInt("MY_REWARD_KEY"));

        Run("click DailyRewards.ClaimPrize");
        Assert.Equal(150, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(100, PlayerPrefs.GetInt("MY_REWARD_KEY"));
    }

    [Fact]
    public void ShopSellsAtThePriceAndWarnsBelowIt()
    {
        Run("click Arrow_Purchase.Shop");
        Assert.True(Shown("Shop_Penal"));
        Assert.False(Shown("mainmanu"));

        // 14000 buys the bow exactly, leaving 0 coins, so the second click shows the bow warning
        // while the arrow widgets stay hidden.
        PlayerPrefs.SetInt("TotalCoins", 14000);
        Run("click Arrow_Purchase.BowBuy14000", "click Arrow_Purchase.BowBuy14000", "wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins"));
        Assert.True(Shown("BowSelect") && Shown("BowInsufficent_Balance"));
        Assert.False(Shown("Select") || Shown("insuficient_Balance"));
        // The wait lets the warning go away before the next purchase.
        Run("wait 2");

        PlayerPrefs.SetInt("TotalCoins", 5000);
        Run("click Arrow_Purchase.ArrowBuy5000");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins"));
        Assert.True(Shown("Select"));

        // 7999 is one short of 8000, so the coins stay as they are and BowSelect1 never appears;
        // both warnings must be gone within about two seconds.
        PlayerPrefs.SetInt("TotalCoins", 7999);
        Run("click Arrow_Purchase.BowBuy8000", "wait 0.1");
        Assert.Equal(7999, PlayerPrefs.GetInt("TotalCoins"));
        Assert.True(Shown("BowInsufficent_Balance"));
        Assert.False(Shown("BowSelect1"));
        Run("click Arrow_Purchase.ArrowBuy8000", "wait 0.1");
        Assert.True(Shown("insuficient_Balance"));
        Run("wait 2");
        Assert.False(Shown("BowInsufficent_Balance"));
        Assert.False(Shown("insuficient_Balance"));

        // Returning from the shop also requests interstitial 0; SelectArrow closes the shop and
        // goes back to the menu.
        Run("click Arrow_Purchase.ShopBack");
        Assert.True(Shown("mainmanu"));
        Assert.False(Shown("Shop_Penal"));
        Assert.Contains("Ad: interstitial 0", Output);
        Run("click Arrow_Purchase.Shop", "click Arrow_Purchase.SelectArrow");
        Assert.True(Shown("mainmanu"));
    }

    [Fact]
    public void GameDataFallsBackToDefaultsWhenMissingOrBroken()
    {
        // A file that cannot be parsed is replaced with defaults of 1 for sensitivity and sound,
        // and those defaults are written back to the file.
        Restart("{broken");
        Assert.Equal(1f, IO.data.sensivity);
        Assert.Equal(1f, IO.data.sound_volume);
        Assert.Contains("\"sensivity\":1", File.ReadAllText(GameDataPath));

        Application.Quit();
        // The file is deleted between quitting and the next start, so that start finds no file and
        // must create one with zero bests.
        File.Delete(GameDataPath);
        Restart();
        Assert.Equal(0, IO.data.bs_arcade);
        Assert.True(File.Exists(GameDataPath));
    }
}
