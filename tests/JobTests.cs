/*
 * Plays the game scene from its first frame and checks one job per test: the opening layout and
 * kraken release, the arena bounds, steering, firing and reload, cannon hits and speech bubbles,
 * losing hearts and rounds, winning and restarting, and the score counter's limits. Each test sets
 * axes or presses buttons, steps time through Engine, then asserts on positions, velocities,
 * counters and the sound, animator and sprite lines that SceneTest collects. Waits are in seconds
 * at sixty frames each, so a pair such as 4.9 then 0.2 pins an event between two moments.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// One test for each of the ten jobs of the game, played through MainScene.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void MatchStartsWithShipsBallKrakenAndTheReleaseScreen()
    {
        // Ships start mirrored at ±6.64, the ball at (0, 2.5) and the kraken near -8 with the ball
        // as its target; each side has five hearts and no points.
        Assert.Equal((-6.64f, 6.64f), (Game.Player1.transform.position.x, Game.Player2.transform.position.x));
        Rigidbody2D ball = Game.BallScript.GetComponent<Rigidbody2D>();
        Assert.Equal((0f, 2.5f), (ball.transform.position.x, ball.transform.position.y));
        Assert.Equal(-8, Game.KrakenScript.transform.position.y, 1);
        Assert.Same(ball.transform, Game.KrakenScript.Target);
        ScoreCounter left = Game.LeftScoreCounter, right = Game.RightScoreCounter;
        Assert.Equal((5, 0, 5, 0), (left.CurrentLives, left.CurrentScore, right.CurrentLives, right.CurrentScore));
        Assert.Equal(1, Heard("sound Kraken(Clone) KrakenEntrence"));

        // The ball rests under the release screen until between 4.9 and 5.1 s after the first
        // frame, then leaves along x at speed 7 in either direction, hence the absolute value.
        Engine.Play(4.9f);
        Assert.True(Game.ReleaseKrakenUI.activeSelf);
        Assert.Equal(0, ball.velocity.magnitude);
        Engine.Play(0.2f);
        Assert.False(Game.ReleaseKrakenUI.activeSelf);
        Assert.Equal((7f, 0f), (Mathf.Abs(ball.velocity.x), ball.velocity.y));
    }

    [Fact]
    public void ArenaHasSeaWallsAndIslandAroundTheView()
    {
        // Each tile is taken to reach one unit from its centre, and the 9 by 6 tiles together must
        // cover the view of ±8.89 by ±5.
        Transform sea = GameObject.Find("Sea").transform;
        Vector3[] tiles = Enumerable.Range(0, sea.childCount).Select(i => sea.GetChild(i).position).ToArray();
        Assert.True(tiles.Min(t => t.x) - 1 <= -8.89f && tiles.Max(t => t.x) + 1 >= 8.89f);
        Assert.True(tiles.Min(t => t.y) - 1 <= -5 && tiles.Max(t => t.y) + 1 >= 5);
        Assert.Equal(9 * 6, tiles.Length);

        // Each wall sits half a unit outside the view: 8.89 + 0.5 = 9.39 and 5 + 0.5 = 5.5.
        Assert.Equal(-9.39f, GameObject.Find("LeftWall").transform.position.x, 2);
        Assert.Equal(9.39f, GameObject.Find("RightWall").transform.position.x, 2);
        Assert.Equal(5.5f, GameObject.Find("TopWall").transform.position.y, 2);
        Assert.Equal(-5.5f, GameObject.Find("BottomWall").transform.position.y, 2);
        Assert.All(new[] { "LeftWall", "RightWall", "TopWall", "BottomWall" }, wall => Assert.Equal("Wall", GameObject.Find(wall).tag));
        Assert.Equal(5.2f, GameObject.Find("Island(Clone)").transform.position.y, 2);
    }

    [Fact]
    public void ShipsSteerInEightDirectionsAndStopWithoutInput()
    {
        // Player 1 gets right and up, player 2 left; Vertical2 stays 0 from the setup.
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal2", -1);
        Engine.Play(0.75f);
        Vector2 velocity1 = Game.Player1.GetComponent<Rigidbody2D>().velocity, velocity2 = Game.Player2.GetComponent<Rigidbody2D>().velocity;
        // A diagonal keeps speed 7: 7 / √2 ≈ 4.95 on each axis, while player 2 moves at 7 along x
        // alone; headings are checked as ranges, not exact angles.
        Assert.Equal((4.95, 4.95), (System.Math.Round(velocity1.x, 2), System.Math.Round(velocity1.y, 2)));
        Assert.Equal((-7, 0), (System.Math.Round(velocity2.x, 2), velocity2.y));
        Assert.InRange(Game.Player1.transform.rotation.eulerAngles.z, 315, 330);
        Assert.InRange(Game.Player2.transform.rotation.eulerAngles.z, 75, 90);
        Assert.True(Game.Player1.GetComponent<Animator>().GetBool("PlayerMoving"));

        // With both axes released, one second brings player 1 to rest and ends its moving
        // animation.
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Engine.Play(1);
        Assert.Equal(0, Game.Player1.GetComponent<Rigidbody2D>().velocity.magnitude, 2);
        Assert.False(Game.Player1.GetComponent<Animator>().GetBool("PlayerMoving"));
    }

    [Fact]
    public void FiringShootsThreeBallsThenReloads()
    {
        // One press plays the cannon trigger and shot sound once; three cannon balls exist a
        // quarter second later.
        Press("Fire1");
        Assert.Equal(1, Heard("animator Cannon Fire trigger"));
        Assert.Equal(1, Heard("sound Player(Clone) ShootSound"));
        Engine.Play(0.25f);
        Assert.Equal(3, Object.FindObjectsOfType<CannonBall>().Length);

        // A second press at once fires nothing: the ball count and sound count stay, and the
        // reloading bubble shows.
        Press("Fire1");
        Engine.Play(0.25f);
        Assert.Equal(3, Object.FindObjectsOfType<CannonBall>().Length);
        Assert.Equal(1, Heard("sound Player(Clone) ShootSound"));
        Assert.Equal("SpeachBubbleReloadingBase", SpriteOf(Game.Player1.activeSB));
    }

    [Fact]
    public void CannonHitSticksSlowsAndShowsBubbles()
    {
        Press("Fire2");
        PlayUntil(() => Heard("sound Player(Clone) InpactSound") > 0, 1);
        // The striking ball becomes the hit ship's last child and its top speed drops to 3.5; the
        // hit ship gets the icon bubble, the shooter the nice-shot bubble.
        Transform stuck = Game.Player1.transform.GetChild(Game.Player1.transform.childCount - 1);
        Assert.Equal("CannonBall(Clone)", stuck.name);
        Assert.Equal(3.5f, Game.Player1.MaxSpeed);
        Assert.Equal("SpeachBubbleIconBase", SpriteOf(Game.Player1.activeSB));
        Assert.Equal("SpeachBubbleNiceShotBase", SpriteOf(Game.Player2.activeSB));

        // After 0.55 s of moving, the stuck ball is gone and the bubble sits 120 right and 30 up
        // of the ship's screen point; 1.5 s later both bubbles are gone.
        Input.SetAxis("Vertical", 1);
        Engine.Play(0.55f);
        Assert.True(stuck == null);
        Vector3 bubble = Game.Player1.activeSB.transform.position, ship = Camera.main.WorldToScreenPoint(Game.Player1.transform.position);
        Assert.Equal((ship.x + 120, ship.y + 30), (bubble.x, bubble.y));
        Engine.Play(1.5f);
        Assert.True(Game.Player1.activeSB == null && Game.Player2.activeSB == null);

        // Player 1 is now out of line: the next shots hit the wall and are gone.
        Engine.Play(1);
        // The three balls are still alive half a second after the press and all gone 0.7 s later.
        Press("Fire2");
        Engine.Play(0.5f);
        Assert.Equal(3, Object.FindObjectsOfType<CannonBall>().Length);
        Engine.Play(0.7f);
        Assert.Empty(Object.FindObjectsOfType<CannonBall>());
    }

    [Fact]
    public void BallAtASideWallTakesAHeartFromThatSideAndANewBallLeaves()
    {
        Engine.Play(5.1f);
        foreach (ScoreCounter side in new[] { Game.LeftScoreCounter, Game.RightScoreCounter })
        {
            Rigidbody2D ball = Game.BallScript.GetComponent<Rigidbody2D>();
            Assert.Equal(7, ball.velocity.magnitude, 3);
            // The ball leaves left or right at random; here it is sent to each side in turn.
            ball.velocity = new Vector2(side == Game.LeftScoreCounter ? -7 : 7, 0);
            // Within two seconds that side drops from 5 to 4 hearts, its first heart shows
            // NoHeart, and a new ball stands at height 2.5.
            PlayUntil(() => side.CurrentLives == 4, 2);
            Assert.Equal("NoHeart", side.Heart1.sprite.name);
            Assert.Equal(2.5f, Game.BallScript.transform.position.y);
            // The new ball rests between 1.9 and 2.1 s, so the next pass finds it moving at 7
            // again.
            Engine.Play(1.9f);
            Assert.Equal(0, Game.BallScript.GetComponent<Rigidbody2D>().velocity.magnitude);
            Engine.Play(0.2f);
        }
        // Two bounce sounds in total are heard across both passes.
        Assert.Equal(2, Heard("sound Ball(Clone) BounceSound"));
    }

    [Fact]
    public void LosingTheLastHeartLetsTheKrakenTakeTheShipAndStartsANewRound()
    {
        ScoreCounter left = Game.LeftScoreCounter, right = Game.RightScoreCounter;
        // Play runs up to sixty seconds until one side has no hearts; then the ball is gone and
        // the kraken aligns to the losing ship.
        PlayUntil(() => left.CurrentLives == 0 || right.CurrentLives == 0, 60);
        bool leftLost = left.CurrentLives == 0;
        Player loser = leftLost ? Game.Player1 : Game.Player2;
        Assert.Null(Game.BallScript);
        Assert.True(Game.KrakenScript.ShouldAlignToTarget);
        Assert.Same(loser.transform, Game.KrakenScript.Target);

        // Timed from that moment: by 3.05 s the loser is frozen, its death animation fires and the
        // other side scores; by 3.85 s the kraken's cannon and hurt sounds play once; by 6.05 s
        // the ship breaks.
        Engine.Play(3.05f);
        Assert.True(loser.Freeze);
        Assert.Equal(1, Heard("animator Player(Clone) PlayerDeath trigger"));
        Assert.Equal((leftLost ? 0 : 1, leftLost ? 1 : 0), (left.CurrentScore, right.CurrentScore));
        Engine.Play(0.8f);
        Assert.Equal((1, 1), (Heard("sound Kraken(Clone) CannonSound"), Heard("sound Kraken(Clone) KrakenHurt")));
        Engine.Play(2.2f);
        Assert.Equal(1, Heard("sound Kraken(Clone) ShipBreakSound"));

        // The winner hits the lost ship just before the reset; the new board drops both bubbles.
        Press(leftLost ? "Fire2" : "Fire1");
        // One second on, the lost ship is destroyed, two bubbles were shown yet none is left, and
        // both sides have five hearts again.
        Engine.Play(1);
        Assert.True(loser == null);
        Assert.Equal(2, Heard("SpeachBubble(Clone) shown"));
        Assert.Null(GameObject.Find("SpeachBubble(Clone)"));
        Assert.Equal((5, 5), (left.CurrentLives, right.CurrentLives));
        // The new round's ball rests through 2.9 s and moves at speed 7 within 0.2 s more.
        Rigidbody2D ball = Game.BallScript.GetComponent<Rigidbody2D>();
        Engine.Play(2.9f);
        Assert.Equal(0, ball.velocity.magnitude);
        Engine.Play(0.2f);
        Assert.Equal(7, ball.velocity.magnitude, 3);
    }

    [Fact]
    public void ThirdPointWinsTheMatch()
    {
        // Up to 300 s of play; the side with three points gets its win sprite, and the ball and
        // middle wall are removed.
        PlayUntil(() => Game.WinUI.activeSelf, 300);
        bool leftWon = Game.LeftScoreCounter.CurrentScore == 3;
        Assert.Equal(leftWon ? "LeftWin" : "RightWin", SpriteOf(Game.WinUI));
        Assert.Equal(3, leftWon ? Game.LeftScoreCounter.CurrentScore : Game.RightScoreCounter.CurrentScore);
        Assert.Null(Game.BallScript);
        Assert.Null(GameObject.Find("MiddleWall"));
    }

    [Fact]
    public void ClickingTheWinScreenStartsANewMatch()
    {
        // Left is set one point from winning and right to no hearts, then play passes the 3.05 s
        // by which the point is scored.
        Game.LeftScoreCounter.SetScore(2);
        Game.RightScoreCounter.SetLives(0);
        Engine.Play(3.05f);
        Player oldShip = Game.Player1;

        // The click goes straight to the win screen's IPointerClickHandler; after one frame the
        // controller is looked up again and checked instead of Game.
        GameObject.Find("WinUI").GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
        Engine.Step();
        GameController game = GameObject.Find("GameController").GetComponent<GameController>();
        Assert.True(oldShip == null);
        Assert.Equal((0, 5, 0, 5), (game.LeftScoreCounter.CurrentScore, game.LeftScoreCounter.CurrentLives, game.RightScoreCounter.CurrentScore, game.RightScoreCounter.CurrentLives));
        Assert.Equal(-6.64f, game.Player1.transform.position.x);
        Assert.False(game.WinUI.activeSelf);
    }

    [Fact]
    public void ScoreCounterIgnoresValuesOutOfRangeAndMovesWithinIt()
    {
        // Lives of 6 or -1 and scores of 10 or -1 are all ignored, leaving 5 lives and 0 points.
        ScoreCounter counter = Game.LeftScoreCounter;
        counter.SetLives(6);
        counter.SetLives(-1);
        counter.SetScore(10);
        counter.SetScore(-1);
        Assert.Equal((5, 0), (counter.CurrentLives, counter.CurrentScore));

        // From 3 lives one increase gives 4, shown as Heart1 empty and Heart2 full; from 2 points
        // one decrease gives 1, shown as Number1.
        counter.SetLives(3);
        counter.IncreaseLives();
        Assert.Equal(4, counter.CurrentLives);
        Assert.Equal(("NoHeart", "Heart"), (counter.Heart1.sprite.name, counter.Heart2.sprite.name));
        counter.SetScore(2);
        counter.DecreaseScore();
        Assert.Equal(1, counter.CurrentScore);
        Assert.Equal("Number1", counter.NumberHolder.sprite.name);
    }
}
