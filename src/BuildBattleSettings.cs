/*
 * Serializable settings holding phase times, player count, a version string and a theme list.
 */
using System.Collections.Generic;

[System.Serializable]
public class BuildBattleSettings {

	public int buildtime;

	public int reviewtime;

	public int uploadtime;

	public int players;

	public string actualVersion;

	public List<string> themes = new List<string> ();
}
