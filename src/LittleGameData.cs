/*
 * Static fields for ad counts and a start time; no logic.
 */
using UnityEngine.UI;
using UnityEngine;

public class LittleGameData  {
	public static int Game_BreakOut_Ads_Num = 0;	
	public static int Game_Car_Ads_Num ;
	public static float Game_Start_Time ;







}
