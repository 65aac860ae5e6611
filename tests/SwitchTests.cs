/*
 * Drives the space-switch mechanic through the inherited Play helpers and checks its effects on
 * the scene. The static properties read live state: whether the ball's CharacterController is on,
 * the SwitchCam priority and Camera, and tapBtn's colour. Each assert therefore samples the frame
 * reached by the preceding Do, Hold or RunUntil call. An open switch is checked as control off
 * with priority 11, and a closed one as priority 9. Turn checks the rig's yaw and the tap colour
 * after a turn command.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SwitchTests : Play
{
    /// <summary>
    /// These are the expected tapBtn colours for each selectable copy, plus grey for a blocked one;
    /// they are compared with Assert.Equal.
    /// </summary>
    static readonly Color red = new Color(255.0f / 255, 58.0f / 225, 66.0f / 225);
    static readonly Color green = new Color(102.0f / 255, 255.0f / 255, 102.0f / 255);
    static readonly Color blue = new Color(0.0f, 194.0f / 225, 1.0f);
    static readonly Color grey = new Color(123.0f / 255, 123.0f / 255, 123.0f / 255);

    static bool Control => Ball.GetComponent<CharacterController>().enabled;

    static int Priority => Get<CinemachineVirtualCamera>("SwitchCam").Priority;

    static bool SwitchCamOn => Get<Camera>("SwitchCam").enabled;

    static Color Tap => Get<Image>("Canvas/GamePanel/tapBtn").color;

    static float Alpha(Material material) => material.GetFloat("_AlphaScale");

    /// <summary>
    /// Assert.Same on this result checks that the copy uses the very material instance held in
    /// Scenes, not merely an equal one.
    /// </summary>
    static Material Copy(int space) => Get<MeshRenderer>("World/空间" + space).sharedMaterial;

    /// <summary>
    /// Turns with a key or switch button; the rig then stands at yaw and tapBtn shows the selected
    /// copy's colour.
    /// </summary>
    static void Turn(string command, float yaw, Color tap)
    {
        Do(command, "run 30");
        // C# % keeps the sign of the dividend, so adding 540 and taking % 360 again gives a value
        // in [0, 360), and subtracting 180 gives the signed gap in [-180, 180). For example, rig
        // 359 and yaw 0 give 359, 899, 179, -1, so off is 1.
        float off = Math.Abs(((Obj("World").transform.localEulerAngles.y - yaw) % 360 + 540) % 360 - 180);
        Assert.True(off < 2, "rig is off by " + off);
        Assert.Equal(tap, Tap);
    }

    [Fact]
    public void S1_ATapOnTheGroundOpensTheSwitch()
    {
        Start(2);
        Do("run 40", "click Canvas/GamePanel/tapBtn");
        Assert.False(Control);
        Assert.Equal(11, Priority);
        Assert.False(Obj("World/空间0").activeSelf);
        Assert.Same(Scenes.blueMat, Copy(1));
        Assert.Same(Scenes.greenMat, Copy(2));
        Assert.Same(Scenes.greenMat, Copy(3));
        Assert.True(Obj("Canvas/GamePanel/leftSwitchBtn").activeSelf && Obj("Canvas/GamePanel/rigthSwitchBtn").activeSelf);
        Assert.True(Obj("World/Arrow1").activeSelf && Obj("World/Arrow2").activeSelf);
        // The count returned by RunUntil must fall between 60 and 66 frames after the tap.
        Assert.InRange(RunUntil(() => SwitchCamOn), 60, 66);
        Do("run 40");
        // After 40 more frames the wall is faded to about 0.4, the background is fully transparent
        // and hidden, and the arrows are at 0.8.
        Assert.Equal(0.4f, Alpha(Scenes.wallMats[0]), 0.04f);
        Assert.True(Alpha(Scenes.backGroundMat) <= 0);
        Assert.False(Obj("World/BackGround").activeSelf);
        Assert.Equal(0.8f, Alpha(Scenes.arrowMat), 0.04f);
    }

    [Fact]
    public void S2_KeysAndButtonsTurnTheRigAndSelectTheNextSpace()
    {
        Start(2);
        Do("run 40");
        Hold("rightBtn", 23);
        Do("click Canvas/GamePanel/tapBtn", "run 70");
        // From the asserted yaws, D and rigthSwitchBtn each take 90 off the rig's yaw, while A and
        // leftSwitchBtn add 90: 270, 180, 270, 0 (360), 90.
        Turn("key D", 270, blue);
        Turn("click Canvas/GamePanel/rigthSwitchBtn", 180, green);
        Turn("click Canvas/GamePanel/leftSwitchBtn", 270, blue);
        Turn("key A", 0, red);
        Turn("key A", 90, green);
        Assert.True(Get<Button>("Canvas/GamePanel/tapBtn").interactable);
    }

    [Fact]
    public void S3_ATapOnAnOpenCopyMovesTheBallThereAndCloses()
    {
        Start(2);
        Do("run 40");
        Hold("rightBtn", 23);
        Do("click Canvas/GamePanel/tapBtn", "run 70", "key D", "run 30", "click Canvas/GamePanel/tapBtn");
        // The ball lands at the blue copy's spot facing yaw 90 and takes on blue in its material
        // and in the rightBtn and jumpBtn images.
        Assert.True((Ball.localPosition - new Vector3(-20, 1.19f, 1.53f)).magnitude < 0.05f);
        Assert.Equal(90, Ball.localEulerAngles.y, 0.5f);
        Assert.Same(Scenes.blueMat, Ball.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Equal(blue, Get<Image>("Canvas/GamePanel/rightBtn").color);
        Assert.Equal(blue, Get<Image>("Canvas/GamePanel/jumpBtn").color);
        // The copy that was entered is gone, so Obj returns null for it.
        Assert.Null(Obj("World/空间1"));
        Assert.Equal(9, Priority);
        Assert.False(SwitchCamOn);
        Assert.False(Obj("Canvas/GamePanel/leftSwitchBtn").activeSelf || Obj("Canvas/GamePanel/rigthSwitchBtn").activeSelf);
        // Arrow1 and the faded wall stay until control returns 60 to 66 frames later; only then
        // are the arrows off and the wall and background alphas back to at least 1.
        Assert.True(Obj("World/Arrow1").activeSelf);
        Assert.True(Alpha(Scenes.wallMats[0]) < 0.5f);
        Assert.InRange(RunUntil(() => Control), 60, 66);
        Assert.False(Obj("World/Arrow1").activeSelf || Obj("World/Arrow2").activeSelf);
        Assert.True(Alpha(Scenes.wallMats[0]) >= 1 && Alpha(Scenes.backGroundMat) >= 1);
    }

    [Fact]
    public void S4_TheTutorialShowsItsPrompts()
    {
        Start(1);
        Do("run 40", "click Canvas/GamePanel/tapBtn");
        // After Start(1), the first tap shows OnePromptPanel, and clicking the panel hides it.
        Assert.True(Obj("Canvas/OnePromptPanel").activeSelf);
        Do("click Canvas/OnePromptPanel");
        Assert.False(Obj("Canvas/OnePromptPanel").activeSelf);
        Do("run 70", "key D", "run 30");
        // TwoPromptPanel is still hidden 30 frames after the turn and is shown after 25 more
        // frames, together with tipsBtn.
        Assert.False(Obj("Canvas/TwoPromptPanel").activeSelf);
        Do("run 25");
        Assert.True(Obj("Canvas/TwoPromptPanel").activeSelf);
        Assert.True(Obj("Canvas/GamePanel/tipsBtn").activeSelf);
    }

    [Fact]
    public void S5_FourDeathsAfterASwitchReloadTheLevel()
    {
        Start(2);
        Do("run 40");
        Hold("rightBtn", 23);
        GameObject world = Obj("World");
        Switch("A");
        int deaths = 0;
        bool dying = false;
        RunUntil(() =>
        {
            // This counts rising edges of the static isDeading flag, so a death that spans many
            // frames counts once.
            deaths += SphereMovement.isDeading && !dying ? 1 : 0;
            dying = SphereMovement.isDeading;
            // The loop stops once Obj("World") yields a different object than the one captured
            // before the switch, which is taken as the level having reloaded.
            return Obj("World") != world;
        });
        Assert.Equal(4, deaths);
    }

    [Fact]
    public void LandingAliveEndsTheRestartWatch()
    {
        Start(2);
        Do("run 40");
        Switch("D", "D");
        Do("run 100");
        // 100 frames after the double switch, curTime on World's RestartController must lie
        // between 0.01 and 0.1.
        Assert.InRange(Get<RestartController>("World").curTime, 0.01f, 0.1f);
    }

    [Fact]
    public void CopiesTakeTheirColoursFromTheCurrentSpace()
    {
        Start(2);
        Do("run 40");
        Hold("rightBtn", 23);
        Switch("D");
        Do("run 110", "click Canvas/GamePanel/tapBtn");
        // After the D switch, copy 1 is hidden, copy 0 turns green, and copies 2 and 3 turn red.
        Assert.False(Obj("World/空间1").activeSelf);
        Assert.Same(Scenes.greenMat, Copy(0));
        Assert.Same(Scenes.redMat, Copy(2));
        Assert.Same(Scenes.redMat, Copy(3));
        Vector3 copy = Obj("World/空间0").transform.localPosition;
        Assert.True((copy - new Vector3(1.53f, 6.8f, -20)).magnitude < 0.1f, "copy 0 at " + copy);
    }

    [Fact]
    public void ABlockedCopyGreysTheTapAndATapInTheAirDoesNothing()
    {
        Start(2);
        // The jump is held for 3 frames and then tap is clicked while airborne; priority stays 9
        // and control stays on, so no switch opened.
        Do("run 40", "press Canvas/GamePanel/jumpBtn", "run 3", "release Canvas/GamePanel/jumpBtn", "click Canvas/GamePanel/tapBtn");
        Assert.Equal(9, Priority);
        Assert.True(Control);
        Do("run 120", "click Canvas/GamePanel/tapBtn", "run 70", "key D", "run 30");
        // After landing and turning with D, the selected copy is blocked: tapBtn is grey and not
        // interactable.
        Assert.Equal(grey, Tap);
        Assert.False(Get<Button>("Canvas/GamePanel/tapBtn").interactable);
        // Clicking it anyway leaves the switch open at priority 11 and the ball at z = -20.
        Do("click Canvas/GamePanel/tapBtn", "run 5");
        Assert.Equal(11, Priority);
        Assert.Equal(-20, Ball.localPosition.z, 0.01f);
    }

    [Fact]
    public void OneGroundRayNudgesTheBallOffTheEdge()
    {
        Start(2);
        Do("run 40");
        Switch("D", "D");
        Do("press Canvas/GamePanel/rightBtn");
        // Hold rightBtn until x drops below -21, then release it.
        RunUntil(() => Ball.localPosition.x < -21.0f);
        Do("release Canvas/GamePanel/rightBtn");
        // With one ground ray hitting, IsGround returns 1, and the ball still drifts further
        // toward negative x over the next 3 frames with no input.
        Assert.Equal(1, Ball.GetComponent<SphereMovement>().IsGround());
        float x = Ball.localPosition.x;
        Do("run 3");
        Assert.True(Ball.localPosition.x < x);
    }
}
