/*
 * Keeps seven integer records (game time and the best coin, score and distance totals, lifetime
 * and per run) in PlayerPrefs, one key each, read with a default of 0 and written straight back;
 * nothing here compares values, so callers decide when a new number replaces the stored one.
 */
using UnityEngine;

public class UserStat
{
	/// <summary>
	/// A key that was never set reads as 0, so a fresh profile starts every record at zero.
	/// </summary>
	public static int GameTime
	{
		get { return PlayerPrefs.GetInt ("GameTime", 0); }
		set { PlayerPrefs.SetInt ("GameTime", value); }
	}

	public static int MaxCoin
	{
		get { return PlayerPrefs.GetInt ("MaxCoin", 0); }
		set { PlayerPrefs.SetInt ("MaxCoin", value); }
	}

	public static int MaxCoinPerRun
	{
		get { return PlayerPrefs.GetInt ("MaxCoinPerRun", 0); }
		set { PlayerPrefs.SetInt ("MaxCoinPerRun", value); }
	}

	public static int MaxScore
	{
		get { return PlayerPrefs.GetInt ("MaxScore", 0); }
		set { PlayerPrefs.SetInt ("MaxScore", value); }
	}

	public static int MaxScorePerRun
	{
		get { return PlayerPrefs.GetInt ("MaxScorePerRun", 0); }
		set { PlayerPrefs.SetInt ("MaxScorePerRun", value); }
	}

	public static int MaxDistance
	{
		get { return PlayerPrefs.GetInt ("MaxDistance", 0); }
		set { PlayerPrefs.SetInt ("MaxDistance", value); }
	}

	public static int MaxDistancePerRun
	{
		get { return PlayerPrefs.GetInt ("MaxDistancePerRun", 0); }
		set { PlayerPrefs.SetInt ("MaxDistancePerRun", value); }
	}
}
