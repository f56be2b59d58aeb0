/*
 * These tests cover rules that one normal play-through leaves unchecked, mostly by calling
 * managers directly or forcing their fields. They cover how distractor icons are picked, how a
 * passer loses and regains items, which random passers may appear, the seven-day limit, game over
 * from missed items, the hourglass's guards and MasterAudio's fade guard. Several use fixed random
 * seeds so that each branch runs on every test pass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules the jobs rest on, with the branches a single play does not reach.</summary>
public class RuleTests
{
    [Fact]
    public void InventorySpawnsEveryLostIdAndDistinctDistractorsWhileCandidatesLast()
    {
        Play.Open("InventoryTest");
        var inventory = Game.Find<ManagerInventory>();
        inventory.DestroyAllCurrentObjects();
        // The second list names IDs to keep out: distractors are three distinct IDs that are
        // neither lost nor in that list.
        inventory.MunculBarang(new List<int> { 0, 5 }, new List<int> { 1, 2, 3 });
        EngineLoop.Run(EngineLoop.FrameTime);
        List<int> distractors = Game.Icons().Except(new[] { 0, 5 }).ToList();
        Assert.Equal(5, Game.Icons().Count);
        Assert.Equal(3, distractors.Distinct().Count());
        Assert.Empty(distractors.Intersect(new[] { 0, 1, 2, 3, 5 }));

        inventory.DestroyAllCurrentObjects();
        // Banning 2 to 13 leaves 14 as the only free ID, so a single distractor appears instead of
        // three.
        inventory.MunculBarang(new List<int> { 0, 1 }, Enumerable.Range(2, 12).ToList());
        EngineLoop.Run(EngineLoop.FrameTime);
        Assert.Equal(new[] { 0, 1, 14 }, Game.Icons().OrderBy(id => id));
    }

    [Fact]
    public void PasserLosesNoMoreThanItWearsAndGetsBackOnlyTheReturnedSlot()
    {
        Play.Open("Game");
        Play.Click("start");
        Passer passer = Game.Passer(0);
        // Asking for five missing items from a passer wearing three takes only those three.
        Assert.Equal(3, passer.RunMissingItem(5, 5).Count);
        Assert.Empty(passer.GetEquippedItems());
        int slot = ((List<int>)Game.Field(passer, "MissingItems"))[1];
        Assert.True(passer.CheckItem(slot));
        Assert.Equal(new[] { slot }, passer.GetEquippedItems());
        Assert.Equal(2, passer.GetMissingQty());
        // A slot that has already been returned is refused, and the missing count stays the same.
        Assert.False(passer.CheckItem(slot));
        Assert.Equal(2, passer.GetMissingQty());
    }

    [Fact]
    public void RandomPassersNeverRepeatWithinAWaveAndSkipBannedOnes()
    {
        // Eight fixed seeds each replay the wave start and a skip, so the no-repeat and no-ID-4
        // rules are checked on several random draws.
        for (int seed = 0; seed < 8; seed++)
        {
            Play.Open("Game");
            Random.InitState(seed);
            Play.Click("start");
            Play.Click("debug-skip");
            EngineLoop.Run(EngineLoop.FrameTime);
            List<int> ids = Enumerable.Range(0, Scenes.PasserParent.childCount).Select(i => Game.Passer(i).GetPasserID()).ToList();
            Assert.Equal(2, ids.Count);
            Assert.Equal(2, ids.Distinct().Count());
            Assert.DoesNotContain(4, ids);
        }
    }

    [Fact]
    public void ViewPhaseStopsAfterSevenDays()
    {
        Play.Open("Game");
        Game.SetField(ScoreSystem.singleton, "penaltyMissedValue", 0f);
        Play.Click("start");
        for (int day = 1; day <= 7; day++)
        {
            Game.Morning();
            Assert.Equal(day.ToString(), Game.Text("Day"));
            Play.Click("next");
            EngineLoop.Run(1.1f);
        }
        // After the seventh morning's next click, no further night starts: TimeID stays 0 and the
        // next button stays hidden.
        EngineLoop.Run(20);
        Assert.Equal("7", Game.Text("Day"));
        Assert.Equal(0, Game.Find<Animator>("Passers").parameters["TimeID"]);
        Assert.False(Scenes.Buttons["next"].shown.activeSelf);
    }

    [Fact]
    public void MissedItemsCanAlsoEndTheGame()
    {
        Play.Open("Game");
        // A missed-item penalty of 5 from the starting 5 reaches 0, and game over follows within
        // 0.6 s.
        ScoreSystem.singleton.ReportScoreRemoveMissed(5);
        Assert.Equal("0", Game.Text("ScoreText"));
        EngineLoop.Run(0.6f);
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HourglassIgnoresAStartWithNoTimeOrWhileRunning()
    {
        Play.Open("Game");
        var hourglass = Game.Find<HourglassTimer>();
        var sand = Game.Find<UnityEngine.UI.Slider>("SandLower");
        // A start with no time set does nothing, and the second start while running neither resets
        // the timer nor speeds it up: the sand reads 0.25 at once and 0.5 after 1.5 s.
        hourglass.StartTimer();
        hourglass.SetTimer(4);
        hourglass.StartTimer();
        hourglass.StartTimer();
        Assert.Equal(0.25f, sand.value);
        EngineLoop.Run(1.5f);
        Assert.Equal(0.5f, sand.value);
    }

    [Fact]
    public void MusicRequestForATrackStillFadingIsDropped()
    {
        Play.Open("MainMenu");
        // The menu theme is still fading in, so this request is dropped; once the fade is done,
        // the same request goes through.
        MasterAudio.singleton.PlayMusicOverride(AudioClip.Create("other", 44100, 1, 44100, false), 0);
        EngineLoop.Run(2);
        var track0 = ((AudioSource[])Game.Field(MasterAudio.singleton, "musicSource"))[0];
        Assert.Equal("main-theme", track0.clip.name);
        Assert.Equal(1, track0.volume);
        MasterAudio.singleton.PlayMusicOverride(AudioClip.Create("other", 44100, 1, 44100, false), 0);
        EngineLoop.Run(2);
        Assert.Equal("other", track0.clip.name);
    }
}
