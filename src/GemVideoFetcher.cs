/*
 * Runs a rewarded-video button that allows three views per cycle. Three PlayerPrefs keys hold the
 * cycle: CycleTime (start second of the UTC day), CycleDay (a day stamp) and CycleWatched (views
 * so far). LookForVideo starts a new cycle when one is due, then either shows the rewarded ad or
 * switches the button to its unavailable state. VideoWatched adds a view and opens the win panels.
 * While ShowTime is set, Update prints a countdown to the cycle start time, and TimeFinished
 * restores the button.
 */
using UnityEngine.UI;
using UnityEngine;

public class GemVideoFetcher : MonoBehaviour {
	public static GemVideoFetcher gemvideoFetcher;
	public GameObject GemWin;
	public GameObject GemWin2;
	public GameObject GemWin3;
	public GameObject GemWin4;
	public GameObject BlackBack;
	public GameObject RemainingTime;
	public UnityEngine.UI.Button VideoButton;
	public Sprite VideoAvaibleImage;
	public Sprite VideoUnavaibleImage;
	private Text RemainingTimeText;
	private bool ShowTime;
	private int DesignatedTimeStamp;

	// Use this for initialization
	void Start () 
	{
		gemvideoFetcher = this;
		RemainingTimeText = RemainingTime.GetComponent<Text>();
		ShowTime = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (ShowTime == true) {
			PrintRemainingTime ();
		}
	}

	public void LookForVideo()
	{
		if (GameController.ControlStation.isLaunchVersion) {
			GoogleAnalyticsV3.instance.LogEvent (new EventHitBuilder ().SetEventCategory ("Rewarded Video").SetEventAction ("From Menu Gem Button"));
		}
		System.DateTime UTC = System.DateTime.UtcNow;
		// Seconds since UTC midnight, from 0 to 86399; 10:30:15 gives 37815.
		int Timestamp = UTC.Hour * 3600 + UTC.Minute * 60 + UTC.Second;
		// Only differences between two of these stamps are used below.
		int Daystamp = UTC.Year * 365 +UTC.DayOfYear;

		// On first use the cycle starts now with no views.
		if (!PlayerPrefs.HasKey ("CycleTime")) {
			PlayerPrefs.SetInt ("CycleTime", Timestamp);
		}

		int Cycle = PlayerPrefs.GetInt ("CycleTime");

		if (!PlayerPrefs.HasKey ("CycleDay")) {
			PlayerPrefs.SetInt ("CycleDay", Daystamp);
		}

		int cycleDay =  PlayerPrefs.GetInt ("CycleDay");

		if (!PlayerPrefs.HasKey ("CycleWatched")) 
		{
			PlayerPrefs.SetInt ("CycleWatched", 0);
		}

		int watched = PlayerPrefs.GetInt ("CycleWatched");

		// Two or more day stamps later, a new cycle starts outright.
		if (Daystamp - cycleDay >= 2) {
			PlayerPrefs.SetInt("CycleWatched", 0);
			PlayerPrefs.SetInt ("CycleTime", Timestamp);
			PlayerPrefs.SetInt ("CycleDay", Daystamp);
			watched = PlayerPrefs.GetInt ("CycleWatched");
		} else if (Daystamp - cycleDay == 1) {
			if (Timestamp > Cycle)
			{
				PlayerPrefs.SetInt("CycleWatched", 0);
				PlayerPrefs.SetInt ("CycleTime", Timestamp);
				PlayerPrefs.SetInt ("CycleDay", Daystamp);
				watched = PlayerPrefs.GetInt ("CycleWatched");
			}
		}

		// The cap is three videos per cycle; VideoWatched does the counting.
		if (watched < 3) {
			AdHandler.instance.ShowRewarded ();
		}

		else 
		{
			VideoUnavaible ();
		}
		// Persists any keys created or reset above.
		PlayerPrefs.Save ();

	}

	/// <summary>
	/// gems of 2, 3 or 4 also opens the matching extra panel. Any other value shows only GemWin and
	/// BlackBack.
	/// </summary>
	public void VideoWatched(int gems)
	{
		int watched = PlayerPrefs.GetInt ("CycleWatched");
		watched++;
		PlayerPrefs.SetInt ("CycleWatched", watched);
		PlayerPrefs.Save();
		GemWin.SetActive (true);
		if (gems == 2) {
			GemWin2.SetActive (true);
		} else if (gems == 3) {
			GemWin3.SetActive (true);
		} else if (gems == 4) {
			GemWin4.SetActive (true);
		}
		BlackBack.SetActive (true);
	}

	public void VideoUnavaible()
	{
		// Only the first call while no countdown is running swaps the sprite and reads the target,
		// so repeated calls keep the running countdown.
		if (ShowTime == false) 
		{

			// Alpha is set back to 1, undoing the dimming done by FailedToLoadVideo.
			var c = VideoButton.image.color;
			c.a = 1.0f;
			VideoButton.image.color = c;
			VideoButton.image.sprite = VideoUnavaibleImage;
			RemainingTime.SetActive (true);
			DesignatedTimeStamp = PlayerPrefs.GetInt ("CycleTime");
		}

		ShowTime = true;

	}

	private void PrintRemainingTime()
	{
		System.DateTime UTC = System.DateTime.UtcNow;
		int Timestamp = UTC.Hour * 3600 + UTC.Minute * 60 + UTC.Second;

		int RemainingTimeStamp;
		if (Timestamp >= DesignatedTimeStamp) {
			// Counts down a day (86400 s) from the cycle start time of day, when LookForVideo starts
			// a new cycle; starting at 10:00, at 12:00 it shows 22h 0m.
			RemainingTimeStamp = 86400 - (Timestamp - DesignatedTimeStamp);
		} else {
			// The clock has wrapped past midnight relative to the cycle start, so the cycle ends
			// at the start time of day today.
			RemainingTimeStamp = DesignatedTimeStamp - Timestamp;
		}
		if (RemainingTimeStamp > 0) {
			// Whole hours and leftover minutes; 5000 s gives 1h and 23m.
			int minutes = (int)(RemainingTimeStamp % 3600f / 60f);
			int hour = (int)(RemainingTimeStamp / 3600f);
			string showTime = hour + "h" + "\n" + minutes + "m";
			RemainingTimeText.text = showTime;

		}
		else {
			TimeFinished ();
		}
	}

	/// <summary>
	/// Puts the button back to the available sprite at full alpha and stops the countdown, so a
	/// later VideoUnavaible reads CycleTime again.
	/// </summary>
	private void TimeFinished()
	{
			var c = VideoButton.image.color;
			c.a = 1.0f;
			VideoButton.image.color = c;
			VideoButton.image.sprite = VideoAvaibleImage;
			ShowTime = false;
			RemainingTime.SetActive (false);
	}

	/// <summary>
	/// Dims the button to half alpha; VideoUnavaible and TimeFinished reset it to 1.
	/// </summary>
	public void FailedToLoadVideo()
	{
		var c = VideoButton.image.color;
		c.a = 0.5f;
		VideoButton.image.color = c;
	}

}
