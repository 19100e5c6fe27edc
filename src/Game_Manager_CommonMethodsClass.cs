/*
 * Small shared rules: the chapter a level belongs to (ten levels a chapter) and the install referrer
 * that the store handed to the game (kept in PlayerPrefs by the install; empty when there is none).
 */
using UnityEngine;

public partial class Game_Manager
{
	public class CommonMethodsClass
	{
		public int GetChapterNum(int levelNum)
		{
			return (levelNum - 1) / 10 + 1;
		}

		public string GetInstallReferrer()
		{
			return PlayerPrefs.GetString("_installReferrer", "");
		}
	}
}
