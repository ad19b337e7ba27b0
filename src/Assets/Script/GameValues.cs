/*
 * Static fields shared across scripts for level, enemy count, sound, mode, end flags and the ad
 * counter.
 */
using UnityEngine;

public class GameValues : MonoBehaviour
{
	public static bool PlayerDie;
	public static bool IsVictory;
	public static int level;
	public static bool IsSound;
	public static int enemyNumber;
	public static bool IsNinja;
	public static bool IsEndlessMode;
	public static bool IsGameOver;
	public static int adsCount;
}
