/*
 * Checks the level's panels and the scene changes they cause. The menu pauses time and swaps
 * panels, restart and main load scenes, tips open a prompt, and the success panel leads on or
 * back. Each test starts a level through Play and reads which panels are active, Time.timeScale
 * and the active build index.
 */
using Cinemachine;
using UnityEngine;
using Xunit;

public class LevelUiTests : Play
{
    [Fact]
    public void U1_MenuPausesAndReturnResumes()
    {
        Start(2);
        Do("click Canvas/GamePanel/menuBtn");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Obj("Canvas/GamePanel").activeSelf);
        Assert.True(Obj("Canvas/MenuPanel").activeSelf);
        Do("click Canvas/MenuPanel/returnBtn");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Obj("Canvas/GamePanel").activeSelf);
        Assert.False(Obj("Canvas/MenuPanel").activeSelf);
    }

    [Fact]
    public void U2_MainLoadsTheMenuAndRestartReloadsTheLevel()
    {
        Start(2);
        GameObject world = Obj("World");
        Do("run 40", "click Canvas/GamePanel/tapBtn", "run 70");
        Do("click Canvas/GamePanel/menuBtn", "click Canvas/MenuPanel/restartBtn", "run 2");
        Assert.Equal(2, Scene);
        // A new World object shows that the level was built again rather than kept.
        Assert.NotSame(world, Obj("World"));
        // Restarted during a switch: the new level starts with the switch closed.
        Do("run 40", "click Canvas/GamePanel/tapBtn");
        Assert.Equal(11, Get<CinemachineVirtualCamera>("SwitchCam").Priority);
        Do("click Canvas/GamePanel/menuBtn", "click Canvas/MenuPanel/mainBtn", "run 1");
        Assert.Equal(0, Scene);
        // The menu had set timeScale to 0, and going to the main scene puts it back to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void U3_TipsShowThePromptAndCloseHidesIt()
    {
        Start(2);
        Do("click Canvas/GamePanel/tipsBtn");
        Assert.True(Obj("Canvas/PromptPanel").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Do("click Canvas/PromptPanel/menuBg/closeBtn");
        Assert.False(Obj("Canvas/PromptPanel").activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// Holds right from the start of the level until the success panel shows, then checks that the
    /// panel paused time.
    /// </summary>
    void Win(int level)
    {
        Start(level);
        Do("press Canvas/GamePanel/rightBtn");
        RunUntil(() => Obj("Canvas/SucessPanel").activeSelf);
        Do("release Canvas/GamePanel/rightBtn");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void U4_SuccessPanelLeadsToTheNextLevelOrTheMenu()
    {
        Win(1);
        Do("click Canvas/SucessPanel/nextLevelBtn", "run 1");
        // Start(level) takes the level number as the build index, so next from level 1 loads scene
        // 2.
        Assert.Equal(2, Scene);
        Win(1);
        Do("click Canvas/SucessPanel/mainBtn", "run 1");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void NextLevelFromTheLastLevelGoesToTheMenu()
    {
        Win(6);
        Do("click Canvas/SucessPanel/nextLevelBtn", "run 1");
        // Level 6 has nothing after it, and its next button returns to scene 0.
        Assert.Equal(0, Scene);
    }
}
