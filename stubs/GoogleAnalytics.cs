// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV3, EventHitBuilder): no network here;
// each hit is written to Debug.Log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;

	void Awake()
	{
		instance = this;
	}

	public void StartSession()
	{
		Debug.Log("[analytics] session started");
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Debug.Log("[analytics] event category=" + builder.category + " action=" + builder.action + " label=" + builder.label);
	}
}

public class EventHitBuilder
{
	internal string category, action, label;

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		category = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		action = eventAction;
		return this;
	}

	public EventHitBuilder SetEventLabel(string eventLabel)
	{
		label = eventLabel;
		return this;
	}
}
