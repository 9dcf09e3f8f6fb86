/*
 * Plays each game mode through the Play helpers and checks the scores, arrow counts, panels,
 * prefs, saved bests and printed sound and speech lines. The modes covered are story levels, the
 * two-player match, distance and time attack. Shots use the ring constants, and Arrow.OnHit adds
 * each hit's ring to hits, so tests can work out the expected values when the landing ring is not
 * fixed. Count counts printed occurrences to prove that an event such as newRecord happens only
 * once.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests : Play
{
    [Fact]
    public void StoryLevelScoresKeepsTheBestAndCompletesOnce()
    {
        // With a saved best of 5, the first ten beats it: the best text and the file both become
        // 10, and newRecord sounds once.
        Restart(GameData(arcade: 5));
        PlayLevel(1);
        Shoot(Ten);
        Assert.Equal("10", Text("scoreTxt"));
        Assert.Equal("10", Text("pop_t_targetScore"));
        Assert.True(Shown("hitPointUI"));
        Assert.Equal(1f, Find<Image>("sectorSprites4").color.a);
        Assert.Equal("10", Text("bestScoreTxt"));
        Assert.Contains("\"bs_arcade\":10", File.ReadAllText(GameDataPath));
        Assert.Equal(1, Count("Sound: newRecord"));

        // The second ten brings the score to 20 without another newRecord; success then pays 100
        // coins, and the count is still 100 five seconds later.
        Shoot(Ten);
        Assert.Equal(1, Count("Sound: newRecord"));
        Run("wait 1.5");
        Assert.True(Shown("Panel_Success"));
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Unlock"));
        Run("wait 5");
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
    }

    [Fact]
    public void StoryLevelTableSetsArrowsScoreAndScenery()
    {
        // Level 23 gives 12 arrows, a required score of 110, environment 1 and target 3, while
        // level 0 gives no arrows and no environment.
        PlayLevel(23);
        Assert.Equal("12", Text("arrowsCountTxt"));
        Assert.Equal("110", Text("Required_Score_Text"));
        Assert.True(Shown("Envirnment1") && Shown("Target3"));
        Assert.False(Shown("Envirnment2") || Shown("Target1"));

        Run("click GameController.LoadMenu");
        PlayLevel(0);
        Assert.Equal("0", Text("arrowsCountTxt"));
        Assert.False(Shown("Envirnment1") || Shown("Envirnment2") || Shown("Envirnment3"));
    }

    [Fact]
    public void FiveDifferentRingsInARowGiveBackFiveArrows()
    {
        PlayLevel(23);
        // Five different rings in a row cost five arrows and give five back, so the count stays at
        // 12 − 5 + 5 = 12; a sixth shot brings it to 11.
        Shoot(Ten, Eight, Six, Four, Two);
        Assert.Equal(new[] { 10, 8, 6, 4, 2 }, hits);
        Assert.Equal("12", Text("arrowsCountTxt"));
        Assert.Equal("+5", Text("pop_t_arrow"));
        Shoot(Two);
        Assert.Equal("11", Text("arrowsCountTxt"));

        // After a restart with r, the miss breaks the run, so six shots leave 12 − 6 = 6.
        Run("key r", "wait 3.4", "click ControllerArcade.StartPlay");
        Shoot(Ten, Eight, Miss, Six, Four, Two);
        Assert.Equal("6", Text("arrowsCountTxt"));
    }

    [Fact]
    public void RunningOutOfArrowsBelowTheScoreFails()
    {
        PlayLevel(1);
        // Level 1 has three arrows, and the fail panel appears between 1.5 and 2.1 s after the
        // last shot.
        Shoot(Miss, Miss, Miss);
        Assert.Equal("0", Text("arrowsCountTxt"));
        Assert.False(Shown("Panel_Fail"));
        Run("wait 0.6");
        Assert.True(Shown("Panel_Fail"));
        Assert.Contains("Sound: gameOver", Output);
    }

    [Fact]
    public void ReachingTheScoreWithTheLastArrowCompletes()
    {
        PlayLevel(1);
        // Reaching the score with the final arrow must complete the level rather than fail it.
        Shoot(Miss, Ten, Ten);
        Run("wait 1.5");
        Assert.True(Shown("Panel_Success"));
        Assert.False(Shown("Panel_Fail"));
    }

    [Fact]
    public void PlayersTakeTurnsAndTheHigherScoreWins()
    {
        // Player one's turn label uses the PlayerName pref, and each player starts with 8 arrows,
        // so one shot leaves 7.
        PlayerPrefs.SetString("PlayerName", "Robin");
        Play1V1();
        Shoot(Ten);
        Assert.Equal("10", Text("scoreTxt"));
        Assert.Equal("7", Text("arrowsCountTxt"));
        Assert.Equal("Player2's Turn", Text("Player_Turn_Text"));
        Shoot(Eight);
        Assert.Equal("8", Text("scoreP2Txt"));
        Assert.Equal("7", Text("arrows2CountTxt"));
        Assert.Equal("Robin's Turn", Text("Player_Turn_Text"));

        // Seven more rounds use up the arrows: player one has 10 + 70 = 80 and player two has 8.
        for (int i = 0; i < 7; i++)
            Shoot(Ten, Miss);
        Assert.False(Shown("Panel_Game_Complete"));
        Run("wait 1");
        Assert.True(Shown("Panel_Game_Complete"));
        Assert.Equal("Winner is Robin", Text("Winner_Name_text"));
        Assert.Equal("80", Text("Complte_Score_P1"));
        Assert.Equal("8", Text("Complte_Score_P2"));
        Assert.Contains("Sound: wonApplause", Output);
    }

    [Fact]
    public void EqualScoresAreADraw()
    {
        Play1V1();
        // 16 misses use all 8 arrows each, so the 0–0 result is a draw.
        for (int i = 0; i < 16; i++)
            Shoot(Miss);
        Run("wait 1");
        Assert.Equal("Match Draw", Text("Winner_Name_text"));
        Assert.Equal("Try Again!", Text("Good_Job_Text"));
        Assert.Contains("Sound: gameOver", Output);
    }

    [Fact]
    public void APlayerOutOfArrowsIsSkippedUntilBothAreOut()
    {
        Play1V1();
        // Turns alternate, so player one shoots 10, 6 and 2 for 18, and the fifth different ring
        // in a row gives player one 8 − 3 + 5 = 10 arrows; player two has 8 − 2 = 6. The next 16
        // misses use 10 + 6 arrows, with player one still shooting after player two is out.
        Shoot(Ten, Eight, Six, Four, Two);
        Assert.Equal("10", Text("arrowsCountTxt"));
        Assert.Equal("6", Text("arrows2CountTxt"));
        for (int i = 0; i < 16; i++)
            Shoot(Miss);
        Assert.Equal("0", Text("arrowsCountTxt"));
        Assert.Equal("0", Text("arrows2CountTxt"));
        Run("wait 1");
        Assert.True(Shown("Panel_Game_Complete"));
        Assert.Equal("18", Text("Complte_Score_P1"));
    }

    [Fact]
    public void HitsTakeTheShooterBackAndMissesCostLives()
    {
        // The saved best of 11 shows as "11.0 M".
        Restart(GameData(distance: 11f));
        PlayDistance();
        Assert.Equal("11.0 M", Text("bestDistanceTxt"));
        Assert.True(Shown("WindImgs8"));
        Assert.Equal(0.05f, Find<Target>("Target").speed);

        // A shot at the centre hits the moving target somewhere, so the tests read its ring.
        Shoot(Ten);
        Assert.True(Shown("WindImgs0") && !Shown("WindImgs8"));
        Shoot(Ten);
        // Each hit adds 0.3 m per ring point to a 10 m start; for example, rings 10 and 8 give 10
        // + 3 + 2.4 = 15.4 m, and the speech after the first hit says 13 meters.
        float metres = 10f + hits[0] * 0.3f + hits[1] * 0.3f;
        Assert.Equal(metres.ToString("0.0") + " M", Text("distanceTxt"));
        Assert.Contains("Speak: " + (10f + hits[0] * 0.3f) + "meters", Output);
        Assert.Equal(metres, PlayerPrefs.GetFloat("BestDistance"));
        Assert.Equal(1, Count("Sound: newRecord"));
        // Lives start at 7 and rise by 2 for a ten and 1 for a nine; rings 10 and 8 would leave 9.
        int lives = 7 + hits.Sum(ring => ring == 10 ? 2 : ring == 9 ? 1 : 0);
        Assert.Equal(lives.ToString(), Text("My_Lifes_Text"));

        Shoot(Miss);
        Assert.Equal((lives - 1).ToString(), Text("My_Lifes_Text"));
        Assert.Contains("Speak: You Missed The Shot", Output);
        while (Text("My_Lifes_Text") != "0")
            Shoot(Miss);
        Run("wait 1");
        Assert.True(Shown("PanelComplete"));
        Assert.Contains("\"bs_distance\":" + metres, File.ReadAllText(GameDataPath));
    }

    [Fact]
    public void TimeBarDrainsHitsRefillItAndTheBestIsKept()
    {
        // The saved arcade best of 500 must survive the time-mode save.
        Restart(GameData(arcade: 500));
        PlayTime();
        Image bar = Find<Image>("timeProgress");
        Run("wait 2");
        // Two seconds of draining leaves about 0.85, so the clock pitch is 2 − 0.85 = 1.15.
        Assert.Equal(0.85f, bar.fillAmount, 2);
        Assert.Contains("Sound: clock", Output);
        Assert.Equal(2f - bar.fillAmount, Find<AudioSource>("ClockSound").pitch);

        float before = bar.fillAmount;
        Shoot(Ten);
        // For a ten, 0.85 − 93 × 0.00125 + 10 × 5 / 200 = 0.85 − 0.11625 + 0.25 = 0.98375.
        Assert.Equal(before - 93 * 0.00125f + hits[0] * 5f / 200f, bar.fillAmount, 3);
        Shoot(Ten, Miss, Ten);
        // For tens at each hit, this gives 10 + (10 + 10) + 10 = 40: the hit straight after
        // another counts both rings, while the hit after the miss counts alone.
        int score = hits[0] + (hits[0] + hits[1]) + hits[2];
        Assert.Equal(score.ToString(), Text("scoreTxt"));
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore"));
        string saved = File.ReadAllText(GameDataPath);
        Assert.Contains("\"bs_time\":" + score, saved);
        Assert.Contains("\"bs_arcade\":500", saved);

        Run("wait 20");
        Assert.Equal(0f, bar.fillAmount);
        Assert.True(Shown("PanelComplete"));
    }

    [Fact]
    public void AnArrowLandingAfterTheBarEmptiedChangesNothing()
    {
        PlayTime();
        // The shot fires just before the bar empties and lands after it, so the hit is recorded
        // but the score stays 0, and gameOver sounds only once.
        Run("wait 13.25", Ten, "wait 5");
        Assert.Single(hits);
        Assert.Equal("0", Text("scoreTxt"));
        Assert.True(Shown("PanelComplete"));
        Assert.Equal(1, Count("Sound: gameOver"));
    }
}
