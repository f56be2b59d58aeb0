/*
 * These tests open each scene of examples/Play, drive it through the Play helpers and the shared
 * Game lookups, and check what a player would see or hear. Each test opens its scene first, so no
 * test relies on state left by another. EngineLoop.Run advances play time in seconds, which lets
 * the assertions pin down when things happen as well as what happens. Private fields are read or
 * set by reflection, either to see state the screen does not show or to force a rare case such as
 * a late wave.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test a job of JOBS.md, played through the scenes of examples/Play.</summary>
public class JobTests
{
    /// <summary>
    /// Reads MasterAudio's private source array by reflection; in the Game scene slot 0 plays the
    /// songs and slot 1 the ambience, as the clip names asserted below show.
    /// </summary>
    static AudioSource Music(int track) => ((AudioSource[])Game.Field(MasterAudio.singleton, "musicSource"))[track];

    static string Scene => SceneManager.GetActiveScene().name;

    static string Score => Game.Text("ScoreText");

    /// <summary>The transition shows at once; the scene stays for just under half a second, then changes.</summary>
    static void LoadsHalfASecondAfter(string transition, string from, string to)
    {
        Assert.True(Game.Find<Transform>(transition).gameObject.activeSelf);
        // Running 0.45 s and then 0.1 s brackets the switch: the old scene must still be active at
        // 0.45 s and the new one by 0.55 s.
        EngineLoop.Run(0.45f);
        Assert.Equal(from, Scene);
        EngineLoop.Run(0.1f);
        Assert.Equal(to, Scene);
    }

    [Fact]
    public void MenuMusicFadesInAndMasterAudioLivesOn()
    {
        Play.Open("MainMenu");
        Assert.Equal("main-theme", Music(0).clip.name);
        Assert.True(Music(0).volume < 1);
        // A second of play takes the volume from below 1 to full, so the fade-in finishes within a
        // second.
        EngineLoop.Run(1);
        Assert.Equal(1, Music(0).volume);
        Music(0).volume = 0;
        // After the fade has finished, asking for the same clip again from silence must fade it
        // back up rather than leave it at zero.
        MasterAudio.singleton.PlayMusicOverride(Music(0).clip, 0);
        EngineLoop.Run(1);
        Assert.Equal(1, Music(0).volume);
        MasterAudio first = MasterAudio.singleton;
        Play.Click("play");
        EngineLoop.Run(1);
        Assert.Equal("Game", Scene);
        // Single fails if the Game scene added a second MasterAudio, and Same proves the menu's
        // instance is the one that survived the scene change.
        Assert.Same(first, Game.Live<MasterAudio>().Single());
    }

    [Fact]
    public void ButtonsPlayOneShotsOnTheSfxSource()
    {
        Play.Open("MainMenu");
        string heard = Game.Heard(() => Play.Click("play"));
        Assert.Contains("SFX one-shot blip", heard);
        Assert.Contains("SFX one-shot start-sound", heard);
    }

    [Fact]
    public void SceneChangesHalfASecondAfterTheTransitionAndOnlyOnce()
    {
        Play.Open("MainMenu");
        Play.Click("credits");
        // Credits has already started a transition, so this play click must neither restart the
        // timer nor change the target, and the scene still lands on Credits.
        Play.Click("play");
        LoadsHalfASecondAfter("TransitionPanel", "MainMenu", "Credits");
    }

    [Fact]
    public void GameMusicMovesOnWrapsAndMorningReplacesNightAmbience()
    {
        Play.Open("Game");
        Assert.Equal("song-a", Music(0).clip.name);
        Assert.Equal("night-crickets", Music(1).clip.name);
        // At 8.3 s song-a is fading out (volume below 1), by 9.8 s song-b plays at full volume,
        // and by 14.8 s the list has wrapped back to song-a.
        EngineLoop.Run(8.3f);
        Assert.Equal("song-a", Music(0).clip.name);
        Assert.True(Music(0).volume < 1);
        EngineLoop.Run(1.5f);
        Assert.Equal("song-b", Music(0).clip.name);
        Assert.Equal(1, Music(0).volume);
        EngineLoop.Run(5);
        Assert.Equal("song-a", Music(0).clip.name);
        Game.Find<Audio_GameScene>().SwitchToMorning();
        EngineLoop.Run(1);
        Assert.Equal("morning-birds", Music(1).clip.name);
    }

    [Fact]
    public void StartWaveSpawnsTheSetPasserThenARandomUnbannedOne()
    {
        Play.Open("Game");
        Play.Click("start");
        Assert.Equal(2, Scenes.PasserParent.childCount);
        Assert.Equal(0, Game.Passer(0).GetPasserID());
        Assert.Equal(new[] { 0, 1, 2 }, Game.Passer(0).GetEquippedItems());
        Passer random = Game.Passer(1);
        // IDs 1 to 3 only, because 0 is already on screen and ID 4 never comes up at random (see
        // RuleTests).
        Assert.InRange(random.GetPasserID(), 1, 3);
        List<int> worn = random.GetEquippedItems();
        Assert.InRange(worn.Count, 1, 2);
        Assert.Equal(worn.Count, worn.Distinct().Count());
        // Each worn item shows as one active Image under the passer, so the count of those Images
        // must equal the count of worn items.
        Assert.Equal(worn.Count, Game.Tree(random.transform).Count(g => g.activeSelf && g.GetComponent<UnityEngine.UI.Image>() != null));
    }

    [Fact]
    public void ViewPhaseRunsFromNightToMorning()
    {
        Play.Open("Game");
        Play.Click("start");
        var canvas = Game.Find<Animator>("Passers");
        var sand = Game.Find<UnityEngine.UI.Slider>("SandLower");
        Assert.Equal("Hourglass-Spin", Game.Find<Animator>("Hourglass").state);
        Assert.Equal(1, canvas.parameters["PositionPhase"]);
        EngineLoop.Run(3);
        Assert.Equal(false, canvas.parameters["isBouncy"]);
        // After 3 s of the view phase the sand is partway down, neither empty nor full.
        Assert.InRange(sand.value, 0.2f, 0.6f);
        // Time stops when the morning dialog opens, which marks the end of the night.
        Game.Until(() => Time.timeScale == 0);
        Assert.Equal(1, sand.value);
        Assert.Equal(2, canvas.parameters["PositionPhase"]);
        Assert.Equal(1, canvas.parameters["TimeID"]);
        Assert.Equal(true, Game.Find<Animator>("Maid").parameters["PhaseID"]);
        Assert.False(Game.Find<ParticleSystem>("Lights").isPlaying);
        Assert.Equal("1", Game.Text("Day"));
        Assert.True(Scenes.RayBlock.activeSelf);
        var library = Game.Find<PasserLibManager>();
        List<int> lost = Enumerable.Range(0, 2).Select(Game.Passer)
            .SelectMany(p => ((List<int>)Game.Field(p, "MissingItems")).Select(slot => library.GetEquippables(p.GetPasserID())[slot])).ToList();
        Assert.NotEmpty(lost);
        // Every lost item appears as an icon, plus exactly three distractors; Subset checks that
        // the lost IDs are contained in the icon IDs.
        Assert.Equal(lost.Count + 3, Game.Icons().Count);
        Assert.Subset(Game.Icons().ToHashSet(), lost.ToHashSet());
        Game.Morning();
        Assert.Equal(1, canvas.parameters["PositionPhase"]);
        Assert.Equal("morning-birds", Music(1).clip.name);
    }

    [Fact]
    public void DialogPausesTimeAndFollowsDialognext()
    {
        Play.Open("Game");
        var dialog = Game.Find<DialogSystem>();
        // Entry 2 leads to entry 4, so continue follows the entry's next link rather than index
        // plus one; the second click ends the dialog, which restores time and lifts the ray block.
        dialog.NewDialog(2);
        Assert.Equal("Maid", Game.Text("Name"));
        Assert.Equal(dialog.dialogs[2].dialog, Game.Text("Line"));
        Assert.Equal(0, Time.timeScale);
        Play.Click("continue");
        Assert.Equal(dialog.dialogs[4].dialog, Game.Text("Line"));
        Assert.Equal(0, Time.timeScale);
        Play.Click("continue");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.RayBlock.activeSelf);
        Assert.Equal("BubbleBlipExit", dialog.speechBubble.GetComponent<Animator>().state);
    }

    [Fact]
    public void DraggedIconFollowsThePointerAndDropsBackBelowTheLimit()
    {
        Play.Open("InventoryTest");
        EngineLoop.Run(EngineLoop.FrameTime);
        foreach (DragObjek d in Game.Live<DragObjek>())
        {
            Assert.InRange(d.transform.localPosition.x, 20, 480);
            Assert.InRange(d.transform.localPosition.y, 10, 100);
        }
        DragObjek icon = Game.Live<DragObjek>().First();
        Vector3 start = icon.transform.localPosition;
        var pointer = new PointerEventData { pointerDrag = icon.gameObject, delta = new Vector2(10, 40) };
        icon.OnBeginDrag(pointer);
        icon.OnDrag(pointer);
        // The icon moves by half the pointer delta, so (10, 40) moves it by (5, 20).
        Assert.Equal(start.x + 5, icon.transform.localPosition.x, 3);
        Assert.Equal(start.y + 20, icon.transform.localPosition.y, 3);
        Assert.Equal(0.6f, icon.GetComponent<CanvasGroup>().alpha);
        pointer.delta = new Vector2(0, 400);
        icon.OnDrag(pointer);
        icon.OnEndDrag(pointer);
        // A further 400 upward would pass the top limit, so the drop clamps y to 100, the upper
        // bound checked for every icon above; x keeps its earlier offset.
        Assert.Equal(100, icon.transform.localPosition.y);
        Assert.Equal(start.x + 5, icon.transform.localPosition.x, 3);
        Assert.Equal(1, icon.GetComponent<CanvasGroup>().alpha);
        // Dropping on the tray is not a return, so the icon stays alive and where it was.
        Play.Drag(icon.IdBarangHilang, "tray");
        EngineLoop.Run(EngineLoop.FrameTime);
        Assert.True(icon != null);
        Assert.Equal(100, icon.transform.localPosition.y);
    }

    [Fact]
    public void ReturnedItemIsRewardedAndAWrongOneCostsAMistake()
    {
        Play.Open("Game");
        Play.Click("start");
        Game.Morning();
        Passer owner = Game.Passer(0);
        int slot = ((List<int>)Game.Field(owner, "MissingItems"))[0];
        var slots = (GameObject[])Game.Field(owner, "allEquippedItems");
        var speech = (UnityEngine.UI.Text)Game.Field(owner, "speechText");
        var mood = (Animator)Game.Field(owner, "speechAnim");
        // Passer 0 wears items 0, 1 and 2 in slots 0, 1 and 2, so its slot number is also the item
        // ID, and any icon above 2 cannot belong to it.
        int wrong = Game.Icons().First(id => id > 2);

        string heard = Game.Heard(() => Play.Drag(slot, "passer 0"));
        EngineLoop.Run(EngineLoop.FrameTime);
        Assert.True(slots[slot].activeSelf);
        // The score starts at 5, so 6 means a correct return earns 1, and the 4 below means a
        // wrong one costs 2.
        Assert.Equal("6", Score);
        Assert.Contains("one-shot jingle-correct", heard);
        Assert.Contains(speech.text, new[] { "Thank you!", "That's mine!" });
        Assert.Equal("BubbleBlip", mood.state);
        Assert.DoesNotContain(slot, Game.Icons());

        heard = Game.Heard(() => Play.Drag(wrong, "passer 0"));
        EngineLoop.Run(EngineLoop.FrameTime);
        Assert.Equal("4", Score);
        Assert.Contains("one-shot jingle-wrong", heard);
        Assert.Contains(speech.text, new[] { "That isn't mine.", "Never seen it." });
        Assert.Equal("BubbleSplatter", mood.state);
        Assert.Contains(wrong, Game.Icons());
    }

    [Fact]
    public void ScoreIsClampedWholeAndGameOverFollowsZero()
    {
        Play.Open("Game");
        Assert.Equal("5", Score);
        ScoreSystem.singleton.ReportScoreAdd(20);
        // Adding 20 to 5 clamps at 10.
        Assert.Equal("10", Score);
        ScoreSystem.singleton.ReportScoreRemoveMistaken(3);
        Game.SetField(ScoreSystem.singleton, "rewardValue", 0.4f);
        ScoreSystem.singleton.ReportScoreAdd(1);
        // Traced: 10 − 3×2 = 4, then +1×0.4 = 4.4, which shows as the whole number 4.
        Assert.Equal("4", Score);
        ScoreSystem.singleton.ReportScoreRemoveMistaken(3);
        // 4.4 − 3×2 goes below zero and clamps to 0, which starts the game-over transition.
        Assert.Equal("0", Score);
        LoadsHalfASecondAfter("Transition", "Game", "GameOver");
    }

    [Fact]
    public void EndWaveChargesMissingItemsAndStartsTheNextWave()
    {
        Play.Open("Game");
        Play.Click("start");
        Game.Morning();
        int missing = Enumerable.Range(0, 2).Sum(i => Game.Passer(i).GetMissingQty());
        Passer old = Game.Passer(0);
        Play.Click("next");
        Assert.False(Scenes.Buttons["next"].shown.activeSelf);
        // Ending the wave costs 1 per item still missing, and the pool of unused passers refills
        // with all five IDs.
        Assert.Equal((5 - missing).ToString(), Score);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, (List<int>)Game.Field(Game.Find<PasserManager>(), "unusedPassers"));
        // The icons are gone by 0.9 s, but the old passer is destroyed only between 0.9 s and 1.1
        // s, and its replacement pair arrives by then.
        EngineLoop.Run(0.9f);
        Assert.Empty(Game.Icons());
        Assert.True(old != null);
        EngineLoop.Run(0.2f);
        Assert.True(old == null);
        Assert.Equal(2, Scenes.PasserParent.childCount);

        Game.Morning();
        Game.SetField(ScoreSystem.singleton, "penaltyMissedValue", 0f);
        // With no penalty, and the wave count forced to 7, this next click ends the last wave and
        // leads to Credits instead of another night.
        Game.SetField(Game.Find<WaveManager>(), "currWaveNum", 7);
        Play.Click("next");
        EngineLoop.Run(1.1f);
        Assert.Equal("Credits", Scene);
    }

    [Fact]
    public void DebugButtonsReturnAnItemAndSkipTheWave()
    {
        Play.Open("Game");
        Play.Click("start");
        Game.Morning();
        Passer first = Game.Passer(0);
        int slot = ((List<int>)Game.Field(first, "MissingItems"))[0];
        int missing = first.GetMissingQty();
        // This debug button returns the first missing item as a correct drop would, so the score
        // gains 1.
        Play.Click("debug-correct");
        Assert.Equal(missing - 1, first.GetMissingQty());
        Assert.True(((GameObject[])Game.Field(first, "allEquippedItems"))[slot].activeSelf);
        Assert.Equal("6", Score);
        // Skipping replaces the passers without charging for missing items, so the score stays at
        // 6.
        Play.Click("debug-skip");
        EngineLoop.Run(EngineLoop.FrameTime);
        Assert.True(first == null);
        Assert.Equal(2, Scenes.PasserParent.childCount);
        Assert.Equal("6", Score);
    }

    [Fact]
    public void CreditsScrollUpAndStopAt1000()
    {
        Play.Open("Credits");
        Transform credits = Game.Find<Creditscroll>().transform;
        EngineLoop.Run(10);
        // After 10 s the credits are still near y = 0; by 40 s they have reached 1000 and stay
        // there.
        Assert.InRange(credits.localPosition.y, -1, 2);
        EngineLoop.Run(30);
        Assert.Equal(1000, credits.localPosition.y);
        EngineLoop.Run(1);
        Assert.Equal(1000, credits.localPosition.y);
    }

    [Fact]
    public void InventoryTestSceneSpawnsItsLists()
    {
        Play.Open("InventoryTest");
        List<int> icons = Game.Icons();
        Assert.Equal(5, icons.Count);
        Assert.Contains(0, icons);
        Assert.Contains(4, icons);
        // The test scene spawns five icons, 0 and 4 among them, but never 1 or 2.
        Assert.DoesNotContain(1, icons);
        Assert.DoesNotContain(2, icons);
    }

    [Fact]
    public void SpeechBubbleHidesAtItsAnimationEndAndShowsAgain()
    {
        Play.Open("Game");
        Play.Click("start");
        Passer passer = Game.Passer(0);
        var bubble = (GameObject)Game.Field(passer, "speechObject");
        passer.TriggerCorrectResponse();
        Assert.True(bubble.activeSelf);
        // AnimDisable, the hook at the end of the bubble's animation, hides the bubble, and the
        // next response must show it again.
        bubble.GetComponent<TextBubbleBehavior>().AnimDisable();
        Assert.False(bubble.activeSelf);
        passer.TriggerIncorrectResponse();
        Assert.True(bubble.activeSelf);
    }
}
