/*
 * Checks the music crossfade, the screen fade, the opening camera sequence and the TV's dialogue
 * by stepping frames and reading private fields. The last test plays the whole example through
 * Program.Play and checks the scenes it requests.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void SpundManager_CrossfadesOnceObjIsDestroyedAndModeChnSwitchesBack()
    {
        Scenes.Load(0);
        SpundManager music = Find<SpundManager>();
        AudioSource background = Get<AudioSource>(music, "FonMus"), main = Get<AudioSource>(music, "BaseMus");
        GameObject gate = Scenes.Make("Gate");
        Engine.Set(music, "obj", gate);
        Run(1f);
        // While obj exists, only the background track plays. Within 1.1 seconds of its destruction
        // the volumes are expected to swap, and ModeChn(false) swaps them back.
        Assert.Equal((1f, 0f), (background.volume, main.volume));
        Object.Destroy(gate);
        Run(1.1f);
        Assert.Equal((0f, 1f), (background.volume, main.volume));
        music.ModeChn(false);
        Run(1.1f);
        Assert.Equal((1f, 0f), (background.volume, main.volume));
    }

    [Fact]
    public void ScreenDarker_FadesToClearAndToBlackAtTheSpeedChangeModeSets()
    {
        Scenes.Load(1);
        ScreenDarker darker = Find<ScreenDarker>();
        Image image = Get<Image>(darker, "imag");
        Run(Frame);
        Assert.InRange(image.color.a, 0.9f, 0.99f);
        Run(3f);
        Assert.True(image.color == new Color(0, 0, 0, 0));
        Assert.False(darker.IsReady);
        // At speed 60, one 1/60-second frame covers the whole alpha range, so the image is fully
        // black after a single step.
        darker.ChangeMode(true, 60f);
        Run(Frame);
        Assert.True(image.color == new Color(0, 0, 0));
        Assert.True(darker.IsReady);
    }

    [Fact]
    public void Eventer_FliesInHidesFadesAndHandsOverToThePlayersCamera()
    {
        Scenes.Load(0);
        Eventer eventer = Find<Eventer>();
        Camera intro = Get<Camera>(eventer, "StartCamera");
        ScreenDarker darker = Find<ScreenDarker>();
        GameObject curtain = Get<Transform>(eventer, "Disabled").gameObject;
        Run(1f);
        // After one second the intro camera has flown to z ≈ -20.4 with the curtain still up. By
        // three seconds the curtain is gone and the darker's mode is on.
        Assert.Equal(-20.4f, intro.transform.position.z, 1);
        Assert.True(curtain.activeSelf);
        Assert.False(darker.mode);
        Run(2f);
        Assert.False(curtain.activeSelf);
        Assert.True(darker.mode);
        Assert.True(intro.enabled);
        // By seven seconds the second camera has taken over, the Eventer is disabled and the
        // darker's mode is off again.
        Run(4f);
        Assert.False(intro.enabled);
        Assert.True(Get<Camera>(eventer, "SecondCamera").enabled);
        Assert.False(eventer.enabled);
        Assert.False(darker.mode);
    }

    [Fact]
    public void TeEndTVSKR_StartsStepsItsLinesAndEndsOnTheChosenAnswer()
    {
        Scenes.Load(1);
        TeEndTVSKR tv = Find<TeEndTVSKR>();
        TextMeshProUGUI text = Get<TextMeshProUGUI>(tv, "Text");
        Material[] materials = Get<Material[]>(tv, "materials");
        // Walking forward for 1.5 seconds is expected to start the TV: the first line, the first
        // material, and the SpundManager's mode off.
        Hold("Vertical", 1f, 1.5f);
        Assert.Equal("Испытание окончено.", text.text);
        Assert.Same(materials[0], Get<MeshRenderer>(tv, "TV").material);
        Assert.False(Get<bool>(Find<SpundManager>(), "mode"));
        Run(2f);
        Assert.Equal("Осталась формальность.", text.text);
        Run(5.5f);
        Assert.Equal("Вы согласны?", text.text);
        Assert.Equal(2f, Get<Transform>(tv, "YESTE").position.y, 3);

        // YES switches to its own line and the fourth material within a frame. The darker's mode
        // comes on about six seconds later.
        tv.GetChoose("YES");
        Run(Frame);
        Assert.Equal("Чудесно. Вы свободны", text.text);
        Assert.Same(materials[3], Get<MeshRenderer>(tv, "TV").material);
        Run(6.1f);
        Assert.True(Find<ScreenDarker>().mode);
        Assert.False(Get<GameObject>(tv, "YESend").activeSelf);
        Run(3f);
        Assert.True(Get<GameObject>(tv, "YESend").activeSelf);
        // With Space held, no scene is requested within one second, and scene 0 is requested
        // within 3.5.
        Input.SetKey(KeyCode.Space, true);
        Run(1f);
        Assert.Equal(-1, SceneManager.requested);
        Run(2.5f);
        Assert.Equal(0, SceneManager.requested);
    }

    [Fact]
    public void TeEndTVSKR_NoShowsItsOwnLineAndEnding()
    {
        Scenes.Load(1);
        TeEndTVSKR tv = Find<TeEndTVSKR>();
        tv.GetChoose("NO");
        Run(10f);
        Assert.Equal("Это просто формальность. Можете убираться с этой планеты", Get<TextMeshProUGUI>(tv, "Text").text);
        Assert.True(Get<GameObject>(tv, "NOend").activeSelf);
        Assert.False(Get<GameObject>(tv, "YESend").activeSelf);
    }

    [Fact]
    public void Chooser_PassesItsAnswerWhenThePlayerEntersOnly()
    {
        Scenes.Load(1);
        TeEndTVSKR tv = Find<TeEndTVSKR>();
        Transform player = Find<PlayerMove>().transform;
        player.gameObject.layer = 0;
        player.position = new Vector3(-3, 1, 12);
        Run(Frame);
        // On layer 0, the player standing at the chooser leaves choose at its initial "d". Back on
        // layer 6 and entering again, the chooser passes YES.
        Assert.Equal("d", Get<string>(tv, "choose"));
        player.position = new Vector3(0, 1, 0);
        Run(Frame);
        player.gameObject.layer = 6;
        player.position = new Vector3(-3, 1, 12);
        Run(Frame);
        Assert.Equal("YES", Get<string>(tv, "choose"));
    }

    [Fact]
    public void Example_PlaysFromTheLevelToTheEndingsRequestForSceneZero()
    {
        var lines = new List<string>();
        // Program.Play is expected to request the Ending scene and then scene 0, logging the TV's
        // YES line on the way.
        Assert.Equal(new[] { Scenes.Ending, 0 }, Program.Play(lines.Add));
        Assert.Contains(lines, line => line.Contains("TV Чудесно. Вы свободны"));
    }
}
