/*
 * Decides power-up drops from a table of windows over the integers 0 to 12999: each item has a
 * fixed Base where its window starts and a Modifier that sets its width. Roll draws one number and
 * returns the code of the window it falls in, or 0. The other methods react to game events by
 * widening or narrowing windows inside fixed limits, which changes the odds. StartGame must run
 * before rolls mean anything, because every Modifier starts at 0 and an empty window can never
 * match.
 */
using UnityEngine;

public class PowerUpDrops : MonoBehaviour {
	public static PowerUpDrops PowerHouse;

	/// <summary>
	/// Never assigned, so it stays 0 and the expand window begins at 0.
	/// </summary>
	private int expandBase;
	private int expandModifier;
	/// <summary>
	/// Bases are fixed, spaced so that at every width the methods below can reach, no two windows
	/// overlap and at most one can match a roll.
	/// </summary>
	private int shrinkBase = 600;
	private int shrinkModifier;
	private int superShrinkBase = 1200;
	private int superShrinkModifier;
	private int lazerBase = 1500;
	private int lazerModifier;
	private int magnetBase = 2500;
	private int magnetModifier;
	private int penetBase = 3300;
	private int penetModifier;
	private int fireBase = 4300;
	private int fireModifier;
	private int slowBase = 5300;
	private int slowModifier;
	private int fastenBase = 5900;
	private int fastenModifier;
	private int shrinkBallBase = 6500;
	private int shrinkBallModifier;
	private int expandBallBase = 7200;
	private int expandBallModifier;
	private int splitBallBase = 7900;
	private int splitBallModifier;
	private int splitEightBase = 8500;
	private int splitEightModifier;
	private int setoffBase = 8700;
	private int setoffModifier;
	private int multBase = 9100;
	private int multModifier;
	private int zapBase = 9700;
	private int zapModifier;
	private int fallBase = 10500;
	private int fallModifier;
	private int killBase = 11000;
	private int killModifier;
	private int extraBase = 11800;
	private int extraModifier;
	private int warpBase = 12200;
	private int warpModifier;
	private int gemBase = 12400;
	private int gemModifier;
	private int bigGemBase = 12500;
	private int bigGemModifier;

	void Start(){
		// Publishes this instance through the static field for other scripts to call.
		PowerHouse = this;
	}

	public void StartGame () {
		this.expandModifier = 200;
		this.shrinkModifier = 200;
		this.superShrinkModifier = 100;
		this.lazerModifier = 500;
		this.magnetModifier = 400;
		this.penetModifier = 500;
		this.fireModifier = 500;
		this.slowModifier = 200;
		this.fastenModifier = 200;
		this.shrinkBallModifier = 250;
		this.expandBallModifier = 250;
		this.splitBallModifier = 300;
		this.splitEightModifier = 100;
		this.setoffModifier = 200;
		this.multModifier = 300;
		this.zapModifier = 400;
		this.fallModifier = 250;
		this.killModifier = 300;
		this.extraModifier = 20;
		this.warpModifier = 20;
		this.gemModifier = 50;
		this.bigGemModifier = 10;
	}

	/// <summary>
	/// Resets most widths like StartGame, but steps kill, extra and warp up by one step instead of
	/// resetting them, and leaves the fall width as it was.
	/// </summary>
	public void LevelPass () {
		this.expandModifier = 200;
		this.shrinkModifier = 200;
		this.superShrinkModifier = 100;
		this.lazerModifier = 500;
		this.magnetModifier = 400;
		this.penetModifier = 500;
		this.fireModifier = 500;
		this.slowModifier = 200;
		this.fastenModifier = 200;
		this.shrinkBallModifier = 250;
		this.expandBallModifier = 250;
		this.splitBallModifier = 300;
		this.splitEightModifier = 100;
		this.setoffModifier = 200;
		this.multModifier = 300;
		this.zapModifier = 400;
		this.kill (1);
		this.Extra (1);
		this.warp (1);
		this.gemModifier = 50;
		this.bigGemModifier = 10;

	}

	/// <summary>
	/// Resets only the paddle, weapon, speed, ball size and split widths; setoff, mult, zap, fall,
	/// warp and both gem widths keep their values. Kill steps down one step, for example 300 to
	/// 200, while extra steps up.
	/// </summary>
	public void DeathPowerReset(){
		this.expandModifier = 200;
		this.shrinkModifier = 200;
		this.superShrinkModifier = 100;
		this.lazerModifier = 500;
		this.magnetModifier = 400;
		this.penetModifier = 500;
		this.fireModifier = 500;
		this.slowModifier = 200;
		this.fastenModifier = 200;
		this.shrinkBallModifier = 250;
		this.expandBallModifier = 250;
		this.splitBallModifier = 300;
		this.splitEightModifier = 100;
		this.kill (-1);
		this.Extra (1);
	}

	/// <summary>
	/// A positive value makes expand likelier and both shrinks rarer; zero or negative does the
	/// reverse. Each check lets a width move one step past its threshold, so expand stays in 200 to
	/// 300, shrink in 100 to 200 and superShrink in 50 to 100.
	/// </summary>
	public void paddleSize(int value){
		if (value > 0) {
			if (this.expandModifier <= 250) {
				this.expandModifier += 50;
			}
			if (this.shrinkModifier >= 150) {
				this.shrinkModifier -= 50;
			}
			if (this.superShrinkModifier >= 75) {
				this.superShrinkModifier -= 25;
			}
		}else{
			if (this.expandModifier >= 250) {
				this.expandModifier -= 50;
			}
			if (this.shrinkModifier <= 150) {
				this.shrinkModifier += 50;
			}
			if (this.superShrinkModifier <= 75) {
				this.superShrinkModifier += 25;
			}
		}
	}

	/// <summary>
	/// Both widths move in steps of 100 within 150 to 350; a positive value favours expandBall over
	/// shrinkBall.
	/// </summary>
	public void ballSize(int value){
		if (value > 0) {
			if (this.shrinkBallModifier >= 250) {
				this.shrinkBallModifier -= 100;
			}
			if (this.expandBallModifier <= 250) {
				this.expandBallModifier += 100;
			}
		}else{
			if (this.shrinkBallModifier <= 250) {
				this.shrinkBallModifier += 100;
			}
			if (this.expandBallModifier >= 250) {
				this.expandBallModifier -= 100;
			}
		}
	}

	/// <summary>
	/// Both widths move in steps of 100 within 100 to 300; a positive value favours fasten over
	/// slow.
	/// </summary>
	public void ballSpeed(int value){
		if (value > 0) {
			if (this.slowModifier >= 200) {
				this.slowModifier -= 100;
			}
			if (this.fastenModifier <= 200) {
				this.fastenModifier += 100;
			}
		}else{
			if (this.slowModifier <= 200) {
				this.slowModifier += 100;
			}
			if (this.fastenModifier >= 200) {
				this.fastenModifier -= 100;
			}
		}
	}

	public void ballRearrange(int numberOfBalls){
		// Eight or more balls shut the split window, and two or more shut the split-eight window;
		// fewer restore the start widths.
		if (numberOfBalls >= 8) {
			this.splitBallModifier = 0;
		}else{
			this.splitBallModifier = 300;
		}

		if (numberOfBalls >= 2) {
			this.splitEightModifier = 0;
		}else{
			this.splitEightModifier = 100;
		}
	}

	/// <summary>
	/// A negative change trims each weapon width by one step, down to floors of 100 for lazer,
	/// penet and fire and 50 for magnet; zero or a positive change restores all four at once.
	/// </summary>
	public void powerUp(int change){
		if (change < 0) {
			if (this.lazerModifier >= 200) {
				this.lazerModifier -= 100;
			}
			if (this.magnetModifier >= 100) {
				this.magnetModifier -= 50;
			}
			if(this.penetModifier >= 200){
				this.penetModifier -= 100;
			}
			if (this.fireModifier >= 200) {
				this.fireModifier -= 100;
			}
		}else{
			this.lazerModifier = 500;
			this.magnetModifier = 400;
			this.penetModifier = 500;
			this.fireModifier = 500;
		}
	}

	/// <summary>
	/// setoff, Mult and Zap each switch between two fixed widths; a positive change picks the start
	/// width, and zero or negative picks the lower one, which for setoff is 0 and empties its
	/// window.
	/// </summary>
	public void setoff(int change){
		if (change > 0) {
			this.setoffModifier = 200;
		}else{
			this.setoffModifier = 0;
		}
	}

	public void Mult(int change){
		if (change > 0) {
			this.multModifier = 300;
		}else{
			this.multModifier = 100;
		}
	}

	public void Zap(int change){
		if (change > 0) {
			this.zapModifier = 400;
		} else {
			this.zapModifier = 150;
		}
	}

	/// <summary>
	/// Rises by 20 up to 100, but only falls while at 70 or more, so from 100 it goes 80 then 60
	/// and then stays at 60.
	/// </summary>
	public void Extra(int change){
		if (change > 0) {
			if (this.extraModifier <= 80) {
				this.extraModifier += 20;
			}
		} else {
			if (this.extraModifier >= 70) {
				this.extraModifier -= 20;
			}
		}
	}

	/// <summary>
	/// Moves in steps of 100 within 100 to 400.
	/// </summary>
	public void kill(int change){
		if (change > 0) {
			if (this.killModifier <= 300) {
				this.killModifier += 100;
			}
		} else {
			if (this.killModifier >= 200) {
				this.killModifier -= 100;
			}
		}
	}
	/// <summary>
	/// Rises by 20 up to 100; any change that is not positive zeroes it at once.
	/// </summary>
	public void warp(int change){
		if (change > 0) {
			if (this.warpModifier <= 80) {
				this.warpModifier += 20;
			}
		} else {
			this.warpModifier = 0;
		}
	}

	/// <summary>
	/// Both window bounds are exclusive, so a width m covers m-1 values: with lazer at 500, draws
	/// of 1501 to 1999 return 4, while 1500 matches nothing and returns 0.
	/// </summary>
	public int Roll(){
		int item = Random.Range (0, 13000);
		if (item > expandBase && item < expandBase+expandModifier) {
			return 1;
		}
		if (item > shrinkBase && item < shrinkBase+shrinkModifier) {
			return 2;
		}
		if (item > superShrinkBase && item < superShrinkBase + superShrinkModifier) {
			return 3;
		}
		if (item > lazerBase && item < lazerBase + lazerModifier) {
			return 4;
		}
		if (item > magnetBase && item < magnetBase + magnetModifier) {
			return 5;
		}
		if (item > penetBase && item < penetBase + penetModifier) {
			return 6;
		}
		if (item > fireBase && item < fireBase + fireModifier) {
			return 7;
		}
		if (item > slowBase && item < slowBase + slowModifier) {
			return 8;
		}
		if (item > fastenBase && item < fastenBase + fastenModifier) {
			return 9;
		}
		if (item > shrinkBallBase && item < shrinkBallBase + shrinkBallModifier) {
			return 10;
		}
		if (item > expandBallBase && item < expandBallBase + expandBallModifier) {
			return 11;
		}
		if (item > splitBallBase && item < splitBallBase + splitBallModifier) {
			return 12;
		}
		if (item > splitEightBase && item < splitEightBase + splitEightModifier) {
			return 13;
		}
		if (item > setoffBase && item < setoffBase + setoffModifier) {
			return 14;
		}
		if (item > multBase && item < multBase + multModifier) {
			return 15;
		}
		if (item > zapBase && item < zapBase + zapModifier) {
			return 16;
		}
		if (item > fallBase && item < fallBase + fallModifier) {
			return 17;
		}
		if (item > killBase && item < killBase + killModifier) {
			return 18;
		}
		if (item > extraBase && item < extraBase + extraModifier) {
			return 19;
		}
		if (item > warpBase && item < warpBase + warpModifier) {
			return 20;
		}
		if (item > gemBase && item < gemBase + gemModifier) {
			return 21;
		}
		if (item > bigGemBase && item < bigGemBase + bigGemModifier) {
			return 22;
		}
		return 0;
	}
}
