/*
 * Checks the moving props after Start(2), frame by frame: a bobbing platform, turning spikes, a
 * box attached to the ball and the goal portal's particles. Each test drives the scene with the
 * inherited Start, Do, Hold and Engine.Frame helpers, then asserts positions, rotations or
 * particle state. The platform and spikes tests also click tapBtn to check that the motion halts
 * while switching.
 */
using System;
using UnityEngine;
using Xunit;

public class PropTests : Play
{
    [Fact]
    public void P1_PlatformBobsWithinHightAndStandsStillWhileSwitching()
    {
        Start(2);
        Transform platform = Obj("World/Platform").transform;
        // Both extremes start at 3, so every frame can widen them; the asserts expect the platform
        // to reach 5 and 1, a swing of 2 either side of 3.
        float top = 3, bottom = 3;
        for (int i = 0; i < 400; i++)
        {
            Engine.Frame();
            top = Math.Max(top, platform.localPosition.y);
            bottom = Math.Min(bottom, platform.localPosition.y);
        }
        Assert.Equal(5, top, 0.02f);
        Assert.Equal(1, bottom, 0.02f);
        Do("click Canvas/GamePanel/tapBtn");
        float y = platform.localPosition.y;
        Do("run 30");
        // Exact equality: after the tap the height must not change at all over 30 frames.
        Assert.Equal(y, platform.localPosition.y);
    }

    [Fact]
    public void P2_SpikesTurnAtSpeedAndStopWhileSwitching()
    {
        Start(2);
        Transform spikes = Obj("World/Spikes").transform;
        float z = spikes.localEulerAngles.z;
        Do("run 30");
        // Over 30 frames z must reach z + 330, which mod 360 is z - 30, one degree per frame
        // backwards; the % keeps the expected value in the 0 to 360 range that localEulerAngles
        // reports.
        Assert.Equal((z + 330) % 360, spikes.localEulerAngles.z, 0.1f);
        Do("run 10", "click Canvas/GamePanel/tapBtn");
        Quaternion stopped = spikes.localRotation;
        Do("run 30");
        Assert.Equal(stopped, spikes.localRotation);
    }

    [Fact]
    public void P3_MoveBoxKeepsItsOffsetFromTheSphere()
    {
        Start(2);
        Do("run 40");
        Obj("World/RedBox").AddComponent<MoveBox>().MoveWithSphere(Ball);
        // Holding left for 15 frames must leave the ball at x = -1 and the box at x = 2, 3 units
        // apart.
        Hold("leftBtn", 15);
        Assert.Equal(-1, Ball.localPosition.x, 0.01f);
        Assert.Equal(2, Obj("World/RedBox").transform.localPosition.x, 0.01f);
    }

    [Fact]
    public void P4_PortalParticlesRunBackThenClear()
    {
        Start(2);
        ParticleSystem portal = Get<ParticleSystem>("World/Goal/Portal");
        ParticleSystem child = Get<ParticleSystem>("World/Goal/Portal/Particles");
        Do("run 29");
        Assert.Equal(1.0f, portal.time, 0.01f);
        Assert.Equal(1.0f, child.time, 0.01f);
        Assert.True(portal.isPlaying);
        Do("run 31");
        // 31 frames later the portal time is back at 0 and neither system is playing.
        Assert.Equal(0, portal.time);
        Assert.False(portal.isPlaying || child.isPlaying);
    }
}
