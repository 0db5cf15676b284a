using UnityEngine;

namespace Welravia
{
	/// <summary>
	/// One touch minigame's setting, picked by the minigame number (infos[MinigameNumber - 1]).
	/// SpriteKey: "whole,broken" GDE sprite keys of the target; LevelDesign: the level handed to the logic tree's "Level" variable;
	/// BreakingSound: the UI sound played when the target breaks.
	/// </summary>
	[System.Serializable]
	public class TouchGameLevelDesign
	{
		/// <summary>
		/// Needs at least two comma-separated keys: index 0 is the whole sprite and index 1 the
		/// broken sprite.
		/// </summary>
		public string SpriteKey;
		public string LevelDesign;
		public string BreakingSound;
	}
}
