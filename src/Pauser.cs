/*
 * Pauses and resumes play. StopGame stops every ball and paddle, saves and turns off the laser
 * flag, and destroys lasers and power-ups. ContinueGame unpauses paddles at once, then Update
 * waits 0.3 s before resuming balls and restoring the laser flag.
 */
using UnityEngine;

public class Pauser : MonoBehaviour {
	private float time;
	private bool startTimer, paddleFire;

	void Update () 
	{
		// The delay runs only after ContinueGame sets startTimer.
		if (startTimer) 
		{
			time += Time.deltaTime;
			if (time > 0.3f) {
				var ball = GameObject.FindGameObjectsWithTag ("Ball");
				for (int j = 0; j < ball.Length; j++) {
					ball [j].GetComponent<BallControl> ().Continue ();
				}
				var paddle = GameObject.FindGameObjectsWithTag ("Paddle");
				for (int j = 0; j < paddle.Length; j++) {
					// paddleFire holds the flag of the last paddle read in StopGame.
					paddle [j].GetComponent<PaddleControl> ().SetFire (paddleFire);
				}
				startTimer = false;
				time = 0;
			}
		}
	}

	public void StopGame()
	{
		// A resume still waiting out its delay is finished first, so the speeds and the laser state
		// that it restores are saved again and not lost.
		if (startTimer) {
			// A time above 0.3 makes Update take the resume branch at once.
			time = 1f;
			Update ();
		}
		GameController.ControlStation.inTheGame = false;
		if (GameController.ControlStation.isLaunchVersion) {
			GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ().SetEventCategory ("Pause").SetEventAction ("Game Paused"));
		}
		var ball = GameObject.FindGameObjectsWithTag ("Ball");
		for (int i = 0; i < ball.Length; i++) 
		{
			ball [i].GetComponent<BallControl> ().Stop ();
		}
		var paddle = GameObject.FindGameObjectsWithTag ("Paddle");
		for (int i = 0; i < paddle.Length; i++) 
		{
			PaddleControl pc = paddle [i].GetComponent<PaddleControl>();
			pc.Stop ();
			paddleFire = pc.GetFire ();
			pc.SetFire (false);
		}
		var lazer = GameObject.FindGameObjectsWithTag ("Lazer");
		for (int i = 0; i < lazer.Length; i++) 
		{
			Destroy (lazer [i].gameObject);
		}
		var powerup = GameObject.FindGameObjectsWithTag ("PowerUp");
		for (int i = 0; i < powerup.Length; i++) 
		{
			Destroy (powerup [i].gameObject);
			// SplitReset runs once for each power-up destroyed.
			GameController.ControlStation.SplitReset ();
		}
	}
	public void ContinueGame()
	{

		var paddle = GameObject.FindGameObjectsWithTag ("Paddle");
		for (int i = 0; i < paddle.Length; i++) 
		{
			PaddleControl pc = paddle [i].GetComponent<PaddleControl>();
			pc.Continue ();
		}
		// Balls resume 0.3 s after the paddle.
		startTimer = true;
		GameController.ControlStation.inTheGame = true;
	}
}
