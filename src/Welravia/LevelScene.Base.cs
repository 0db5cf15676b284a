using uFrame.Kernel;
using UnityEngine;

namespace  Welravia
{		
	public partial class LevelSceneBase : Scene
	{

		public LevelSceneBase()
		{
					
		}

		/// <summary>
		/// Name of the kernel scene this scene works with. It must match the kernel scene's actual
		/// scene name.
		/// </summary>
		public override string DefaultKernelScene { get { return "WelraviaKernelScene"; } }
		public virtual LevelSceneSettings Settings
		{
			// Settings share one base field. A settings object of any other type reads back as
			// null here.
			get { return _SettingsObject as LevelSceneSettings; }
			set { _SettingsObject = value; }
		}


	}

	public partial class LevelScene : LevelSceneBase
	{
		// The level as the Dialogue System and GDE name it ("UttersonsMansion"); the loader fills it from the scene name when empty.
		public string levelName;
		// The scene name ("Level_UttersonsMansion"); the loader fills it from the loaded scene when empty.
		public string sceneName;
		// The level's field, kept inactive until the level manager places the player.
		public GameObject levelField;

		public LevelScene()
		{
		}
	}
}
