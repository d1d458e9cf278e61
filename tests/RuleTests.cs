/*
 * Unit tests that start a match through Host, feed inputs with Program.Play, and check animator
 * flags, body velocity, hit points and logged output. Each test sets up its own match or run, and
 * later steps depend on the state left by earlier Play calls.
 */
using System.Linq;
using Observer;
using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class RuleTests
{
    [Fact]
    public void AttackFlagClearsAfterThreeTenthsOrAtTheFourthPressAndBackBeatsFront()
    {
        Host.Match();
        Animator anim = Host.Player.myAnim;
        Program.Play("G");
        Program.Play("13");
        Assert.True(anim.GetBool("skillG"));
        Program.Play("2");
        Assert.False(anim.GetBool("skillG"));
        for (int press = 1; press <= 3; press++) {
            Program.Play("G");
        }
        Assert.True(anim.GetBool("skillG"));
        Program.Play("G");
        Assert.False(anim.GetBool("skillG"));
        // Pressing A and D together with G sets backG and leaves frontG unset.
        Program.Play("A D G");
        Assert.True(anim.GetBool("backG"));
        Assert.False(anim.GetBool("frontG"));
    }

    [Fact]
    public void WJumpsOnlyFromTheGroundWhileOnJumpAlwaysJumps()
    {
        Host.Match();
        Rigidbody2D body = Host.Player.myRig;
        Program.Play("W");
        Program.Play("5");
        Program.Play("W");
        Assert.True(body.velocity.y < 9.5f);
        Program.Play("OnJump");
        Assert.True(body.velocity.y > 9.5f);
    }

    [Fact]
    public void NoDamageLandsBeyondReachInTheAirOrAfterGameOver()
    {
        UIController ui = Host.Match();
        Program.Play("G");
        Assert.Equal(200f, Host.Enemy.myHP);
        Program.Play("20");
        // The enemy is placed 0.5 units from the player, yet this G press still leaves its HP at
        // 200.
        Host.Enemy.myTranform.position = new Vector3(-3f, 0.5f, 0);
        Host.Player.myTranform.position = new Vector3(-3.5f, 0.5f, 0);
        Program.Play("G");
        Assert.Equal(200f, Host.Enemy.myHP);
        Host.Player.takeDame(20);
        Assert.Equal(200f, Host.Player.myHP);
        Program.Play("30");
        // Once OnGameOver is posted, takeDame(20) on either side leaves both at 200.
        ui.PostEvent(EventID.OnGameOver);
        Host.Player.takeDame(20);
        Host.Enemy.takeDame(20);
        Assert.Equal(200f, Host.Player.myHP);
        Assert.Equal(200f, Host.Enemy.myHP);
    }

    [Fact]
    public void WinComesWithoutTheAdWhenAdsWereNeverInitialised()
    {
        // The run is "150" followed by 80 repeats of "16 G"; the output must report a win with no
        // Advertisement.Show.
        string output = Host.Run("GamePlay", new[] { "150" }.Concat(Enumerable.Repeat("16 G", 80)).ToArray());
        Assert.Contains("GameOver shown Win", output);
        Assert.DoesNotContain("Advertisement.Show", output);
    }
}
