/*
 * Plays the game through Program.Run and checks both the returned state line and the live
 * components. Every test gets a fresh scene from the constructor. Start rebuilds the start scene,
 * and the empty line runs one frame, which leaves the test in level 1, as
 * StartSceneLeadsIntoLevelOne also shows. The expected numbers come from the fixed step: one frame
 * of a force F on a mass of 1 changes the velocity by F * 0.02.
 */
using UnityEngine;
using Xunit;

/// <summary>The game played on the example's level with typed input.</summary>
public class GameTests
{
    /// <summary>
    /// Gravity is the vertical speed lost in one step, 9.81 * 0.02 = 0.1962. Push is the speed one
    /// step of move_force 20 adds, 0.4.
    /// </summary>
    const float Gravity = 9.81f * Engine.Step, Push = 20 * Engine.Step;
    static GameObject Player => Program.Find<player_movement1>().gameObject;
    static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    static Transform Arm => Program.Find<Player_Shoot>().transform;

    public GameTests()
    {
        Program.Start();
        Program.Run("");
    }

    static string Aim(float dx, float dy)
    {
        // At 60 pixels per unit, a mouse offset of (10, 10) from the arm's screen point aims at 45
        // degrees.
        var screen = Camera.main.WorldToScreenPoint(Arm.position);
        return $"mouse={screen.x + dx},{screen.y + dy}";
    }

    [Fact]
    public void RunPushesByInputUpToMaxSpeedAndFaces()
    {
        Assert.Contains("Speed 0.5", Program.Run("h=0.5"));
        // Half the axis gives half a push: 0.5 * 0.4 = 0.2.
        Assert.Equal(Push * 0.5f, Body.velocity.x, 3);
        Program.Run("60 h=1");
        // The expected value is 5.4, one push above max_speed 5.
        Assert.Equal(5 + Push, Body.velocity.x, 3);
        Program.Run("60 h=-1");
        Assert.Equal(-5 - Push, Body.velocity.x, 3);
        Assert.Contains("facing -1", Program.Run("5"));
    }

    [Fact]
    public void JumpOnlyFromThePlatform()
    {
        Assert.Contains("Jump True", Program.Run("2 jump"));
        // The jump force over one step gives 300 * 0.02 = 6, less one step of gravity, which is
        // 5.8038.
        Assert.Equal(300 * Engine.Step - Gravity, Body.velocity.y, 3);
        Program.Run("5");
        float vy = Body.velocity.y;
        Assert.Contains("Jump False", Program.Run("2 jump"));
        // Once off the platform, a jump does nothing and two frames only lose 2 * 0.1962.
        Assert.Equal(vy - 2 * Gravity, Body.velocity.y, 3);
    }

    [Fact]
    public void PunchStopsThePlayerDead()
    {
        Program.Run("10 h=1 jump");
        Assert.Contains("Attack True", Program.Run("2 fire1"));
        Assert.Equal(0, Body.velocity.x);
        // After the punch, only the last step's gravity is left in the vertical speed.
        Assert.Equal(-Gravity, Body.velocity.y, 3);
    }

    [Fact]
    public void FlipMirrorsOnlyWhenInputPointsAway()
    {
        Assert.Contains("flip 1", Program.Run("3"));
        Assert.Contains("flip -1", Program.Run("h=-0.2"));
        Assert.Contains("flip -1", Program.Run("3"));
        Assert.Contains("flip 1", Program.Run("h=1"));
    }

    [Fact]
    public void ArmAimsAndFiresOneRocketPerDelay()
    {
        Program.Run(Aim(10, 10));
        Assert.Equal(45, Arm.rotation.eulerAngles.z, 3);
        // x 4 places the player well inside the first platform.
        Player.transform.position = new Vector3(4, 0.5f);
        Program.Run("fire1 " + Aim(300, 400));
        var rocket = Program.Find<Rocket>();
        Assert.Equal(Program.Find<Player_Shoot>().rocketspawn.transform.position, rocket.transform.position);
        Program.Run("");
        var velocity = rocket.GetComponent<Rigidbody2D>().velocity;
        // The speed is 1500 * 0.02 = 30, compared to zero decimal places.
        Assert.Equal(1500 * Engine.Step, velocity.magnitude, 0);
        // The rocket flies along the 300-by-400 pixel offset, a slope of 4/3.
        Assert.Equal(400f / 300, velocity.y / velocity.x, 2);
        Program.Run("14");
        Assert.Contains("rockets 1", Program.Run("fire1"));
        Assert.Contains("rockets 2", Program.Run("fire1"));
    }

    [Fact]
    public void BlastAtTheGapEdgeExplodesOncePushesAndClearsUp()
    {
        // x 9 is one unit from the platform's right edge at 10, and aiming down and right hits
        // that edge.
        Player.transform.position = new Vector3(9, 0.5f);
        Program.Run("fire1 " + Aim(40, -60));
        var blast = Program.Find<explode>().GetComponent<CircleCollider2D>();
        Program.Run("2");
        Assert.Equal(1f, blast.radius);
        Assert.Contains("explosions 1", Program.Run("2"));
        Assert.True(Body.velocity.x < 0);
        // Adding back one step of gravity leaves a knock of magnitude 6.
        Assert.Equal(300 * Engine.Step, (Body.velocity + new Vector2(0, Gravity)).magnitude, 3);
        Assert.Contains("rockets 0", Program.Run(""));
        Assert.Contains("explosions 0", Program.Run("36"));
    }

    [Fact]
    public void KillzoneAndFire3RestartTheLevel()
    {
        var first = Player;
        // x 11 is over the gap, so within 60 frames the player falls to the killzone, and the
        // level restarts with a new player at (0, 0.5).
        first.transform.position = new Vector3(11, 0.5f);
        Assert.StartsWith("level 1 pos (0.00, 0.50)", Program.Run("60"));
        Assert.NotSame(first, Player);
        Player.transform.position = new Vector3(1, 0.5f);
        Assert.StartsWith("level 1 pos (0.00, 0.50)", Program.Run("fire3"));
    }

    [Fact]
    public void ExitLoadsTheNextLevel()
    {
        // Starting at x 22 and running right for 30 frames reaches the exit box at 23.5.
        Player.transform.position = new Vector3(22, 0.5f);
        Assert.StartsWith("level 2", Program.Run("30 h=1"));
    }

    [Fact]
    public void TriggersWithOtherTagsNeitherRestartNorAdvance()
    {
        // These tags differ in case from "killzone" and "nextlevel", which Build uses, so they
        // must not match.
        Program.Box(Program.Place(0, 0.5f, "Killzone"), 2, 2).isTrigger = true;
        Program.Box(Program.Place(0, 0.5f, "NextLevel"), 2, 2).isTrigger = true;
        var player = Player;
        Assert.StartsWith("level 1", Program.Run("2"));
        Assert.Same(player, Player);
    }

    [Fact]
    public void StartSceneLeadsIntoLevelOne()
    {
        Program.Start();
        Assert.Null(Program.Find<player_movement1>());
        Assert.StartsWith("level 1 pos", Program.Run(""));
    }

    [Fact]
    public void GroundedFollowsSurfaceContact()
    {
        Assert.Contains("grounded True", Program.Run(""));
        // Two frames after the jump, the player has already left the platform.
        Assert.Contains("grounded False", Program.Run("2 jump"));
        Assert.Contains("grounded True", Program.Run("60"));
    }
}
