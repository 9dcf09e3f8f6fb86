/*
 * Exercises the arcade match end to end through the Play base class. Each test drives clicks,
 * keys, waits and shots as text commands passed to Run. It then checks panels with Shown, logged
 * lines with Output and Count, and labels with Text, and reads live state from GameController.data
 * and the Shooter. Shoot takes a sequence of outcomes such as Ten, Eight or Miss, and the hits
 * list records the scores that landed. Most tests enter a level first, because pausing, shooting
 * and bonuses are only checked once play has begun.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : Play
{
    [Fact]
    public void StartPanelSpeaksThenPlayStartsAndCanBeSkipped()
    {
        PlayerPrefs.SetString("PlayerName", "Robin");
        // The start panel is expected after 3.2 seconds, but Play_Button only after a further 0.2,
        // so the button appears between 3.2 and 3.4 seconds.
        Run("click MenuController.Select_Level 1", "wait 3.2");
        Assert.True(Shown("PanelStart"));
        Assert.Contains("Speak: Score the points", Output);
        Assert.False(Shown("Play_Button"));
        Run("wait 0.2");
        Assert.True(Shown("Play_Button"));

        Run("click ControllerArcade.StartPlay");
        Assert.False(Shown("PanelStart"));
        Assert.True(GameController.data.isPlaying);
        Assert.Equal("Robin", Text("Player_Name"));

        // After ToggleNoShowAgain, the reload from r must skip the start panel and go straight
        // into play.
        Run("click ControllerArcade.ToggleNoShowAgain", "key r", "wait 0.1");
        Assert.False(Shown("PanelStart"));
        Assert.True(GameController.data.isPlaying);
    }

    [Fact]
    public void PauseHoldsTimeAndIsIgnoredBeforePlayAndAfterResults()
    {
        // Escape before StartPlay must not open the pause panel.
        Run("click MenuController.Select_Level 1", "key escape");
        Assert.False(Shown("PanelPause"));

        Run("wait 3.4", "click ControllerArcade.StartPlay", "key escape");
        Assert.True(Shown("PanelPause"));
        // While paused, timeScale is 0, and the shot that follows must record no hit.
        Assert.Equal(0f, Time.timeScale);
        Shoot(Ten);
        Assert.Empty(hits);
        Run("click GameController.TogglePause");
        Assert.False(Shown("PanelPause"));
        // Resuming in third-person view restores 1.5, the same scale the view switch sets in
        // ViewSwitchesBetweenFirstAndThirdPerson.
        Assert.Equal(1.5f, Time.timeScale);
        Assert.Equal(2, Count("Ad: interstitial 1"));

        Run("click GameController.SwitchViewMode", "key escape", "key escape");
        // After switching to first person, a pause and resume returns to 1 rather than 1.5, so
        // resume follows the current view.
        Assert.Equal(1f, Time.timeScale);

        Run("click GameController.SwitchViewMode");
        Shoot(Ten, Ten);
        // Two tens and a 1.5 second wait reach the success panel, after which escape no longer
        // pauses.
        Run("wait 1.5", "key escape");
        Assert.True(Shown("Panel_Success"));
        Assert.False(Shown("PanelPause"));
    }

    [Fact]
    public void RestartReloadsAndTheMenuButtonsLeave()
    {
        PlayLevel(1);
        GameController first = GameController.data;
        Run("click GameController.Restart");
        // Restart and r are each checked by reference: a reload must produce a new GameController
        // instance.
        Assert.NotSame(first, GameController.data);
        Assert.Equal("1_Arcade", Scene());

        first = GameController.data;
        Run("key r");
        Assert.NotSame(first, GameController.data);

        Run("click GameController.LoadMenu");
        Assert.Equal("Menu", Scene());
        Assert.True(Shown("mainmanu"));

        PlayLevel(1);
        // NEXT returns to the menu scene with the level panel open instead of the main menu.
        Run("click ControllerArcade.NEXT", "wait 0.1");
        Assert.Equal("Menu", Scene());
        Assert.True(Shown("level_Penal"));
        Assert.False(Shown("mainmanu"));
    }

    [Fact]
    public void ViewSwitchesBetweenFirstAndThirdPerson()
    {
        PlayLevel(1);
        Run("click GameController.SwitchViewMode");
        Assert.True(GameController.data.fpvMode);
        Assert.Equal(1f, Time.timeScale);
        // In first person, the camera sits at the shooter plus (1, 0.5, 0). In third person, it
        // sits at the current arrow plus (6, 2, 3).
        Assert.True(Find<Transform>("shooter").position + new Vector3(1f, 0.5f, 0f) == Camera.main.transform.position);

        Run("click GameController.SwitchViewMode");
        Assert.False(GameController.data.fpvMode);
        Assert.Equal(1.5f, Time.timeScale);
        Vector3 arrow = Find<Shooter>("shooter").currentArrow.transform.position;
        Assert.True(arrow + new Vector3(6f, 2f, 3f) == Camera.main.transform.position);
    }

    [Fact]
    public void RateDebugAndClearDataPanels()
    {
        Run("click MenuController.Select_Level 1");
        Assert.True(Shown("RatePanel"));
        Run("click GameController.RateLaterBtn");
        Assert.False(Shown("RatePanel"));
        // The reload brings the rate panel back, so RateGameBtn has a panel to close.
        Run("key r");
        // The argument is appended as the id of the Play Store details link.
        Run("click GameController.RateGameBtn com.example.game");
        Assert.False(Shown("RatePanel"));
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.game", Output);

        Run("click GameController.ToggleDebugPanel");
        Assert.True(Shown("DebugButtonsPanel"));
        Run("click GameController.ToggleDebugPanel");
        Assert.False(Shown("DebugButtonsPanel"));

        PlayerPrefs.SetString("PlayerName", "Robin");
        IO.data.sensivity = 2f;
        IO.data.Save();
        // ClearData empties the saved player name and rewrites the game data file with sensivity
        // reset from 2 to 1.
        Run("click GameController.ClearData");
        Assert.Equal("", PlayerPrefs.GetString("PlayerName"));
        Assert.Contains("\"sensivity\":1", File.ReadAllText(GameDataPath));
    }

    [Fact]
    public void DragAimsReleaseShootsAndMovingTargetsMove()
    {
        PlayLevel(23);
        Shoot(Ten, Eight, Miss);
        // Miss adds nothing to hits, so the score is 10 + 8 = 18.
        Assert.Equal(new[] { 10, 8 }, hits);
        Assert.Equal("18", Text("scoreTxt"));
        Assert.Equal("9", Text("arrowsCountTxt"));

        Restart();
        PlayTime();
        Transform target = Find<Transform>("Target");
        Vector3 before = target.position;
        Run("wait 0.5");
        // The level 23 target moves along z while its height stays fixed.
        Assert.NotEqual(before.z, target.position.z);
        Assert.Equal(before.y, target.position.y);
    }

    [Fact]
    public void CombosOpenAndCloseTheBonusesAndDebugSwitchesToggleThem()
    {
        PlayLevel(23);
        Shooter shooter = Find<Shooter>("shooter");
        Shoot(Ten, Ten, Ten, Ten);
        // Four tens light four of the five lamps and play the bonus sound once. The fifth ten
        // opens the aim bonus and plays it a second time.
        Assert.Equal(4, Enumerable.Range(0, 5).Count(i => Find<Image>("aimLamps" + i).color.Equals(Color.green)));
        Assert.False(shooter.isAimExtended);
        Assert.Equal(1, Count("Sound: bonusOpen"));

        Shoot(Ten);
        Assert.True(shooter.isAimExtended);
        Assert.Equal(2, Count("Sound: bonusOpen"));
        Run("shoot 0 0");
        // While the aim bonus is open, the aim guide is widened to an x scale of 2.
        Assert.Equal(2f, shooter.aimGuide.localScale.x);

        Run("wait 1.5");
        Shoot(Ten, Ten);
        // After the shoot command and two more tens, the aim bonus has closed again.
        Assert.False(shooter.isAimExtended);
        // The target bonus closed after its three throws, so the switch opens it again.
        Run("click ControllerArcade.D_SwitchTargetBonus");
        Assert.Equal(3, Count("Sound: bonusOpen"));
        Run("click ControllerArcade.D_SwitchAimBonus");
        Assert.True(shooter.isAimExtended);
        Run("click ControllerArcade.D_SwitchAimBonus");
        Assert.False(shooter.isAimExtended);
    }

    [Fact]
    public void SoundsPlayAtTheSavedVolumeAndTheHudRuns()
    {
        // The saved sound level of 0.5 must appear on every sound line.
        Restart(GameData(sound: 0.5f));
        PlayLevel(23);
        Shoot(Ten);
        Assert.Contains("Sound: hitBullsEye (volume 0.5)", Output);
        Assert.Contains("Sound: applause (volume 0.5)", Output);
        Assert.Equal("FPS 60.0", Text("FPS"));

        Transform rotation = Find<Transform>("Rotation");
        float angle = rotation.localEulerAngles.y;
        Run("wait 0.5");
        // Rotation turns by 60 degrees over the 0.5 second wait.
        Assert.Equal(angle + 60f, rotation.localEulerAngles.y);
    }

    [Fact]
    public void MissesUseUpAnOpenBonus()
    {
        PlayDistance();
        Shooter shooter = Find<Shooter>("shooter");
        Shoot(Ten, Ten, Ten, Ten, Ten);
        Assert.True(shooter.isAimExtended);
        // Misses count against an open bonus: it survives two misses and closes on the third.
        Shoot(Miss, Miss);
        Assert.True(shooter.isAimExtended);
        Shoot(Miss);
        Assert.False(shooter.isAimExtended);
    }
}
