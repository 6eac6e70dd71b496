/*
 * Runs a brick-breaking game session from one Unity component, reachable through the static
 * ControlStation. Bricks sit in an 18 by 18 grid, matris, indexed [row, column]. A running count,
 * bricks, tracks the bricks that count toward clearing. AddBrick, ZapBricks, MultiplyExp and
 * DestroyedAt keep that count, and ReScanBricks rebuilds it every 15 seconds of play. A lost ball
 * goes from DestroyBall through LifeDown and CheckLife to Death, which clears the balls and arms a
 * 1.5 second respawn that Update carries out. Levels come in chapters of 20 and are started by
 * LoadLevel or LoadChapter, advanced by LevelCleared and NextLevel, and ended by GameOver, with
 * progress, gems and top-five score tables kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class GameController : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static GameController ControlStation;
	public GoogleAnalyticsV3 googleAnalytics;
	public bool isLaunchVersion;
	public GameObject[] PowerUps;
	public GameObject[] PowerDowns;
	public GameObject[] Powers;

	public LevelRenamer[] levelNames;

	public GameObject MainMenu;
	public GameObject LevelClearPanel;
	public GameObject GameOverPanel;
	public GameObject VideoPanel;
	public GameObject BlackBack;
	public GameObject PauseButton;

	public GameObject[] InGameGui;
	public GameObject ScoreText;
	public GameObject lifeGui;
	public GameObject[] Explosion;
	public List<BallControl> balls;
	public GameObject TouchArea;
	public GameObject[] ScrollAreas;
	private BoardManager manager;
	private LifeSystem lifeSys;
	/// <summary>
	/// Brick grid, 18 by 18, indexed [row, column]. In ExplosionAt's mapping row 0 is at the top,
	/// with row growing as localPosition.y falls, and FallBricks moves bricks toward higher rows.
	/// </summary>
	private Collideable[,] matris;
	private Explosive[] fuseList;

	public bool FusePause { get; set; }
	public bool inTheGame { get; set; }
	public int RemainingBallsInList;
	/// <summary>
	/// Set by Death. While it is true, Update counts timer up to 1.5 seconds and then asks the
	/// board manager to spawn elements again.
	/// </summary>
	private bool respawnDelay;
	
	private byte life;
	private bool levelLoading;
	private bool VideoWatched;
	private bool GemBoost;
	/// <summary>
	/// Cooldown on power drops. An explosion sets it to 12 when it is zero, and each later
	/// DestroyedAt spends one instead of rolling for a drop.
	/// </summary>
	private int expBaricade;
	/// <summary>
	/// How many more power drops DestroyedAt may spawn. SplitReset puts it back to 2, SplitPop adds
	/// one, and each spawned drop takes one.
	/// </summary>
	private int splitAble;
	/// <summary>
	/// Countdown for FallBricks. The grid shifts when it reaches zero and it is then set to 3.
	/// BeginLevel and Death set it to 1 so the next call shifts.
	/// </summary>
	private int shiftAmount;
	private int modify;
	private int unlocked;
	private int currentLevel;
	private int gems;
	/// <summary>
	/// Raised by AddMultp and read by AddPoint for the bonus; cleared at level start and in Death.
	/// </summary>
	private float scoreMultiplier;
	private float timer;
	private float CheckTimer;
	/// <summary>
	/// Bricks still counting toward the level; DestroyedAt calls LevelCleared when it reaches zero.
	/// </summary>
	public int bricks;
	private int Version=1;

	// Use this for initialization
	void Start () 
	{
		CheckTimer = 0f;
		inTheGame = false;
		ControlStation = this;
		manager = GameObject.FindGameObjectWithTag ("BoardManager").GetComponent<BoardManager>();
		balls = new List<BallControl>();
		// The grid size must match the 18 by 18 loops used throughout this class.
		matris = new Collideable[18,18];
		lifeSys = lifeGui.GetComponent<LifeSystem>();
		
		splitAble = 2;
		VideoWatched = false;
		GemBoost = false;
		respawnDelay = false;
		FusePause = false;
		modify = 0;
		bricks = 0;
		timer = 0;

		// SetPlayerPrefs must run before the Gem read so a first run picks up its default of 10.
		SetPlayerPrefs ();
		gems = PlayerPrefs.GetInt ("Gem");
		MainMenu.SetActive (true);
		if(isLaunchVersion)
		GoogleAnalyticsV3.instance.StartSession ();
	}


	/// <summary>
	/// Three independent checks run each frame. Escape hands exit to the ad handler, a pending
	/// respawn fires after 1.5 s, and during play the brick count is rebuilt from the grid every 15
	/// s.
	/// </summary>
	void Update(){
		if (Input.GetKey ("escape")) {
			AdHandler.instance.ExitGame();
		}
		if (respawnDelay) {
			timer += Time.deltaTime;
			if (timer > 1.5f) {
				manager.ElementSpawn ();
				respawnDelay = false;
				timer = 0;
			}		
		}
		if (inTheGame) {
			CheckTimer+=Time.deltaTime;
			if(CheckTimer>15){
				CheckTimer = 0;
				ReScanBricks ();
			}
		}
	}


	/// <summary>
	/// A win records currentLevel as LeftOff and raises MaxUnlocked if it is higher; a loss writes
	/// 0. DeltaGems(0) leaves the gems as they are but rewrites and saves them.
	/// </summary>
	public void Save(bool win){
		if(win)
		 UpdatePlayerPrefs (currentLevel);
		else{
			UpdatePlayerPrefs (0);
		}
		
		DeltaGems (0);
	}

	/// <summary>
	/// Sets three lives, with both last-life offers open again: begin plus two moreLife calls keep the
	/// display in step with life.
	/// </summary>
	public void NewGame(){
		VideoWatched = false;
		GemBoost = false;
		life = 3;
		lifeSys.begin ();
		lifeSys.moreLife ();
		lifeSys.moreLife ();
	
	}

	/// <summary>
	/// Grants three lives after the last one was lost, then calls Death to reset balls, powers and
	/// board elements and arm the respawn.
	/// </summary>
	public void GemCont(){
		LifeUp ();
		LifeUp ();
		LifeUp ();
		Death ();
	}

	public void LifeUp(){
		life++;
		lifeSys.moreLife ();

	}

	/// <summary>
	/// Every lost life passes through CheckLife, which ends in Death whether or not lives remain.
	/// </summary>
	public void LifeDown(bool powerUp){
		life--;
		lifeSys.loseLife ();
		CheckLife();
	}

	/// <summary>
	/// On the last life the player first gets the video offer, then the gem continue, and only then
	/// game over. VideoWatched and GemBoost record which offers have been used and are cleared in
	/// NewGame and GameOver.
	/// </summary>
	public void CheckLife(){
		if (life == 0) {
						Death ();
						// Death has just armed the respawn. It is cancelled here so nothing spawns
						// while an offer or game over is showing.
						respawnDelay = false;
						TouchArea.SetActive (false);
						PauseButton.SetActive (false);
						if (VideoWatched) {
								if (GemBoost) {
										GameOver ();
								} else {
										GemContinuePanelActivate ();
								}
						} else {	

								WatchVideo ();
			}
				}else {
				Death ();
		}
	}

	/// <summary>
	/// Marks the video offer as used as soon as it is shown, so the next time life reaches zero
	/// goes to the gem offer.
	/// </summary>
	void WatchVideo(){
		BlackBack.SetActive (true);
		VideoPanel.SetActive (true);
		PauseButton.SetActive (false);
		VideoWatched = true;
		inTheGame = false;
	}

	/// <summary>
	/// Once this has run, the next time life reaches zero leads to GameOver.
	/// </summary>
	void GemContinuePanelActivate(){
		BlackBack.SetActive (true);
		GameOverPanel.SetActive (true);
		PauseButton.SetActive (false);
		GemBoost = true;
		inTheGame = false;
	}

	public int GetUnlocked(){
		return unlocked;
	}

	public int GetGems(){
		return gems;
	}

	/// <summary>
	/// Common start for every level: background and board are set up for level, then play is
	/// switched on and the multiplier cleared. Lives and score are left to LoadLevel, LoadChapter
	/// and NextLevel.
	/// </summary>
	public void BeginLevel(int level){
			shiftAmount = 1;
			BackGroundChanger.BackGround.BeginLevel(level);
			manager.SetupLevel (level);
		PauseButton.SetActive (true);
		MainMenu.SetActive (false);
		levelLoading = false;
		inTheGame = true;
		scoreMultiplier = 0;
	}

	/// <summary>
	/// Chapter n starts at level (n-1)*20+1, so chapter 3 starts at level 41. A chapter is open
	/// when it is at most MaxUnlocked/20 rounded down plus one: MaxUnlocked 39 opens chapters 1 and
	/// 2, and 40 opens 3.
	/// </summary>
	void LoadChapter(int ReqChapter){
		if (ReqChapter > ((int)(PlayerPrefs.GetInt ("MaxUnlocked") / 20f) + 1)) {
			Debug.Log ("Not Unlocked Yet");
			return;
		} else {
			PowerUpDrops.PowerHouse.StartGame();
			int level = (ReqChapter - 1) * 20 + 1;
			InGameGui[0].SetActive(true);
			InGameGui[1].SetActive(true);
			NewGame ();
			TouchArea.SetActive(true);
			PauseButton.SetActive (true);
			currentLevel = level;
			Score.instance.NewGame ();
			AdHandler.instance.InstantiateAdmobFields ();
			BeginLevel (level);
			DJ.MasterSound.GameActive ();
		}
	}

	/// <summary>
	/// Starts play in two cases: the level right after LeftOff, or the first level of a chapter
	/// other than LeftOff's. Both set LeftOff to 0. Any other request only scrolls that chapter's
	/// list, and only if the chapter is open.
	/// </summary>
	public void LoadLevel(int level){
		// Chapter of level, 20 levels each: level 20 gives (int)1.95 = 1, and level 21 gives 2.
		int reqChapter = (int)(((level-1)/20f) + 1f);
		int lastLevel = LastFinishedLevel();
		if (level == (LastFinishedLevel() + 1)) {
			PowerUpDrops.PowerHouse.StartGame();
			InGameGui[0].SetActive(true);
			InGameGui[1].SetActive(true);
			NewGame ();
			TouchArea.SetActive(true);
			PauseButton.SetActive (true);
			currentLevel = level;
			Score.instance.NewGame ();
			AdHandler.instance.InstantiateAdmobFields ();
			BeginLevel (level);
			DJ.MasterSound.GameActive ();
			PlayerPrefs.SetInt("LeftOff",0);
		} else if( (level%20) ==1 && (reqChapter != (int)((lastLevel/20f)+1)) ) {		
			PowerUpDrops.PowerHouse.StartGame();
			InGameGui[0].SetActive(true);
			InGameGui[1].SetActive(true);
			NewGame ();
			TouchArea.SetActive(true);
			PauseButton.SetActive (true);
			currentLevel = level;
			Score.instance.NewGame ();
			AdHandler.instance.InstantiateAdmobFields ();
			BeginLevel (level);
			DJ.MasterSound.GameActive ();
			PlayerPrefs.SetInt("LeftOff",0);
		} else {
			if (reqChapter > ((int)(PlayerPrefs.GetInt ("MaxUnlocked") / 20f) + 1)) {
				return;
			}
			GameObject chapter = ScrollAreas[reqChapter-1];
			Vector3 moveChapter = chapter.transform.localPosition;
			// A different chapter or no progress puts the list at -260. Otherwise it steps 175.3
			// left per level, so lastLevel 5 gives -260 - 175.3*4 = -961.2, and a remainder of 19
			// uses the fixed -3240.
			if(lastLevel == 0 || (reqChapter != (int)((lastLevel/20f)+1))){
				moveChapter.x = -260f;
			}else if((lastLevel%20) == 19){
				moveChapter.x = -3240f;
			}else{
				moveChapter.x = -260f - 175.3f*((lastLevel%20)-1);
			}
			chapter.transform.localPosition = moveChapter;
		}
		PlayerPrefs.Save();
	}

	public byte GetLife(){
		return life;
	}

	public void SplitReset(){
		splitAble = 2;
	}

	public void SplitPop(){
		splitAble++;

	}

	public void AddBall(BallControl ball){
		balls.Add (ball);
	}

	/// <summary>
	/// Passes the new ball count to PowerUpDrops. Losing the last ball costs a life unless
	/// levelLoading is set.
	/// </summary>
	public void DestroyBall(BallControl ball){
		bool removed = balls.Remove (ball);
		PowerUpDrops.PowerHouse.ballRearrange (balls.Count);
		Debug.Log ("Removed? " + removed);
		if (balls.Count == 0 && !levelLoading) {
			Debug.Log("All balls destroyed life down called");
			LifeDown(false);
		}
	}

	/// <summary>
	/// Ghost, SemiDestructible and Indestructible bricks take their cell but stay out of bricks;
	/// ZapBricks can add them later.
	/// </summary>
	public void AddBrick(Collideable newBrick, int row, int column){
		matris[row,column]=newBrick;
		if (newBrick.gameObject.GetComponent<Ghost> () == null && newBrick.gameObject.GetComponent<SemiDestructible> () == null&& newBrick.gameObject.GetComponent<Indestructible> () == null) {
			bricks++;
		}

	}

	/// <summary>
	/// Whether a brick is in the bricks count: a Ghost, SemiDestructible or Indestructible only once
	/// it has been zapped.
	/// </summary>
	bool Counted(Collideable brick){
		return brick.zapped || (brick.gameObject.GetComponent<Ghost> () == null && brick.gameObject.GetComponent<SemiDestructible> () == null && brick.gameObject.GetComponent<Indestructible> () == null);
	}

	/// <summary>
	/// Recounts with the same rule as Counted. Finding none clears the level and zeroes the drop
	/// cooldown; otherwise the fresh count replaces the running one.
	/// </summary>
	public void ReScanBricks(){
		Collideable col;
		int count = 0;
		for (int i = 0; i < 18; i++) {
			for (int j=0; j<18; j++) {
				col = matris [i, j];
				if (col != null) {
					if (col.gameObject.GetComponent<Ghost> () == null && col.gameObject.GetComponent<SemiDestructible> () == null && col.gameObject.GetComponent<Indestructible> () == null) {
						count ++;
					} else if (col.zapped) {
						count++;
					}
				}
			}
		}
		if (count == 0) {
			expBaricade = 0;
			LevelCleared();
		} else {
			bricks = count;
		}
	}

	/// <summary>
	/// Each point is worth 8 plus 2 for every whole 5 of multiplier, so 12.5 gives 8+2*2 = 12. The
	/// multiplier stays below 40, so the value tops out at 8+2*7 = 22.
	/// </summary>
	public void AddPoint(){
		int i = ((int)scoreMultiplier) / 5; 
		Score.instance.AddScore (8+(2*i));
	}

	/// <summary>
	/// The step is 1 divided by the number of balls, so with four balls each call adds 0.25, and
	/// raising stops once 39 is reached.
	/// </summary>
	public void AddMultp(){
		if(scoreMultiplier<39) scoreMultiplier += 1f / balls.Count;
	}

	/// <summary>
	/// Destroys the object of each ball still alive and replaces the list with an empty one.
	/// </summary>
	public void ClearBalls(){
		foreach(BallControl bc in balls){
			if(bc != null) Destroy(bc.gameObject);
		}
		balls.Clear();
		balls = new List<BallControl>();
	}	

	/// <summary>
	/// Destroys every brick object and empties its cell; the bricks count is left to the caller.
	/// </summary>
	private void ClearMatris(){
		for(int i = 0; i < 18; i++){
			for(int j = 0; j < 18; j++){
				if(matris[i,j] != null){
					Destroy(matris[i,j].gameObject);
					matris[i,j]=null;
				}
			}
		}
	}

	/// <summary>
	/// Ends the current ball life without changing life. Remaining balls are cleared with an
	/// explosion at the paddle, powers and elements reset, drops rearmed to 2, and Update respawns
	/// after 1.5 s.
	/// </summary>
	public void Death(){
		shiftAmount = 1;
		DJ.MasterSound.PlaySound (6);
		if(balls.Count > 0) {
			ClearBalls();
			Instantiate(Explosion[1], manager.GetPaddlePos(), Quaternion.identity);
		}

		PowerUpDrops.PowerHouse.DeathPowerReset();
		manager.ResetElements ();
		SplitReset ();
		respawnDelay = true;
		scoreMultiplier = 0;	
	}

	/// <summary>
	/// Empties the grid and board and zeroes bricks, so it has to run before the next level's
	/// AddBrick calls.
	/// </summary>
	public void MasterReset(){
		ClearMatris ();
		BoardManager.BoardSetup.ClearBoard();
		SplitReset ();
		bricks = 0;
	}

	public void GameOver(){
		Debug.Log("Game Over.");
		DJ.MasterSound.PlaySound (7);
		// currentLevel 61 means level 60 was cleared, since NextLevel sends that case here, so it
		// logs a game-finish event instead.
		if (isLaunchVersion && currentLevel != 61) {
						GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ()
				.SetEventCategory ("Level Finish")
				.SetEventAction ("GameOver")
				.SetEventLabel ("Level " + currentLevel + " Gameover"));
						} else if (isLaunchVersion && currentLevel == 61) {
								GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ()
										.SetEventCategory ("Game Finish")
										.SetEventAction ("Game Ended"));
						}
		Score.instance.GameEnded ();
		TouchArea.SetActive (true);
		PauseButton.SetActive (false);
		ClearMatris ();
		// Save(false) writes LeftOff 0.
		Save(false);
		MasterReset();
		VideoWatched = false;
		GemBoost = false;
	}

	/// <summary>
	/// MasterReset runs first, then Save records currentLevel before it is increased. LeftOff thus
	/// holds the level just cleared and currentLevel the next to play.
	/// </summary>
	public void LevelCleared(){
		inTheGame = false;
		DJ.MasterSound.PlaySound (8);
		if(isLaunchVersion) GoogleAnalyticsV3.instance.LogEvent(new EventHitBuilder ().SetEventCategory ("Level Finish").SetEventAction ("Success").SetEventLabel ("Level "+currentLevel+" Success"));
		MasterReset();
		Save (true);
		AdHandler.instance.NextLevel (currentLevel);
		currentLevel++;
		BlackBack.SetActive (true);
		LevelClearPanel.SetActive (true);
		PauseButton.SetActive (false);
		TouchArea.SetActive (false);
	}

	/// <summary>
	/// After level 60 is cleared currentLevel is 61, and this ends the game instead of building a
	/// level.
	/// </summary>
	public void NextLevel(){
		AdHandler.instance.RearmInterstitial ();
		BlackBack.SetActive (false);
		LevelClearPanel.SetActive (false);
		TouchArea.SetActive (true);
		PauseButton.SetActive (true);
		if (currentLevel == 61) {
			GameOver ();
		} else {
			PowerUpDrops.PowerHouse.LevelPass();
			BeginLevel (currentLevel);
			inTheGame = true;
		}
	}

	public void ReturnMainMenu(){
		BlackBack.SetActive (false);
		LevelClearPanel.SetActive (false);
		GameOverPanel.SetActive (false);
		InGameGui[0].SetActive (false);
		InGameGui[1].SetActive (false);
		TouchArea.SetActive (false);
		MainMenu.SetActive (true);
		DJ.MasterSound.MenuActive ();
		BackGroundChanger.BackGround.MainMenuLoad();
		inTheGame = false;
		AdHandler.instance.ExitLevel ();
	}

	/// <summary>
	/// Returns 0 and changes nothing when a spend would go below zero. Otherwise it applies delta,
	/// saves and returns 1, so with 5 gems a delta of -6 returns 0 and -5 leaves 0.
	/// </summary>
	public int DeltaGems (int delta){
		if (delta < 0 && gems + delta < 0)
						return 0;
		else {
			gems = gems + delta;
			PlayerPrefs.SetInt ("Gem", gems);
			PlayerPrefs.Save ();
			return 1;
		}
	}

	public int LastFinishedLevel(){
		return PlayerPrefs.GetInt ("LeftOff");
	}

	public void PenetBalls(){
		foreach(BallControl bc in balls){
			if (bc != null) {
				bc.penet = true;
				bc.damage = 3;
			}
		}
	}


	public void FireBalls(){
		foreach (BallControl bc in balls) {
			if (bc != null) {
				bc.fireBall = true;
				bc.Switch2Fireball ();
			}
		}
	}

	/// <summary>
	/// Steps the stored speed down by 0.25 to a floor of 1.7: 2.2 becomes 1.95, and 1.95 or less
	/// becomes 1.7. A ball at speed 0 stays at 0 and only its stored speed changes.
	/// </summary>
	public void SlowBalls(){
		foreach(BallControl bc in balls){
			if (bc != null) {
				float speedHolder = bc.getOldSpeed();
				if(speedHolder <= 1.95f) speedHolder = 1.7f;
				else speedHolder -= 0.25f;
				
				bc.setOldSpeed (speedHolder);
				if (bc.speed != 0) {
					bc.speed = speedHolder;
				}
			}
		}
	}

	/// <summary>
	/// Mirror of SlowBalls with a ceiling of 2.2: 1.7 becomes 1.95, and 1.95 or more becomes 2.2.
	/// </summary>
	public void FastenBalls(){
		foreach(BallControl bc in balls){
			if (bc != null) {
				float speedHolder = bc.getOldSpeed();
				if(speedHolder >= 1.95f) speedHolder = 2.2f;
				else speedHolder += 0.25f;

				bc.setOldSpeed (speedHolder);
				if (bc.speed != 0) {
					bc.speed = speedHolder;
				}
			}
		}
	}

	/// <summary>
	/// Sets the x and y scale to a fixed 0.4, and ExtendBalls sets 0.8, so repeated calls don't
	/// compound.
	/// </summary>
	public void ShrinkBalls(){
		foreach(BallControl bc in balls){
			if (bc != null) {
				Vector3 temp = bc.gameObject.transform.localScale;
				temp.x = 0.4f;
				temp.y = 0.4f;
				bc.gameObject.transform.localScale = temp;
			}
		}
	}

	public void ExtendBalls(){
		foreach(BallControl bc in balls){
			if (bc != null) {
				Vector3 temp = bc.gameObject.transform.localScale;
				temp.x = 0.8f;
				temp.y = 0.8f;
				bc.gameObject.transform.localScale = temp;
			}
		}
	}

	/// <summary>
	/// Each brick whose Zap returns 1 adds one to bricks, in line with Counted's rule that zapped
	/// bricks count.
	/// </summary>
	public void ZapBricks(){
		for (int i = 0; i < 18; i++) {
			for (int j=0; j<18; j++) {
				if (matris [i, j] != null) {
						int counted = matris [i, j].Zap ();
						if (counted == 1) {
								bricks++;
						}
				}
		
			} 
		}
	}

/// <summary>
/// Calls DestroyBrick on every brick with an Explosive component; the grid cells are not cleared
/// here.
/// </summary>
public void SetOff(){
	for (int i = 0; i < 18; i++) {
		for (int j=0; j<18; j++) {
			if(matris[i,j]!=null){
				if(matris[i,j].gameObject.GetComponent<Explosive>() != null){
					matris[i,j].DestroyBrick();
				}
			}
		} 
	}
}

	/// <summary>
	/// Spreads each explosive by one cell up, down, left and right, replacing a non-explosive or
	/// empty neighbour with a new explosive from CreatExp. New ones wait in explosives and their
	/// matris cells stay null until the end, so an explosive made in this pass never spreads in the
	/// same pass. The explosives check keeps two explosives that share a neighbour from creating it
	/// twice.
	/// </summary>
	public void MultiplyExp(){
	Collideable[,] explosives = new Collideable[18, 18];
	Debug.Log ("Inner Matris Begin");
	// Only rows and columns 1 to 16 are scanned, so all four neighbours lie inside the grid.
	// Border explosives other than the four corners handled below don't spread.
	for (int i = 1; i < 17; i++) {
			for (int j=1; j<17; j++) {
					if (matris [i, j] != null) {
						if (matris [i, j].gameObject.GetComponent<Explosive> () != null) {
								Debug.Log ("Inner Matris i,j " + i + " " + j);
								if(matris [i + 1, j] == null || matris [i + 1, j].gameObject.GetComponent<Explosive> () == null){
									if(explosives[i+1, j] == null)
									{
										// A replaced brick leaves the count if it was in it and the
										// new explosive joins it, so a counted brick's cell nets
										// zero and any other cell adds one.
										if(matris[i+1,j]!=null){								
											Destroy(matris[i+1,j].gameObject);
											if(Counted (matris[i+1,j])) bricks--;
										}
										matris[i+1, j]=null;
										explosives[i+1, j] = manager.CreatExp(i+1,j);
										bricks++;
									}
								}
								if(matris [i - 1, j] == null || matris [i - 1, j].gameObject.GetComponent<Explosive> () == null){
									if(explosives[i-1, j] == null)
									{
										if(matris[i-1,j]!=null){								
											Destroy(matris[i-1,j].gameObject);
											if(Counted (matris[i-1,j])) bricks--;
										}
										matris[i-1, j]=null;
										explosives[i-1, j] = manager.CreatExp(i-1,j);
										bricks++;
									}
								}
								if(matris [i, j + 1] == null || matris [i, j + 1].gameObject.GetComponent<Explosive> () == null){
									if(explosives[i, j + 1] == null)
									{
										if(matris[i,j+1]!=null){								
											Destroy(matris[i,j+1].gameObject);
											if(Counted (matris[i,j+1])) bricks--;
										}
										matris[i, j+1]=null;
										explosives[i, j+1] = manager.CreatExp(i,j+1);
										bricks++;
									}
								}
								if(matris [i, j - 1] == null || matris [i, j - 1].gameObject.GetComponent<Explosive> () == null){
									if(explosives[i, j - 1] == null)
									{
										if(matris[i,j-1]!=null){								
											Destroy(matris[i,j-1].gameObject);
											if(Counted (matris[i,j-1])) bricks--;
										}
										matris[i, j-1]=null;
										explosives[i, j-1] = manager.CreatExp(i,j-1);
										bricks++;
									}
								}
						}
					}
			} 
	}
		Debug.Log ("Corners");
	// Each corner explosive spreads to its two neighbours that lie inside the grid.
	if(matris [0, 0]!= null){
		if(matris [0, 0].gameObject.GetComponent<Explosive> () != null){
			if(matris [1, 0] == null || matris [1, 0].gameObject.GetComponent<Explosive> () == null){
				if(explosives[1, 0] == null)
				{
					if(matris[1,0]!=null){								
						Destroy(matris[1,0].gameObject);
						if(Counted (matris[1,0])) bricks--;
					}
					matris[1, 0]=null;
					explosives[1, 0] = manager.CreatExp(1,0);
					bricks++;
				}
			}
			if(matris [0, 1] == null || matris [0, 1].gameObject.GetComponent<Explosive> () == null){
				if(explosives[0, 1] == null)
				{
					if(matris[0,1]!=null){								
						Destroy(matris[0,1].gameObject);
						if(Counted (matris[0,1])) bricks--;
					}
					matris[0, 1]=null;
					explosives[0, 1] = manager.CreatExp(0,1);
					bricks++;
				}
			}
		}
	}
	if(matris [0, 17]!= null){
		if(matris [0, 17].gameObject.GetComponent<Explosive> () != null){
			if(matris [1, 17] == null || matris [1, 17].gameObject.GetComponent<Explosive> () == null){
				if(explosives[1, 17] == null)
				{
					if(matris[1,17]!=null){								
						Destroy(matris[1,17].gameObject);
						if(Counted (matris[1,17])) bricks--;
					}
					matris[1, 17]=null;
					explosives[1, 17] = manager.CreatExp(1,17);
					bricks++;
				}
			}
			if(matris [0, 16] == null || matris [0, 16].gameObject.GetComponent<Explosive> () == null){
				if(explosives[0, 16] == null)
				{
					if(matris[0,16]!=null){								
						Destroy(matris[0,16].gameObject);
						if(Counted (matris[0,16])) bricks--;
					}
					matris[0, 16]=null;
					explosives[0, 16] = manager.CreatExp(0,16);
					bricks++;
				}
			}
		}
	}

	if(matris [17, 0]!= null){
		if(matris [17, 0].gameObject.GetComponent<Explosive> () != null){
			if(matris [16, 0] == null || matris [16, 0].gameObject.GetComponent<Explosive> () == null){
				if(explosives[16, 0] == null)
				{
					if(matris[16,0]!=null){								
						Destroy(matris[16,0].gameObject);
						if(Counted (matris[16,0])) bricks--;
					}
					matris[16, 0]=null;
					explosives[16, 0] = manager.CreatExp(16,0);
					bricks++;
				}
			}
			if(matris [17, 1] == null || matris [17, 1].gameObject.GetComponent<Explosive> () == null){
				if(explosives[17, 1] == null)
				{
					if(matris[17,1]!=null){								
						Destroy(matris[17,1].gameObject);
						if(Counted (matris[17,1])) bricks--;
					}
					matris[17, 1]=null;
					explosives[17, 1] = manager.CreatExp(17,1);
					bricks++;
				}
			}
		}
	}

	if(matris [17, 17]!= null){
		if(matris [17, 17].gameObject.GetComponent<Explosive> () != null){
			if(matris [16, 17] == null || matris [16, 17].gameObject.GetComponent<Explosive> () == null){
				if(explosives[16, 17] == null)
				{
					if(matris[16,17]!=null){								
						Destroy(matris[16,17].gameObject);
						if(Counted (matris[16,17])) bricks--;
					}
					matris[16, 17]=null;
					explosives[16, 17] = manager.CreatExp(16,17);
					bricks++;
				}
			}
			if(matris [17, 16] == null || matris [17, 16].gameObject.GetComponent<Explosive> () == null){
				if(explosives[17, 16] == null)
				{
					if(matris[17,16]!=null){								
						Destroy(matris[17,16].gameObject);
						if(Counted (matris[17,16])) bricks--;
					}
					matris[17, 16]=null;
					explosives[17, 16] = manager.CreatExp(17,16);
					bricks++;
				}
			}
		}
	}
	// New explosives enter matris only now, after every source cell has been read.
	for (int i = 0; i < 18; i++) {
		for (int j=0; j<18; j++) {
			if(explosives[i,j]!=null)
			{
				matris[i,j]=explosives[i,j];
			}
		} 
	}
	}
/// <summary>
/// Every third call moves each brick down one row into an empty cell below, after an immediate
/// shift on the first call once shiftAmount is 1. Rows are scanned from 16 up to 0, so a moved
/// brick lands in a row already scanned and moves at most one row per shift. Row 17 never moves.
/// </summary>
public void FallBricks(){
		shiftAmount--;
		if (shiftAmount == 0) {
			for (int i = 16; i > -1; i--) {
				for (int j = 0; j < 18; j++) {
					if(matris[i,j]!= null){
						if(matris[i+1,j]==null){
							matris[i+1,j]=matris[i,j];
							matris[i,j]=null;
							manager.ShiftDown(matris[i+1,j].gameObject.transform);
						}
					}
				}
				}
			shiftAmount = 3;
			}
}

	/// <summary>
	/// Walks an array copy taken before the loop, so only the balls present at the call are split.
	/// Each clone mirrors its source's direction from (x, y) to (-x, y) and copies its speed,
	/// penetration, touched state and damage.
	/// </summary>
	public void SplitBalls(){
		BallControl[] balls2 = balls.ToArray ();
		for (int i = 0; i < balls2.Length; i++) {
			if (balls2 [i] != null) {
				GameObject newBall = Instantiate (balls2 [i].gameObject, balls2 [i].transform.position, Quaternion.identity);
				BallControl newBallControl = newBall.GetComponent<BallControl> ();
				Vector2 xy = balls2[i].getVectors();
				newBallControl.NewBall ();
				newBallControl.ChangeDirection (-1*xy.x, xy.y);
				newBallControl.setOldSpeed (balls2 [i].getOldSpeed ());
				newBallControl.speed = balls2 [i].getOldSpeed ();
				newBallControl.penet = balls2 [i].penet;
				newBallControl.istouched = balls2 [i].istouched;
				newBallControl.damage = balls2 [i].damage;
			}

		}
	}

	/// <summary>
	/// Gives each ball seven clones whose directions are the source rotated by 45, 90 and so on up
	/// to 315 degrees. Each clone rotates the previous clone's vector before adjustment.
	/// </summary>
	public void SplitEight(){
		BallControl[] balls2 = balls.ToArray ();
		for (int index = 0; index < balls2.Length; index++) {
			GameObject[] newBall = new GameObject[7];
			BallControl[] newBallControl = new BallControl[7];
			Vector2[] xy = new Vector2[7];
			for (int i = 0; i < 7; i++) {
				if (balls2 [index] != null) {
					newBall [i] = Instantiate (balls2 [index].gameObject, balls2 [index].transform.position, Quaternion.identity);
					newBallControl [i] = newBall [i].GetComponent<BallControl> ();
					if (i == 0) {
						xy [i] = balls2 [index].getVectors ();
					} else {
						xy [i] = xy [i - 1];
					}
					float x = xy [i].x * Mathf.Cos (45 * Mathf.Deg2Rad) - xy [i].y * Mathf.Sin (45 * Mathf.Deg2Rad);
					float y = xy [i].x * Mathf.Sin (45 * Mathf.Deg2Rad) + xy [i].y * Mathf.Cos (45 * Mathf.Deg2Rad);
					if (Mathf.Abs (x) < 1) {
						newBallControl [i].ChangeDirection (x, y);
					} else if (Mathf.Abs (y) < 1) {
						// With x at least 1 and y below 1 in size, 1.5 is moved from x squared
						// onto y squared, keeping their sum. For example, x 2 and y 0.5 become
						// about 1.58 and 1.32, both pairs summing to 4.25.
						float holder = Mathf.Sqrt (Mathf.Pow (x, 2) - 1.5f);
						float holder2 = (Mathf.Sqrt (Mathf.Pow (y, 2) + 1.5f));
						newBallControl [i].ChangeDirection (x < 0 ? -holder : holder, y < 0 ? -holder2 : holder2);
					} else {
						newBallControl [i].ChangeDirection (x, y);
					}
					xy [i] = new Vector2 (x, y);
					newBallControl [i].NewBall ();
					newBallControl [i].setOldSpeed (balls2 [index].getOldSpeed ());
					newBallControl [i].speed = balls2 [index].getOldSpeed ();
					newBallControl [i].penet = balls2 [index].penet;
					newBallControl [i].istouched = balls2 [index].istouched;
					newBallControl [i].damage = balls2 [index].damage;
				}
			}
		}
	}

	/// <summary>
	/// Takes one from bricks and clears the level at zero. Otherwise an active explosion cooldown
	/// uses up the drop; with drops left, a Roll result other than 0 picks the Powers prefab to
	/// spawn at location.
	/// </summary>
	public void DestroyedAt(Transform location){
		bricks--;
		if (bricks == 0) {
			LevelCleared ();
			expBaricade = 0;
			return;
		}
		if (expBaricade > 0)
			expBaricade--;
		else if (splitAble > 0) {
			int res = PowerUpDrops.PowerHouse.Roll();
			if(res!=0){
				Instantiate(Powers[res], location.position, Quaternion.identity);
				splitAble--;
			}
		}
	}

	public void ExplosionAt(Transform location, bool fireball){
		if (expBaricade == 0) {
						// Only a fresh cooldown is set, so an explosion during an active one
						// doesn't restart it.
						expBaricade = 12;		
				}
		Vector3 point = location.localPosition;
		// Maps local position to a cell: x of -20.5 gives col 5/2.5 = 2, and y of 10.5 gives row
		// 6.
		int col = (int)((point.x + 25.5f) / 2.5f);
		int row = (int)(((point.y - 16.5f) * -1));
		if (row < 0 || row > 17)
			return;
		if (col < 0 || col > 17)
			return;
		// All nine cells are lifted out of matris before any DestroyBrick runs, so none of them
		// still refers to a brick by then.
		Collideable[][] chosenBricks = new Collideable[3][];
		chosenBricks [0] = new Collideable[3];
		chosenBricks [1] = new Collideable[3];
		chosenBricks [2] = new Collideable[3];

		if (row - 1 >= 0) {
			if (col - 1 >= 0) {
				chosenBricks [0] [0] = matris [row - 1, col - 1]; 
				matris [row - 1, col - 1] = null;
			}
			chosenBricks [0] [1] = matris [row - 1, col]; 
			matris [row - 1, col] = null;
			if (col + 1 <= 17) {
				chosenBricks [0] [2] = matris [row - 1, col + 1];
				matris [row - 1, col + 1] = null;
			}
		}
		if (col - 1 >= 0) {
			chosenBricks [1] [0] = matris [row, col - 1]; 
			matris [row, col - 1] = null;
		}
		chosenBricks [1] [1] = matris [row, col]; 
		matris [row, col] = null;
		if (col + 1 <= 17) {
			chosenBricks [1] [2] = matris [row, col + 1]; 
			matris [row, col + 1] = null;
		}
		if (row + 1 <= 17) {
			if (col - 1 >= 0) {
				chosenBricks [2] [0] = matris [row + 1, col - 1]; 
				matris [row + 1, col - 1] = null;
			}
			chosenBricks [2] [1] = matris [row + 1, col]; 
			matris [row + 1, col] = null;
			if (col + 1 <= 17) {
				chosenBricks [2] [2] = matris [row + 1, col + 1]; 
				matris [row + 1, col + 1] = null;
			}
		}
		if(fireball)
			{
			DJ.MasterSound.PlaySound(5);
			Instantiate(Explosion[0], location.position, Quaternion.identity);
		}
		if (chosenBricks [1] [1] != null) { 
			chosenBricks [1] [1].DestroyBrick (); }
		if (row > 0) {
			if (chosenBricks [0] [1] != null) { 
				chosenBricks [0] [1].DestroyBrick (); }
			if (col > 0){
				if (chosenBricks [0] [0] != null) { 
					chosenBricks [0] [0].DestroyBrick (); 
				}
			}
			if (col < 17) {
				if (chosenBricks [0] [2] != null) { 
					chosenBricks [0] [2].DestroyBrick (); 
				}
			}
		}
		if (row < 17) {
			if (chosenBricks [2] [1] != null) { 
				chosenBricks [2] [1].DestroyBrick (); 
			}
			if (col > 0){
				if (chosenBricks [2] [0] != null) { 
					chosenBricks [2] [0].DestroyBrick (); 
				}
			}
			if (col < 17) {
				if (chosenBricks [2] [2] != null) { 
					chosenBricks [2] [2].DestroyBrick (); 
				}
			}
		}
		if (col > 0) {
			if (chosenBricks [1] [0] != null) { 
				chosenBricks [1] [0].DestroyBrick (); 
			}
		}
		if (col < 17) {
			if (chosenBricks [1] [2] != null) { 
				chosenBricks [1] [2].DestroyBrick (); 
			}
		}
		// Without a fireball, the blast point itself goes through DestroyedAt, taking one from
		// bricks and possibly dropping a power.
		if (!fireball)
						DestroyedAt (location);
	}

	/// <summary>
	/// On the main menu LeftOff is written back unchanged, which also checks the score periods.
	/// Quitting from anywhere else goes through Save(false) and sets LeftOff to 0.
	/// </summary>
	void OnApplicationQuit(){
		if (MainMenu.activeInHierarchy) {
			DeltaGems (0);
			UpdatePlayerPrefs (PlayerPrefs.GetInt ("LeftOff"));
		}else {
			Save (false);
		}
	}

	/// <summary>
	/// Writes first-run defaults once, keyed on whether Version exists: 10 gems, zeroed score
	/// tables, music and sound on, MaxUnlocked 1, LeftOff 0 and unset period starts.
	/// </summary>
	void SetPlayerPrefs(){
		
		if (!PlayerPrefs.HasKey ("Version")) {
			PlayerPrefs.SetInt("Version",Version);
			PlayerPrefs.SetInt ("Gem", 10);
			PlayerPrefs.SetInt ("AllTimeScore1", 0);
			PlayerPrefs.SetInt ("AllTimeScore2", 0);
			PlayerPrefs.SetInt ("AllTimeScore3", 0);
			PlayerPrefs.SetInt ("AllTimeScore4", 0);
			PlayerPrefs.SetInt ("AllTimeScore5", 0);
			PlayerPrefs.SetInt ("WeeklyScore1", 0);
			PlayerPrefs.SetInt ("WeeklyScore2", 0);
			PlayerPrefs.SetInt ("WeeklyScore3", 0);
			PlayerPrefs.SetInt ("WeeklyScore4", 0);
			PlayerPrefs.SetInt ("WeeklyScore5", 0);
			PlayerPrefs.SetInt ("DailyScore1", 0);
			PlayerPrefs.SetInt ("DailyScore2", 0);
			PlayerPrefs.SetInt ("DailyScore3", 0);
			PlayerPrefs.SetInt ("DailyScore4", 0);
			PlayerPrefs.SetInt ("DailyScore5", 0);
			PlayerPrefs.SetInt ("Music", 1);
			PlayerPrefs.SetInt ("SFX", 1);
			PlayerPrefs.SetInt ("MaxUnlocked", 1);
			PlayerPrefs.SetInt ("LeftOff", 0);
			PlayerPrefs.SetInt ("DailyStart", 0);
			PlayerPrefs.SetInt ("WeeklyStart", 0);

		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// MaxUnlocked only grows, LeftOff is always overwritten, and the daily and weekly tables are
	/// checked for expiry.
	/// </summary>
	void UpdatePlayerPrefs(int level){
		int unlocked = PlayerPrefs.GetInt ("MaxUnlocked");
		if(level>unlocked)
		PlayerPrefs.SetInt ("MaxUnlocked", level);
		PlayerPrefs.SetInt ("LeftOff", level);
		RefreshTime ();
	}
	/// <summary>
	/// Day numbers are the UTC year times 365 plus the day of year, and a stored start of 0 means
	/// unset. The daily table clears once today is at least 1 past its start and the weekly one at
	/// 7, so a weekly start 6 below today is kept and 7 below clears.
	/// </summary>
	public void RefreshTime(){
		int daily = PlayerPrefs.GetInt ("DailyStart");
		int weekly = PlayerPrefs.GetInt ("WeeklyStart");
		if (daily == 0) {
						ResetDaily ();		
				}
		if (weekly == 0) {
			ResetWeekly();
		}
		DateTime now = DateTime.UtcNow;
		int today = now.Year* 365 + now.DayOfYear;
		if (today - daily >=1) {
			ResetDaily();
		}
		if (today - weekly >=7) {
			ResetWeekly();
		}
	}




	public void ExitTheGame(){
			Application.Quit ();
	}

	/// <summary>
	/// Stores today's number as the start and zeroes the five scores; ResetWeekly does the same for
	/// the weekly table.
	/// </summary>
	void ResetDaily(){
		int holder = DateTime.UtcNow.Year * 365 + DateTime.UtcNow.DayOfYear;
		PlayerPrefs.SetInt ("DailyStart", holder);
		PlayerPrefs.Save ();
		for (int i = 0; i < 5; i++) {
						PlayerPrefs.SetInt ("DailyScore"+(i+1),0);
				}
	}

	void ResetWeekly(){
		int holder = DateTime.UtcNow.Year * 365 + DateTime.UtcNow.DayOfYear;
		PlayerPrefs.SetInt ("WeeklyStart", holder);
		PlayerPrefs.Save ();
		for (int i = 0; i < 5; i++) {
			PlayerPrefs.SetInt ("WeeklyScore"+(i+1),0);
		}
	}

	/// <summary>
	/// Inserts score into each descending top-five table, pushing lower entries down and dropping
	/// the fifth. With 50,40,30,20,10 and score 35, slot 2 takes 35 and passes 30 on, then 30 and
	/// 20 move down, giving 50,40,35,30,20. A score equal to an entry goes below it.
	/// </summary>
	public void AddScore (int score){
		RefreshTime ();
		int[] allTime = new int[5];
		int[] weekly = new int[5];
		int[] daily = new int[5];
		int holder;
		int score2;
		for (int i = 0; i < 5; i++) {
			allTime [i] = PlayerPrefs.GetInt ("AllTimeScore"+(i+1));
		}
		for (int i = 0; i < 5; i++) {
			weekly [i] = PlayerPrefs.GetInt ("WeeklyScore"+(i+1));
		}
		for (int i = 0; i < 5; i++) {
			daily [i] = PlayerPrefs.GetInt ("DailyScore"+(i+1));
		}

		// score carries the displaced value through each pass, so the original is kept in score2
		// and restored before each table.
		score2 = score;
		for (int i = 0; i < 5; i++) {
				if(score > allTime[i]){
						holder = allTime[i];
						allTime[i] = score;
						if(i != 4){
							score = holder;
					}
				}
			}
		score = score2;			
		for (int i = 0; i < 5; i++) {
			if(score > weekly[i]){
				holder = weekly[i];
				weekly[i] = score;
				if(i != 4){
					score = holder;
				}
			}
		}
		score = score2;
		for (int i = 0; i < 5; i++) {
			if(score > daily[i]){
				holder = daily[i];
				daily[i] = score;
				if(i != 4){
					score = holder;
				}
			}
		}
		for (int i = 0; i < 5; i++) {
		PlayerPrefs.SetInt ("AllTimeScore"+(i+1),allTime[i]);
		}
		for (int i = 0; i < 5; i++) {
			PlayerPrefs.SetInt ("WeeklyScore"+(i+1),weekly[i]);
		}
		for (int i = 0; i < 5; i++) {
			PlayerPrefs.SetInt ("DailyScore"+(i+1),daily[i]);
		}
	}

	/// <summary>
	/// Read-only copies of the three tables, highest first as AddScore keeps them.
	/// </summary>
	public int[] getAllTime(){
		int[] allTime = new int[5];
		for (int i = 0; i < 5; i++) {
			allTime [i] = PlayerPrefs.GetInt ("AllTimeScore"+(i+1));
		}
		return allTime;
	}

	public int[] getWeekly(){
		int[] weekly = new int[5];
		for (int i = 0; i < 5; i++) {
			weekly [i] = PlayerPrefs.GetInt ("WeeklyScore"+(i+1));
		}
		return weekly;
	}

	public int[] getDaily(){
		int[] daily = new int[5];
		for (int i = 0; i < 5; i++) {
			daily [i] = PlayerPrefs.GetInt ("DailyScore"+(i+1));
		}
		return daily;
	}
}
