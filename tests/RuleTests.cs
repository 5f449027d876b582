/*
 * Checks timing rules behind the game jobs on a fresh scene: the three-second reload, the
 * two-second slowdown after a hit, the island's single reaction, the kraken's seven-second chase
 * after a loss, and Program.Main reading a file of timed axis values.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, and the start's input file.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void FirePressWithinThreeSecondsFiresNothingAfterThreeItFires()
    {
        // After the first shot, a press at about 2.85 s fires nothing and one 0.2 s later fires
        // again.
        Press("Fire1");
        Engine.Play(2.85f);
        Press("Fire1");
        Assert.Equal(1, Heard("sound Player(Clone) ShootSound"));
        Engine.Play(0.2f);
        Press("Fire1");
        Assert.Equal(2, Heard("sound Player(Clone) ShootSound"));
    }

    [Fact]
    public void SlowdownEndsTwoSecondsAfterTheLastHit()
    {
        Player target = Game.Player2;
        for (int volley = 0; volley < 2; volley++)
        {
            Press("Fire1");
            // Each volley slows player 2 to SLOWEDSPEED until between 1.95 and 2.05 s after the
            // hit, then restores MAXSPEED.
            PlayUntil(() => target.MaxSpeed == Player.SLOWEDSPEED, 1);
            Engine.Play(1.95f);
            Assert.Equal(Player.SLOWEDSPEED, target.MaxSpeed);
            Engine.Play(0.1f);
            Assert.Equal(Player.MAXSPEED, target.MaxSpeed);
            Engine.Play(0.5f);
        }
    }

    [Fact]
    public void IslandAnswersItsFirstHitOnly()
    {
        // A push straight up; the ball keeps its speed of 7 as it bounces between island and bottom wall.
        Game.BallScript.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 1);
        // In 3 s the ball bounces three times, yet the island's bird sound and hit animation come
        // only once.
        Engine.Play(3);
        Assert.Equal(3, Heard("sound Ball(Clone) BounceSound"));
        Assert.Equal(1, Heard("sound Island(Clone) BirdSound"));
        Assert.Equal(1, Heard("animator Island(Clone) Hit True"));
    }

    [Fact]
    public void KrakenChasesAgainSevenSecondsAfterALoss()
    {
        // With the ball in play, left loses its last heart; the kraken is still aligned at 6.9 s
        // and no longer at 7.1 s.
        Engine.Play(5.1f);
        Game.RightScoreCounter.SetScore(2);
        Game.LeftScoreCounter.SetLives(0);
        Engine.Play(6.9f);
        Assert.True(Game.KrakenScript.ShouldAlignToTarget);
        Engine.Play(0.2f);
        Assert.False(Game.KrakenScript.ShouldAlignToTarget);
    }

    [Fact]
    public void StartReportsABadInputLineAndHoldsAnAxisUntilItsNextLine()
    {
        string input = Path.GetTempFileName();
        File.WriteAllLines(input, new[] { "0.5 Horizontal 1", "0.5 Jump 1", "1 Horizontal 0" });
        var output = new StringWriter();
        System.Console.SetOut(output);
        Assert.Equal(0, Program.Main(new[] { "2", input }));
        Assert.Contains("input line 2 can't be read and is skipped: 0.5 Jump 1", output.ToString());
        Assert.Contains("state: player 1 at (-3.14, 0.00) heading 289", output.ToString());
    }
}
