/*
 * Declares the chapter scene for the uFrame kernel, naming WelraviaKernelScene as its kernel scene
 * and exposing its settings typed as ChapterSceneSettings.
 */
using uFrame.Kernel;


namespace  Welravia
{		
	public partial class ChapterSceneBase : Scene
	{

		public ChapterSceneBase()
		{
					
		}

		public override string DefaultKernelScene { get { return "WelraviaKernelScene"; } }
		public virtual ChapterSceneSettings Settings
		{
			// The as cast gives null when the stored settings object is unset or of another type.
			get { return _SettingsObject as ChapterSceneSettings; }
			set { _SettingsObject = value; }
		}


	}

	public partial class ChapterScene : ChapterSceneBase
	{

		public ChapterScene()
		{
		}
	}
}
