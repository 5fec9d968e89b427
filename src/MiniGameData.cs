/*
 * Plain record of one mini-game's texts, icon, scene, reward and cooldown.
 */
using UnityEngine;

public class MiniGameData
{
	public string GameName;
	public string GameDescription;
	public string IconPath;
	public string SceneName;
	public int Reward;
	public int CooldownInSeconds;
}
