/*
 * Declares the loading scene type. Settings casts the stored settings object to
 * LoadingSceneSettings, giving null for any other type, and DefaultKernelScene names
 * "WelraviaKernelScene".
 */
using uFrame.Kernel;


namespace  Welravia
{		
	public partial class LoadingSceneBase : Scene
	{

		public LoadingSceneBase()
		{
					
		}

		public override string DefaultKernelScene { get { return "WelraviaKernelScene"; } }
		public virtual LoadingSceneSettings Settings
		{
			get { return _SettingsObject as LoadingSceneSettings; }
			set { _SettingsObject = value; }
		}


	}

	public partial class LoadingScene : LoadingSceneBase
	{

		public LoadingScene()
		{
		}
	}
}
