/*
 * Tests of play inside a level. Game.Play saves level n as the next one, opens it and waits for
 * the serve; the tests then throw the ball, hit bricks or call the controller directly. They read
 * positions, directions, brick counts and the rendered screen. Grid cells are found through
 * Game.At, where column c sits at x = −25.5 + 2.5c and row r at y = 16.5 − r.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Passes when actual lies within 0.05 of expected, so 9.95 accepts anything from 9.9 to 10.0;
	/// it is used for directions that go through trigonometry.
	/// </summary>
	static void Near(float expected, float actual)
	{
		Assert.InRange(actual, expected - 0.05f, expected + 0.05f);
	}

	[Fact]
	public void ALevelIsPlayedFromItsLayoutWithTheBallServedOnTheMagnetPaddle()
	{
		using (Game game = new Game()) {
			game.Start();
			string level = game.Do("click World No. 1", "click Level 1");
			Assert.Contains("ScoreText: Score: 0", level);
			// Level 1 opens with 7 bricks, all counted as left to clear.
			Assert.Contains("Playfield: 7 bricks on screen, 7 left to clear", level);
			Assert.Contains("|.....3.1.2.2......|", level);
			// After a second, the serve rests on the paddle at x 0 and is held there.
			Assert.Contains("Ball at (0.00, -13.71, 0.00) held", game.Do("wait 1"));
			// A touch at x 640, half of the default 1280 width, followed by a drag of 10 moves the
			// paddle right, and the held ball keeps the paddle's x.
			game.Do("touch 640", "drag 10", "wait 0.1");
			float x = game.Paddle.transform.position.x;
			Assert.True(x > 0);
			Assert.Equal(x, game.Ball.transform.position.x);
			// With no further drag, the paddle stays where it is.
			game.Do("wait 0.5");
			Assert.Equal(x, game.Paddle.transform.position.x);
			// Releasing the touch launches the ball upward; two seconds later one brick has gone
			// and the score is 8.
			game.Do("release");
			Assert.True(game.Ball.getVectors().y > 0);
			string played = game.Do("wait 2");
			Assert.Contains("ScoreText: Score: 8", played);
			Assert.Contains("Playfield: 6 bricks on screen, 6 left to clear", played);
		}
	}

	[Fact]
	public void TheBallBouncesOffTheSideAndTopWalls()
	{
		using (Game game = new Game()) {
			game.Play(1);
			// A throw at a side wall flips only x, and a throw at the top flips only y, each
			// within 0.4 s.
			game.Throw(new Vector3(-21, -5, 0), -5, 1);
			game.Do("wait 0.4");
			Assert.Equal(new Vector2(5, 1), game.Ball.getVectors());
			game.Throw(new Vector3(15, 14, 0), 1, 5);
			game.Do("wait 0.4");
			Assert.Equal(new Vector2(1, -5), game.Ball.getVectors());
		}
	}

	[Fact]
	public void ThePaddleSendsTheBallAtAnAngleSetByWhereItLands()
	{
		using (Game game = new Game()) {
			game.Play(1);
			// Touching and releasing serves the held ball, so the throws below move a free ball.
			game.Do("touch 640", "release", "wait 0.1");
			// Each landing x on the full paddle is paired with the angle of the outgoing
			// direction, which keeps a length of 10; for example, landing at 1.2143 sends the ball
			// out at 52.5°, as (6.09, 7.93).
			float[] landings = { 1.2143f, 2.6f, 0 };
			float[] degrees = { 52.5f, 15, 0 };
			for (int i = 0; i < landings.Length; i++) {
				game.Throw(new Vector3(landings[i], -13.5f, 0), 0, -10);
				game.Do("wait 0.1");
				Vector2 direction = game.Ball.getVectors();
				if (degrees[i] == 0) {
					// Straight up is nudged to keep x at least 1.
					Near(1, direction.x);
					// 9.95 is √(100 − 1), the y that keeps the length at 10 once x is 1.
					Near(9.95f, direction.y);
				} else {
					Near(10 * Mathf.Cos(degrees[i] * Mathf.Deg2Rad), direction.x);
					Near(10 * Mathf.Sin(degrees[i] * Mathf.Deg2Rad), direction.y);
				}
			}
			game.Throw(new Vector3(-0.1f, -13.5f, 0), 0, -10);
			game.Do("wait 0.1");
			// Just left of the centre, the nudge keeps the ball going left.
			Near(-1.14f, game.Ball.getVectors().x);
			// A halved paddle gives the same angle at the same share of its width.
			game.Catch(3);
			// 0.6071 is half of 1.2143, so the halved paddle must give the same 52.5°, and the
			// ball must still be moving afterwards.
			game.Throw(new Vector3(0.6071f, -13.5f, 0), 0, -10);
			game.Do("wait 0.1");
			Near(10 * Mathf.Cos(52.5f * Mathf.Deg2Rad), game.Ball.getVectors().x);
			Assert.NotEqual(0, game.Ball.speed);
		}
	}

	[Fact]
	public void ABrickTurnsTheBallByTheFaceItMeets()
	{
		using (Game game = new Game()) {
			game.Play(1);
			// Deflection is called directly, after ChangeDirection has set the direction, so no
			// physics step runs between placing the ball and reading the result.
			Collideable brick = game.Bricks()[0];
			Vector3 center = brick.transform.position;
			BallControl ball = game.Ball;
			// The ball is placed above the brick (0.6 up), to its right (1.5 across) and below it;
			// the face it meets decides which component flips.
			ball.transform.position = center + new Vector3(0, 0.6f, 0);
			ball.ChangeDirection(-1f, -10f);
			brick.Deflection(ball.gameObject, new Vector2(-1, -10));
			Assert.Equal(new Vector2(-1, 10), ball.getVectors());
			ball.transform.position = center + new Vector3(1.5f, 0, 0);
			ball.ChangeDirection(-5f, -1f);
			brick.Deflection(ball.gameObject, new Vector2(-5, -1));
			Assert.Equal(new Vector2(5, -1), ball.getVectors());
			ball.transform.position = center + new Vector3(0, -0.6f, 0);
			ball.ChangeDirection(1f, 10f);
			brick.Deflection(ball.gameObject, new Vector2(1, 10));
			Assert.Equal(new Vector2(1, -10), ball.getVectors());
			// A sideways (−2, 0) call from below the brick gives (1.5, 0.5) rather than a plain
			// flip.
			brick.Deflection(ball.gameObject, new Vector2(-2, 0));
			Assert.Equal(new Vector2(1.5f, 0.5f), ball.getVectors());
		}
	}

	[Fact]
	public void PlainArmorAndGhostBricksBreakAfterTheirHits()
	{
		using (Game game = new Game()) {
			// Level 20 is item 20 of world 1 under Play's mapping.
			game.Play(20);
			int left = game.Controller.bricks;
			Collideable plain = game.Brick('1');
			plain.Hit(1);
			// The brick leaves, and the count drops, only after a frame; the == null checks rely
			// on a destroyed object comparing equal to null.
			game.Do("wait 0.02");
			Assert.True(plain == null);
			Assert.Equal(left - 1, game.Controller.bricks);
			Collideable armor = game.Brick('D');
			SpriteRenderer look = armor.GetComponentInChildren<SpriteRenderer>();
			// Armor shows cracked after one hit and grey after two, and breaks on the third.
			armor.Hit(1);
			Assert.Equal("armor cracked", look.sprite.name);
			armor.Hit(1);
			Assert.Equal("armor grey", look.sprite.name);
			armor.Hit(1);
			Collideable ghost = game.Brick('F');
			// A ghost's first hit moves its sprite to the Table sorting layer, and the second hit
			// breaks it.
			ghost.Hit(1);
			Assert.Equal("Table", ghost.GetComponentInChildren<SpriteRenderer>().sortingLayerName);
			ghost.Hit(1);
			string screen = game.Do("wait 0.02");
			Assert.True(armor == null && ghost == null);
			// Three bricks went but the count fell by only two, because ghosts are outside the
			// count; the zap test adds them to it.
			Assert.Equal(left - 2, game.Controller.bricks);
			Assert.Contains("ScoreText: Score: 24", screen);
		}
	}

	[Fact]
	public void SpecialBricksResistUntilZappedOrMetByAPenetratingBall()
	{
		using (Game game = new Game()) {
			game.Play(20);
			// At(8, 0) is the cell at x −25.5, y 8.5, and At(8, 5) is the one at x −13, y 8.5.
			Collideable semi = game.Brick('J'), hard = game.At(8, 0), harder = game.At(8, 5);
			semi.Hit(1);
			Assert.Equal("semi hard", semi.GetComponentInChildren<SpriteRenderer>().sprite.name);
			semi.Hit(1);
			// Neither two hits on the semi brick nor a hit of 3 on the hard one breaks them.
			hard.Hit(3);
			game.Do("wait 0.02");
			Assert.True(semi != null && hard != null);
			int left = game.Controller.bricks;
			// A penetrating ball thrown up from 1.5 below breaks the harder brick, yet the count
			// stays the same.
			game.Controller.PenetBalls();
			game.Throw(harder.transform.position + new Vector3(0, -1.5f, 0), 0.1f, 10);
			game.Do("wait 0.1");
			Assert.True(harder == null);
			// A zero direction stops the ball before the count is read.
			game.Throw(new Vector3(0, -5, 0), 0, 0);
			Assert.Equal(left, game.Controller.bricks);
			int specials = game.Bricks().FindAll(b => b is Ghost || b is SemiDestructible || b is Indestructible).Count;
			// Zapping brings every ghost, semi and indestructible brick into the count and lets
			// them break in one hit, as the semi and hard bricks then show.
			game.Controller.ZapBricks();
			Assert.Equal(left + specials, game.Controller.bricks);
			Assert.Equal("semi zapped", semi.GetComponentInChildren<SpriteRenderer>().sprite.name);
			Assert.Equal("armor grey", game.Brick('D').GetComponentInChildren<SpriteRenderer>().sprite.name);
			semi.Hit(1);
			hard.Hit(1);
			game.Do("wait 0.02");
			Assert.True(semi == null && hard == null);
			Assert.Equal(left + specials - 2, game.Controller.bricks);
		}
	}

	[Fact]
	public void AnExplosiveBrickClearsItsThreeByThreeArea()
	{
		using (Game game = new Game()) {
			game.Play(20);
			int left = game.Controller.bricks;
			// A hit on the explosive at row 5, column 5 removes the 3 × 3 block of rows and
			// columns 4 to 6, nine bricks including itself. The check over rows and columns 3 to 7
			// shows that the ring around the block is untouched.
			game.At(5, 5).Hit(1);
			game.Do("wait 0.02");
			for (int row = 3; row <= 7; row++) {
				for (int column = 3; column <= 7; column++) {
					bool inside = row >= 4 && row <= 6 && column >= 4 && column <= 6;
					Assert.Equal(!inside, game.At(row, column) != null);
				}
			}
			Assert.Equal(left - 9, game.Controller.bricks);
		}
	}

	[Fact]
	public void ExplosivesMultiplyIntoTheirFourNeighboursAwayFromTheEdges()
	{
		using (Game game = new Game()) {
			game.Play(20);
			// MultiplyExp turns the explosive's four side neighbours into explosives, but not the
			// diagonal (4, 4) or the armor at the left edge (4, 0); the count it leaves matches a
			// fresh rescan, and the cells are checked after a frame.
			game.Controller.MultiplyExp();
			int counted = game.Controller.bricks;
			game.Controller.ReScanBricks();
			Assert.Equal(game.Controller.bricks, counted);
			game.Do("wait 0.02");
			foreach (int[] cell in new int[][] { new int[] { 4, 5 }, new int[] { 6, 5 }, new int[] { 5, 4 }, new int[] { 5, 6 } })
				Assert.IsType<Explosive>(game.At(cell[0], cell[1]));
			Assert.IsType<Brick>(game.At(4, 4));
			Assert.IsType<Armor>(game.At(4, 0));
		}
	}

	[Fact]
	public void BricksFallARowOnTheFirstCallAndThenEveryThird()
	{
		using (Game game = new Game()) {
			game.Play(1);
			// The first call moves the layout down one row: the cell at row 3, column 6 empties
			// and row 4 gains a brick.
			game.Controller.FallBricks();
			// Substring(24) drops the first row, the line break, the two-space indent and the next
			// bar, so the check needs a line ending "......3.3.1.......|" directly above
			// "|.....3.1.2.2......|".
			Assert.Contains("|.....3.1.2.2......|\n  |......3.3.1.......|\n  |.....3.1.2.2......|".Substring(24), game.player.Screen());
			Assert.Null(game.At(3, 6));
			Assert.NotNull(game.At(4, 6));
			Assert.NotNull(game.At(5, 5));
			// After two more calls, row 5, column 5 still holds a brick; the third call fills row
			// 6, and all 7 bricks are still counted.
			game.Controller.FallBricks();
			game.Controller.FallBricks();
			Assert.NotNull(game.At(5, 5));
			game.Controller.FallBricks();
			Assert.NotNull(game.At(6, 5));
			Assert.Equal(7, game.Controller.bricks);
		}
	}

	[Fact]
	public void PointsGrowWithTheMultiplierThatPaddleHitsBuild()
	{
		using (Game game = new Game()) {
			game.Play(1);
			// The serve's landing on the paddle made the multiplier 1.
			game.Controller.AddPoint();
			// The score reaches 18, 30 and 52 after the later AddPoint calls, so those calls add
			// 12 and 22 as the multiplier grows.
			for (int i = 0; i < 4; i++)
				game.Controller.AddMultp();
			game.Controller.AddPoint();
			Assert.Contains("Score: 18", game.player.Screen());
			game.Controller.SplitBalls();
			game.Do("wait 0.02");
			for (int i = 0; i < 10; i++)
				game.Controller.AddMultp();
			game.Controller.AddPoint();
			Assert.Contains("Score: 30", game.player.Screen());
			for (int i = 0; i < 100; i++)
				game.Controller.AddMultp();
			game.Controller.AddPoint();
			Assert.Contains("Score: 52", game.player.Screen());
		}
	}

	[Fact]
	public void LifeIconsShowTheLivesBeyondTheOneInPlay()
	{
		using (Game game = new Game()) {
			game.Play(1);
			// The icons count the lives beyond the ball in play, so 3 lives show 2 icons and 4
			// show 3; at 6 lives a single icon stands beside the text x 5.
			Assert.Contains("Lives: 3 (life icons shown: 2)", game.player.Screen());
			game.Controller.LifeUp();
			Assert.Contains("Lives: 4 (life icons shown: 3)", game.player.Screen());
			game.Controller.LifeUp();
			game.Controller.LifeUp();
			string many = game.player.Screen();
			Assert.Contains("Lives: 6 (life icons shown: 1)", many);
			Assert.Contains("LifeText:  x 5", many);
		}
	}
}
