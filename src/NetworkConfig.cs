/*
 * Static, writable settings for network requests: the request URL, service identifiers, the market
 * and platform enum values from SPASProtocol, and timeouts.
 */
using UnityEngine;
using SPASProtocol;

/// <summary>
/// 네트워크 url 정보.
/// </summary>
public class NetworkConfig
{
	public static string RequestUrl = string.Empty;

	public static string serviceID = "YOUR_SERVICE_ID";
	public static string serviceSecret = "YOUR_SERVICE_SECRET";
	public static MarketType serviceMarketType = MarketType.GooglePlay;
	public static DevicePlatformType servicePlatform = DevicePlatformType.Android;

	/// <summary>
	/// Hours, minutes, seconds: a 15-second timeout.
	/// </summary>
	public static System.TimeSpan TimeOut = new System.TimeSpan(0,0,15);
	/// <summary>
	/// A 5-second timeout for asset bundle requests.
	/// </summary>
	public static System.TimeSpan TimeOutAssetBundle = new System.TimeSpan(0,0,5);

	public static string marketUrl = "https://play.google.com/store/apps/details?id=com.PelbeLor.InfiniteDungeonBreachPlus";
}
