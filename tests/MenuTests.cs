/*
 * Checks the main menu scene. The start and return buttons swap panels, and the saved curMaxLevel
 * decides which level buttons are open. An open button loads its scene, a level with no scene is
 * caught, exit quits and saves, and TempBtnDown opens one more level. Start writes any save text
 * before the scene is built.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// A level counts as open only if its button is interactable and its lock child is hidden, so a
    /// button with just one of these reads as closed.
    /// </summary>
    bool[] Open() => Enumerable.Range(1, 6).Select(i => Get<Button>("Canvas/LevelPanel/levelBtn" + i).interactable && !Obj($"Canvas/LevelPanel/levelBtn{i}/lock").activeSelf).ToArray();

    [Fact]
    public void M1_StartShowsTheLevelPanelAndReturnGoesBack()
    {
        Start(0);
        Assert.True(Obj("Canvas/MainPanel").activeSelf);
        Assert.False(Obj("Canvas/LevelPanel").activeSelf);
        Do("click Canvas/MainPanel/startBtn");
        Assert.False(Obj("Canvas/MainPanel").activeSelf);
        Assert.True(Obj("Canvas/LevelPanel").activeSelf);
        Do("click Canvas/LevelPanel/returnBtn");
        Assert.True(Obj("Canvas/MainPanel").activeSelf);
        Assert.False(Obj("Canvas/LevelPanel").activeSelf);
    }

    [Fact]
    public void M2_LevelLockFollowsTheSave()
    {
        Start(0);
        // With no save file, only level 1 is open.
        Assert.Equal(new[] { true, false, false, false, false, false }, Open());
        Start(0, "{\"curMaxLevel\":3}");
        Assert.Equal(new[] { true, true, true, false, false, false }, Open());
    }

    [Fact]
    public void M3_AnOpenLevelLoadsALockedOneDoesNothing()
    {
        Start(0, "{\"curMaxLevel\":2}");
        // Level 3 is past curMaxLevel 2, so its click leaves scene 0 and the level panel stays up
        // for the next click.
        Do("click Canvas/MainPanel/startBtn", "click Canvas/LevelPanel/levelBtn3", "run 1");
        Assert.Equal(0, Scene);
        Do("click Canvas/LevelPanel/levelBtn2", "run 1");
        Assert.Equal(2, Scene);
    }

    [Fact]
    public void M3_ALevelWithNoSceneIsCaughtAndLogged()
    {
        Start(0, "{\"curMaxLevel\":6}");
        StringWriter console = new StringWriter();
        // Redirected after Start, since Start sends error output to TextWriter.Null.
        System.Console.SetError(console);
        // Without index 6, LoadSceneAsync throws ArgumentException for level 6. The game must then
        // stay in scene 0 and log the expected message.
        SceneManager.scenes.RemoveAt(6);
        Do("click Canvas/MainPanel/startBtn", "click Canvas/LevelPanel/levelBtn6", "run 1");
        Assert.Equal(0, Scene);
        Assert.Contains("没有这一关", console.ToString());
    }

    [Fact]
    public void M4_ExitQuitsAndSavesTheHighestLevel()
    {
        Start(0, "{\"curMaxLevel\":3}");
        Do("click Canvas/MainPanel/exitBtn");
        Assert.True(Engine.quit);
        Assert.Equal("{\"curMaxLevel\":3}", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void M5_TempBtnDownUnlocksOneMoreLevel()
    {
        Start(0);
        Get<MainUIManager>("Canvas").TempBtnDown();
        Assert.Equal(new[] { true, true, false, false, false, false }, Open());
        // curMaxLevel is static and Play.Start resets it to 1, so one call leaves it at 2.
        Assert.Equal(2, MainUIManager.curMaxLevel);
    }
}
