// Stand-in for the Chartboost SDK's rewarded videos (ChartboostSDK): no ad network here. A video is
// cached when asked; shown, it plays to the end, gives its reward and closes, and is used up: the
// next one is cached again, by the SDK itself as its automatic caching does. A test may set noFill
// so that every cache fails.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string name;

		CBLocation(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public enum CBImpressionError { NoAdFound = 1 }

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static bool noFill;

		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;

		public static void cacheRewardedVideo(CBLocation location)
		{
			if (!noFill)
				cached.Add(location);
			else if (didFailToLoadRewardedVideo != null)
				didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
		}

		public static bool hasRewardedVideo(CBLocation location) { return cached.Contains(location); }

		public static void showRewardedVideo(CBLocation location)
		{
			if (!cached.Remove(location))
				return;
			Console.WriteLine("[rewarded video played to the end and closed]");
			if (didCompleteRewardedVideo != null)
				didCompleteRewardedVideo(location, 1);
			if (didCloseRewardedVideo != null)
				didCloseRewardedVideo(location);
			cacheRewardedVideo(location);
		}

		internal static void Reset()
		{
			cached.Clear();
			noFill = false;
		}
	}
}
