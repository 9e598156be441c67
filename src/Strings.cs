/*
 * Holds shared display texts for race results, the start and the time-out; Timer shows timeIsOut.
 */
using UnityEngine;

public static class Strings {

	public static string playerLose = "YOU LOSE";
	public static string playerWin = "YOU WIN";
	public static string go = "GO";
    public static string timeIsOut = "ENDED";
}
