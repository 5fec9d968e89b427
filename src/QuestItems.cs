/*
 * Item ids that quests use as keys for counting collected items.
 */
using UnityEngine;

public class QuestItems 
{
	/// <summary>
	/// Fields are static but not readonly, so they can be reassigned.
	/// </summary>
	public static string NOTEBOOK = "notebook";
	public static string KEYS = "keys";
	public static string FIRST_KEY = "firstKey";
	public static string CUP = "cup";
	public static string LOG = "log";
	public static string KNIFE = "knife";
	public static string TORCH = "torch";
	public static string SECOND_KEY = "secondKey";
	public static string ORANGE = "orange";
	public static string SPEAKER = "speaker";
	public static string NEON = "neon";
	public static string GOLD_OWL = "goldOwl";
	public static string THIRD_KEY = "thirdKey";

}
