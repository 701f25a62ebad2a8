/*
 * Static settings shared by every scene for the whole session: round length, sound on or off, game
 * mode and the global button lock, plus fixed identifiers for platform services.
 */
using UnityEngine;

public class GameData  {

	public const string GAME_ID = "com.example.gimbotair";
	
	public static int gameTimer = 60;	
	public static bool playSound = true;
	/// <summary>
	/// Scenes set this to false just before loading another scene and back to true in their Start.
	/// </summary>
	public static bool buttonEnabled = true;
	
	public const int GAMEMODE_TIMELIMIT = 0;
	public const int GAMEMODE_FREE = 1;
	/// <summary>
	/// Compared against the two GAMEMODE constants. Any value other than GAMEMODE_FREE runs as
	/// time-limit.
	/// </summary>
	public static int gameMode;


	public const string googleAnalyticsTrackID = "YOUR_GOOGLE_ANALYTICS_TRACKING_ID";
	public const string chartBoost = "YOUR_CHARTBOOST_APP_ID";
	public const string chartBoostSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
}
