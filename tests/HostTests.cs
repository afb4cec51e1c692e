/*
 * Plays the game through Host as a player would: Play.Start gives each run a new temporary save
 * with chosen gold and level range and starts a scene, Host.Swipe, Tap, Back, Video and Frames
 * act, and Host.Screen returns a text picture of the scene that the tests search for object paths,
 * texts and button labels. Console lines such as Facebook, ad and store calls are caught with
 * Play.Output, and SavedGold rereads the save from disk. The save, GameProperties and Player are
 * global, so each test's steps depend on running in order.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// What the game does, played through the host's scenes as a player would, each in a fresh save.
static class Play
{
    // Starts a scene with the chosen stage and level, and the gold already saved.
    public static string Start(string scene, int stage = 1, int level = 0, int gold = 0, bool android = false)
    {
        // The range runs from the chosen level to 9, and last_class is reset so an earlier test's
        // value does not carry over.
        GameProperties.class_level = stage;
        GameProperties.min_level = level;
        GameProperties.max_level = 9;
        GameProperties.last_class = -1;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Loading from the empty folder clears any earlier test's records before the gold is set
        // and saved for the scene to read.
        SaveLoad.Load();
        SaveLoad.meta.gold = gold;
        SaveLoad.Save();
        Host.Start(scene, android, Application.persistentDataPath);
        return Application.persistentDataPath;
    }

    // A board cell: its colour, its solution colour and the number of the block on it, or '.'.
    public static string Cell(int row, int col) =>
        Host.Screen().Split('\n').Skip(1).TakeWhile(l => l.StartsWith(" ")).ElementAt(row).Substring(4 * col + 1, 3);

    /// <summary>
    /// Console.Out is put back in finally, so a failing act still restores it; everything written
    /// meanwhile is returned.
    /// </summary>
    public static string Output(Action act)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { act(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static int SavedGold()
    {
        // Rereads the file, so the result is what the game saved, not what it holds in memory.
        SaveLoad.Load();
        return SaveLoad.meta.gold;
    }
}

public class HostTests
{
    [Fact]
    public void TheFirstUndoAfterAMoveIsFreeTheNextCostsGoldAndShortGoldShowsThePopup()
    {
        Play.Start("GameLevel", stage: 0, level: 1, gold: 1);
        Host.Swipe(0, "down");
        Host.Swipe(1, "right");
        Host.Tap("Undo");
        // Cell skips the title line, takes the indented board rows and cuts three characters at
        // 4*col+1: current colour, solution colour, then block number or '.'; so [2] here is block
        // 1, back in row 2, column 0.
        Assert.Equal('1', Play.Cell(2, 0)[2]);
        // Gold is still 1: the first undo after a move was free.
        Assert.Equal(1, Play.SavedGold());
        Host.Tap("Undo");
        Assert.Equal('0', Play.Cell(0, 0)[2]);
        // The second undo took the one gold.
        Assert.Equal(0, Play.SavedGold());
        Assert.Contains("[Undo] (can't be pressed)", Host.Screen());

        Host.Swipe(0, "down");
        Host.Swipe(1, "right");
        Host.Tap("Undo");
        Host.Tap("Undo");
        // With no gold the second undo does nothing: block 0 stays in row 1 and the popup opens.
        Assert.Equal('0', Play.Cell(1, 0)[2]);
        Assert.Contains("Canvas/NoCoins/Text: Not enough gold", Host.Screen());
        Host.Tap("Close");
        Assert.DoesNotContain("NoCoins", Host.Screen());
    }

    [Fact]
    public void AHintPlaysTheNextSolutionMoveAndABoughtHintReplaysFree()
    {
        string save = Play.Start("GameLevel", stage: 0, level: 1, gold: 20);
        Host.Tap("Hint");
        Assert.Equal('0', Play.Cell(0, 1)[2]);
        // The first hint moved block 0 to column 1 and took 5 of the 20 gold; the next would cost
        // 10.
        Assert.Equal(15, Play.SavedGold());
        Assert.Contains("Canvas/Hint/Cost: 10", Host.Screen());

        // A new start on the same save: the bought hint shows no cost and replays without taking
        // gold.
        Host.Start("GameLevel", false, save);
        Assert.DoesNotContain("Canvas/Hint/Cost", Host.Screen());
        Host.Tap("Hint");
        Assert.Equal('0', Play.Cell(0, 1)[2]);
        Assert.Equal(15, Play.SavedGold());
        Assert.Contains("Canvas/Hint/Cost: 10", Host.Screen());

        // Undoing back through the hint move gives the hint back: it costs 5 again and the next
        // hint plays the first solution move once more.
        Host.Swipe(1, "up");
        // The first undo takes back the swipe, the second the hint move.
        Host.Tap("Undo");
        Host.Tap("Undo");
        Assert.Equal('0', Play.Cell(0, 0)[2]);
        Assert.Contains("Canvas/Hint/Cost: 5", Host.Screen());
        Host.Tap("Hint");
        Assert.Equal('0', Play.Cell(0, 1)[2]);
    }

    [Fact]
    public void ResetPutsTheBlocksBackAndRestoresTheMoves()
    {
        Play.Start("GameLevel", stage: 0, level: 1);
        Host.Swipe(1, "right");
        Assert.Contains("Canvas/MovesLeft: 2", Host.Screen());
        Host.Tap("Reset");
        // Reset puts block 1 back in column 0, and the cell where it had stopped is white again
        // with no block.
        Assert.Equal("Bb1", Play.Cell(2, 0));
        Assert.Equal("Wb.", Play.Cell(2, 2));
        Assert.Contains("Canvas/MovesLeft: 3", Host.Screen());
        // With nothing moved, Reset cannot be pressed.
        Assert.Contains("[Reset] (can't be pressed)", Host.Screen());
    }

    [Fact]
    public void TheStatusBarCountsGoldAndDoneLevelsAndShowsTheSavedGold()
    {
        Play.Start("MainMenu", gold: 12);
        // Records are added after the menu starts and are saved, then StageSelect starts on the
        // same folder and reads them.
        SaveLoad.stages.info[1] = new LevelScoreFieldV2 { hash = 1, is_done = true, is_gold = true };
        SaveLoad.stages.info[2] = new LevelScoreFieldV2 { hash = 2, is_done = true };
        SaveLoad.Save();
        Host.Start("StageSelect", false, Application.persistentDataPath);
        string screen = Host.Screen();
        Assert.Contains("Canvas/StatusBar/StarCount/Text: 1", screen);
        Assert.Contains("Canvas/StatusBar/FinishCount/Text: 2", screen);
        Assert.Contains("Canvas/GoldCount/Text: 12", screen);
    }

    [Fact]
    public void BackGoesFromTheLevelToStageSelectToTheMenuAndQuits()
    {
        Play.Start("GameLevel");
        Host.Back();
        Assert.StartsWith("== StageSelect", Host.Screen());
        Host.Back();
        Assert.StartsWith("== MainMenu", Host.Screen());
        Host.Back();
        // A third Back, on the menu, sets Application.quit.
        Assert.True(Application.quit);
    }

    [Fact]
    public void ClosingTheRewardedVideoAddsTwoGold()
    {
        Play.Start("MainMenu", gold: 3);
        Host.Video();
        Assert.Equal(5, Play.SavedGold());
    }

    [Fact]
    public void FacebookIsInitialisedOnceAndShareSendsTheStoreLink()
    {
        string output = Play.Output(() =>
        {
            Play.Start("MainMenu");
            // Two starts in one process; the count below passes on zero or one FB.Init line, so it
            // only rules out a second.
            Play.Start("MainMenu");
            Host.Tap("Share");
        });
        Assert.True(output.Split('\n').Count(l => l == "FB.Init") <= 1);
        Assert.Contains("FB.ShareLink https://play.google.com/store/apps/details?id=", output);
        Assert.Contains("\"Swipe colored blocks until the grid is painted with matching colors.\"", output);
    }

    [Fact]
    public void TheExampleMenusRefreshTheTokenLogAnEventAndGetTheAppLinks()
    {
        string output = Play.Output(() =>
        {
            Play.Start("AccessTokenMenu");
            Host.Tap("Refresh Access Token");
            Play.Start("AppEvents");
            Host.Tap("Log FB App Event");
            Play.Start("AppLinks");
            // Without android the AppLinks menu has no deferred link button; with android: true it
            // appears.
            Assert.DoesNotContain("Fetch Deferred App Link", Host.Screen());
            Play.Start("AppLinks", android: true);
            Host.Tap("Get App Link");
            Host.Tap("Fetch Deferred App Link");
        });
        Assert.Contains("Result: FB.Mobile.RefreshCurrentAccessToken", output);
        Assert.Contains("FB.LogAppEvent fb_mobile_achievement_unlocked", output);
        Assert.Contains("Result: FB.GetAppLink", output);
        Assert.Contains("Result: FB.Mobile.FetchDeferredAppLinkData", output);
    }

    static float Tilt(Transform t)
    {
        // eulerAngles.z lies in 0..360, so 355 becomes -5 and the angle reads as a signed tilt.
        float z = t.rotation.eulerAngles.z;
        return z > 180 ? z - 360 : z;
    }

    [Fact]
    public void TheTitleAndTheBoardRockWithinFiveDegreesEitherWayAndTheBackgroundCirclesWhereItStarted()
    {
        Play.Start("MainMenu");
        Transform title = Player.Active<AnimateTitle>()[0].transform;
        Transform background = Player.Active<AnimateBackground>()[0].transform;
        Vector3 start = background.localPosition;
        float highest = 0, lowest = 0;
        // Over 1300 single frames the tilt stays within 5.1 degrees and reaches past 4.9 both
        // ways, and the background never leaves 2.01 units of its start.
        for (int i = 0; i < 1300; i++)
        {
            Host.Frames(1);
            highest = Math.Max(highest, Tilt(title));
            lowest = Math.Min(lowest, Tilt(title));
            Assert.InRange(Tilt(title), -5.1f, 5.1f);
            Assert.InRange((background.localPosition - start).magnitude, 0f, 2.01f);
        }
        Assert.True(highest > 4.9f && lowest < -4.9f);

        Play.Start("GameLevel");
        Transform board = Player.Active<GameController>()[0].transform;
        lowest = 0;
        // Only the board's lowest tilt is checked for reaching past -4.9.
        for (int i = 0; i < 800; i++)
        {
            Host.Frames(1);
            lowest = Math.Min(lowest, Tilt(board));
            Assert.InRange(Tilt(board), -5.1f, 5.1f);
        }
        Assert.True(lowest < -4.9f);
    }

    [Fact]
    public void TheMenuTurnsVSyncOffForSixtyFramesASecond()
    {
        // Set to other values first so that the asserted 0 and 60 must come from the menu.
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = -1;
        Play.Start("MainMenu");
        Assert.Equal((0, 60), (QualitySettings.vSyncCount, Application.targetFrameRate));
    }
}

public class PlayTests
{
    [Fact]
    public void ASwipeSlidesTheBlockToTheHolePaintsItsPathAndTheTextsFollow()
    {
        Play.Start("GameLevel", stage: 0, level: 0);
        Assert.Contains("Canvas/Tutorial/Message: Swipe the green block down", Host.Screen());

        // Level 0-0 shows a tutorial message; level 0-1 has none.
        Play.Start("GameLevel", stage: 0, level: 1);
        Assert.DoesNotContain("Canvas/Tutorial", Host.Screen());
        Host.Swipe(0, "right");
        // Block 0 slid from column 0 to column 1; both cells are now red, and column 0 holds no
        // block.
        Assert.Equal(new[] { "Rr.", "Rr0" }, new[] { Play.Cell(0, 0), Play.Cell(0, 1) });
        Assert.Contains("Canvas/MovesLeft: 2", Host.Screen());
        Assert.Contains("Canvas/TurnsToGold/Number: 1", Host.Screen());
    }

    [Fact]
    public void ATouchSwipeStopsAtAnotherBlockAndAtTheEdge()
    {
        Play.Start("GameLevel", stage: 0, level: 1, android: true);
        Host.Swipe(0, "down");
        // Block 0 stops in row 1 above block 1; a right swipe then takes it to column 2, painting
        // each cell on the way red.
        Assert.Equal(new[] { "Rw0", "Bb1" }, new[] { Play.Cell(1, 0), Play.Cell(2, 0) });
        Host.Swipe(0, "right");
        Assert.Equal(new[] { "Rw.", "Rw.", "Rw0" }, new[] { Play.Cell(1, 0), Play.Cell(1, 1), Play.Cell(1, 2) });
    }

    [Fact]
    public void UndoBringsBackTheCellsColoursAndTheBlocksPlace()
    {
        Play.Start("GameLevel", stage: 0, level: 1);
        Host.Swipe(1, "right");
        Assert.Equal("Bb1", Play.Cell(2, 2));
        Host.Tap("Undo");
        // The cells block 1 passed over are white again, with blue still their solution.
        Assert.Equal(new[] { "Bb1", "Wb.", "Wb." }, new[] { Play.Cell(2, 0), Play.Cell(2, 1), Play.Cell(2, 2) });
    }

    [Fact]
    public void ALevelEndsInGoldWithinItsMovesSilverWithMoreAndGameOverWhenTheyRunOut()
    {
        Play.Start("GameLevel", stage: 1, level: 0);
        Host.Swipe(0, "right");
        string screen = Host.Screen();
        Assert.Contains("Canvas/Finish/Panel/Acknowledge: Perfect!", screen);
        Assert.Contains("Canvas/Finish/Panel/Win/Text: +10", screen);
        // One swipe solves 1-0: Perfect!, 10 gold saved, and its single record is marked gold.
        Assert.Equal(10, Play.SavedGold());
        Assert.True(SaveLoad.stages.info.Values.Single().is_gold);

        Play.Start("GameLevel", stage: 0, level: 1);
        Host.Swipe(0, "right");
        Host.Swipe(0, "left");
        Host.Swipe(1, "right");
        // Three swipes solve 0-1, one move over gold: Well done!, and no gold is added.
        Assert.Contains("Canvas/Finish/Panel/Acknowledge: Well done!", Host.Screen());
        Assert.Contains("Canvas/Finish/Panel/Tip: Next time try with 1 less move.", Host.Screen());
        Assert.Equal(0, Play.SavedGold());

        Play.Start("GameLevel", stage: 0, level: 1);
        Host.Swipe(0, "down");
        Host.Swipe(0, "up");
        Host.Swipe(1, "right");
        // Three swipes that leave the grid unmatched use up the moves, so no Next button is shown.
        Assert.Contains("Canvas/Finish/Panel/Acknowledge: Don't give up!", Host.Screen());
        Assert.DoesNotContain("[Next]", Host.Screen());
    }

    [Fact]
    public void NextShowsAnAdAndLoadsTheNextLevelAndAfterTheStagesLastLevelExits()
    {
        Play.Start("GameLevel", stage: 1, level: 0);
        Host.Swipe(0, "right");
        string output = Play.Output(() => Host.Tap("Next"));
        // Next printed an ad line and loaded level 1-1.
        Assert.Contains("Ad ca-app-pub-0000000000000000/0000000000 shown", output);
        Assert.Contains("Canvas/Level/Number: 1-1", Host.Screen());

        // max_level 1 makes 1-1 the last level of the stage, so once it is solved Next reads Exit
        // and opens StageSelect.
        GameProperties.max_level = 1;
        Host.Swipe(0, "right");
        Host.Swipe(1, "left");
        Assert.Contains("Canvas/Finish/Next/Text: Exit", Host.Screen());
        Host.Tap("Next");
        Assert.StartsWith("== StageSelect", Host.Screen());
    }
}

public class StageSelectTests
{
    [Fact]
    public void AStageOpensItsUnlockedLevelsALevelStartsAndBackReopensTheStage()
    {
        Play.Start("StageSelect");
        var level = new GridParser();
        level.LoadHashOnly("stages/0/1");
        // Only level 0-1 gets a saved record, unlocked; stage 0 then lists Level 0 and Level 1 as
        // pressable and Level 2 not.
        SaveLoad.stages.info[level.hash] = new LevelScoreFieldV2 { hash = level.hash, is_unlocked = true };
        SaveLoad.Save();
        Assert.Contains("[StageOption 0]\n[StageOption 1]\n", Host.Screen());
        Assert.DoesNotContain("[Level 0]", Host.Screen());

        Host.Tap("StageOption 0");
        Assert.Contains("[Level 0]\n[Level 1]\n[Level 2] (can't be pressed)\n", Host.Screen());
        Host.Tap("Level 1");
        Assert.StartsWith("== GameLevel", Host.Screen());
        Assert.Contains("Canvas/Level/Number: 0-1", Host.Screen());

        Host.Back();
        Assert.StartsWith("== StageSelect", Host.Screen());
        // Back reopens the list of stage 0 as it was.
        Assert.Contains("[Level 0]\n[Level 1]\n[Level 2] (can't be pressed)\n", Host.Screen());
    }
}

public class PurchaseTests
{
    [Fact]
    public void BuyingIsUnpaidHereAndOncePaidTheButtonHidesAndGoldWinsDouble()
    {
        string save = Play.Start("MainMenu");
        string output = Play.Output(() => Host.Tap("Buy"));
        Assert.Contains("OnItemPurchaseStarted: " + ExampleAssets.TEST_ID, output);
        Assert.Contains("OnMarketPurchaseStarted: " + ExampleAssets.TEST_ID, output);
        // Without Market.paid the purchase starts but never completes: no OnItemPurchased, no
        // IAP_TEST flag saved, and Buy stays.
        Assert.DoesNotContain("OnItemPurchased", output);
        SaveLoad.Load();
        Assert.False(SaveLoad.meta.bool_values.ContainsKey("IAP_TEST"));
        Assert.Contains("[Buy]", Host.Screen());

        Soomla.Store.Market.paid = true;
        // paid is reset in finally so that later tests buy unpaid again.
        try { output = Play.Output(() => Host.Tap("Buy")); }
        finally { Soomla.Store.Market.paid = false; }
        Assert.Contains("OnItemPurchased: " + ExampleAssets.TEST_ID, output);
        SaveLoad.Load();
        Assert.True(SaveLoad.meta.bool_values["IAP_TEST"]);
        Assert.DoesNotContain("[Buy]", Host.Screen());

        // On the same save, solving stage 1 level 0 with one swipe now pays 20 instead of the 10
        // seen without the purchase.
        Host.Start("GameLevel", false, save);
        Host.Swipe(0, "right");
        Assert.Contains("Canvas/Finish/Panel/Win/Text: +20", Host.Screen());
        Assert.Equal(20, Play.SavedGold());
    }
}
