using uFrame.Kernel;
using UnityEngine;

namespace  Welravia
{
	
	public partial class LevelSceneSettingsBase : SceneSettings<LevelScene>
	{
		
	}
	
	public partial class LevelSceneSettings : LevelSceneSettingsBase
	{
		public string prevSceneName;
		public string nextSceneName;
		public bool isFromMainMenu;
		// "DEBUG" when the level selection debug panel loads the level.
		public string sceneParameter;
		// The player character to set when the level starts; NotDefined keeps the current one.
		public FellowName playerCharacterType;
		// Where to place the player: a position object by name, else a position, else the entrance.
		public string playerPosName;
		public Vector3 playerPos;

		public LevelSceneSettings()
		{
		}
	}
	
}
