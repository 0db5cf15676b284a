using uFrame.Kernel;

namespace  Welravia
{
	
	public partial class LoadingSceneSettingsBase : SceneSettings<LoadingScene>
	{
		
	}
	
	public partial class LoadingSceneSettings : LoadingSceneSettingsBase
	{
		public string prevSceneName;
		public string nextSceneName;
		/// <summary>
		/// Hint shows a world illustration and a hint text. BlackScreen and any other value show
		/// the black panel.
		/// </summary>
		public LoadingType loadingType;
		// The settings handed on to the scene loaded after the loading scene.
		public ISceneSettings sceneSettings;

		public LoadingSceneSettings()
		{
		}
	}
	
}
