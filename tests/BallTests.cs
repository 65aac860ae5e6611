/*
 * Plays level scenes 2 and 3 through the Play helpers and checks the ball: its speed, falling and
 * landing, jumping after a switch, death and respawn, reaching the goal and saving, colour boxes,
 * and the materials reset on leaving. Each test starts a scene and sends commands and frame runs
 * through Do, Hold, Switch and RunUntil. It then reads the ball's transform, components and
 * materials. Every timing is a count of frames, so changing a speed or a delay in the game shifts
 * these numbers.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BallTests : Play
{
    /// <summary>
    /// Reads sharedMaterial rather than material, because in the MeshRenderer stub the first read
    /// of material swaps in a copy, so a read here could itself change which material the game's
    /// later writes reach.
    /// </summary>
    static Color BallColor => Ball.GetComponent<MeshRenderer>().sharedMaterial.GetColor("_DiffuseColor");

    /// <summary>
    /// The CharacterController stub's Move returns at once when disabled, so this tells whether
    /// input can move the ball.
    /// </summary>
    static bool Control => Ball.GetComponent<CharacterController>().enabled;

    [Fact]
    public void B1_HoldingAMovementButtonMovesTheBallAtMoveSpeed()
    {
        Start(2);
        // Forty frames let the ball land first, since B2 finds it settled by then. Fifteen held
        // frames then carry it 1.0 along x, which is 1/15 a frame.
        Do("run 40", "press Canvas/GamePanel/rightBtn", "run 15");
        Assert.Equal(1.0f, Ball.localPosition.x, 2);
        // After five frames x is unchanged, so the ball stops as soon as the button is released.
        Do("release Canvas/GamePanel/rightBtn", "run 5");
        Assert.Equal(1.0f, Ball.localPosition.x, 2);
        // Thirty frames at 1/15 a frame move 2 units, from 1.0 to -1.0.
        Hold("leftBtn", 30);
        Assert.Equal(-1.0f, Ball.localPosition.x, 2);
    }

    [Fact]
    public void B2_TheBallFallsFasterUntilTwoGroundRaysHitThenStays()
    {
        Start(2);
        float y0 = Ball.localPosition.y;
        Do("run 5");
        float y1 = Ball.localPosition.y;
        Do("run 5");
        float y2 = Ball.localPosition.y;
        // The drop over frames 5 to 10 is larger than the drop over frames 0 to 5, so the fall
        // speeds up.
        Assert.True(y0 - y1 < y1 - y2);
        Do("run 30");
        float landed = Ball.localPosition.y;
        Assert.InRange(landed, 1.1f, 1.2f);
        Assert.True(Ball.GetComponent<SphereMovement>().IsGround() >= 2);
        Do("run 30");
        // Exact equality: once landed, the ball does not creep at all over 30 more frames.
        Assert.Equal(landed, Ball.localPosition.y);
    }

    /// <summary>
    /// A jump, then after the head hits the ceiling and the ball falls, a fresh press; true when
    /// that press jumped again.
    /// </summary>
    static bool JumpsInTheAir()
    {
        Hold("jumpBtn", 1);
        Do("run 45");
        float falling = Ball.localPosition.y;
        // The ball of curType 2 in B3 rests between 6.7 and 6.9, so a y below 6.9 means the ball
        // has come down again.
        Assert.True(falling < 6.9f);
        Hold("jumpBtn", 1);
        // Hold lasts one frame, so the ball is higher only if that press started a new upward
        // move.
        return Ball.localPosition.y > falling;
    }

    [Fact]
    public void B3_RedJumpsOnceBlueFallsUpAndJumpsDownGreenJumpsTwice()
    {
        Start(2);
        Do("run 40");
        // Twenty-three frames at 1/15 a frame move the ball about 1.53 to the right before the
        // jumps.
        Hold("rightBtn", 23);
        Assert.False(JumpsInTheAir());
        Do("run 90");
        Switch("D");
        Assert.Equal(2, Ball.GetComponent<SphereMovement>().curType);
        Do("run 110");
        // After key D gives curType 2, the ball comes to rest high up. A one-frame jump press then
        // takes it below 6.7, so it jumps downward.
        Assert.InRange(Ball.localPosition.y, 6.7f, 6.9f);
        Hold("jumpBtn", 1);
        Assert.True(Ball.localPosition.y < 6.7f);
        Do("run 130");
        Switch("A");
        Assert.Equal(1, Ball.GetComponent<SphereMovement>().curType);
        Do("run 110");
        // After key A gives curType 1, the second press in the helper does lift the ball, unlike
        // the check at the start of the test.
        Assert.True(JumpsInTheAir());
    }

    [Fact]
    public void B3_BlueRollingOffTheCeilingFallsUpAtOnce()
    {
        Start(2);
        Do("run 40");
        Hold("rightBtn", 23);
        Switch("D");
        Do("run 110", "press Canvas/GamePanel/rightBtn");
        float rested = Ball.localPosition.y;
        // The loop stops when z passes -23 or the ball drops below its rest height. Only a rise
        // above that height passes, and more than 600 frames fails inside RunUntil.
        RunUntil(() => Ball.localPosition.z < -23 || Ball.localPosition.y < rested);
        Assert.True(Ball.localPosition.y > rested);
    }

    [Fact]
    public void B4_ConeKillsFadesToGreyAndRespawns()
    {
        Start(2);
        Do("run 40", "press Canvas/GamePanel/leftBtn");
        RunUntil(() => SphereMovement.isDeading);
        Do("release Canvas/GamePanel/leftBtn", "run 1");
        Assert.False(Control);
        Quaternion spikes = Obj("World/Spikes").transform.localRotation;
        // Death is timed from the frame isDeading turns true: one frame, then 28, then one more.
        // At frame 29 the ball is near grey 0.25 and the spikes have not turned. At frame 30 it is
        // back at (0, 1.5, -20), within 0.05, with control and pure red.
        Do("run 28");
        Assert.Equal(0.25f, BallColor.r, 0.03f);
        Assert.Equal(0.25f, BallColor.g, 0.03f);
        Assert.Equal(spikes, Obj("World/Spikes").transform.localRotation);
        Do("run 1");
        Assert.True((Ball.localPosition - new Vector3(0, 1.5f, -20)).magnitude < 0.05f);
        Assert.True(Control);
        Assert.Equal(new Color(1, 0, 0), BallColor);
    }

    [Fact]
    public void B5_GoalStopsFadesSavesAndShowsSuccess()
    {
        Start(3);
        Do("press Canvas/GamePanel/rightBtn");
        // Losing control while walking right marks the arrival at the goal.
        RunUntil(() => !Control);
        Do("release Canvas/GamePanel/rightBtn");
        Transform goal = Obj("World/Goal").transform;
        Vector3 stopped = goal.localPosition;
        Do("run 20");
        Assert.Equal(stopped, goal.localPosition);
        Assert.True(goal.GetComponent<ScuessSphere>().mat.GetColor("_DiffuseColor").r > 0.8f);
        // Finishing scene 3 saves 4 as the highest level.
        Assert.Equal("{\"curMaxLevel\":4}", File.ReadAllText(SaveFile));
        // The success panel is still hidden 20 frames after the stop and shows by 40.
        Assert.False(Obj("Canvas/SucessPanel").activeSelf);
        Do("run 20");
        Assert.True(Obj("Canvas/SucessPanel").activeSelf);
        // Replaying an earlier level keeps the higher level saved.
        Do("click Canvas/SucessPanel/mainBtn", "run 1", "click Canvas/MainPanel/startBtn", "click Canvas/LevelPanel/levelBtn2", "run 1");
        Do("press Canvas/GamePanel/rightBtn");
        RunUntil(() => Obj("Canvas/SucessPanel").activeSelf);
        Assert.Equal("{\"curMaxLevel\":4}", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void B6_OwnColourBoxLetsTheBallThroughOtherColoursStaySolid()
    {
        Start(2);
        Do("run 40");
        BoxCollider box = Get<BoxCollider>("World/RedBox");
        Hold("rightBtn", 30);
        // While the box lets the ball through, it is a trigger, which the CharacterController
        // stub's Move skips. It also sits on layer 2, which the Physics.Raycast stub skips, and
        // the ball's sphere has radius 2.
        Assert.True(box.isTrigger);
        Assert.Equal(2, box.gameObject.layer);
        Assert.Equal(2, Get<SphereCollider>("World/Sphere").radius);
        Hold("rightBtn", 45);
        // Seventy-five frames in all at 1/15 a frame give x = 5.0, so the box did not block the
        // ball.
        Assert.Equal(5.0f, Ball.localPosition.x, 1);
        Assert.False(box.isTrigger);
        Assert.Equal(0, box.gameObject.layer);
        Assert.Equal(0.65f, Get<SphereCollider>("World/Sphere").radius);
        Switch("D");
        Do("run 110");
        Switch("A");
        Do("run 110", "press Canvas/GamePanel/leftBtn", "run 30");
        // Free, 30 frames left would carry the ball from 5 to 3. Stopping at 4.0 shows the box now
        // blocks it.
        Assert.Equal(4.0f, Ball.localPosition.x, 2);
        Assert.False(box.isTrigger);
    }

    [Fact]
    public void B7_LeavingALevelResetsTheMaterials()
    {
        Start(2);
        // Changes the shared red material on purpose, so that its reset on leaving can be seen.
        Scenes.redMat.SetColor("_DiffuseColor", new Color(0.25f, 0.25f, 0.25f));
        Do("run 40", "click Canvas/GamePanel/tapBtn", "run 30");
        Assert.True(Scenes.wallMats[0].GetFloat("_AlphaScale") < 1);
        Do("click Canvas/GamePanel/menuBtn", "click Canvas/MenuPanel/mainBtn", "run 1");
        // Back in the menu, each material checked has its start value again: red colour, alpha 1,
        // and 0 for the arrow.
        Assert.Equal(new Color(1, 0, 0), Scenes.redMat.GetColor("_DiffuseColor"));
        Assert.Equal(1, Scenes.wallMats[0].GetFloat("_AlphaScale"));
        Assert.Equal(1, Scenes.wallMats[1].GetFloat("_AlphaScale"));
        Assert.Equal(1, Scenes.backGroundMat.GetFloat("_AlphaScale"));
        Assert.Equal(0, Scenes.arrowMat.GetFloat("_AlphaScale"));
    }
}
