using uFrame.Kernel;

namespace  Welravia
{
	
	public partial class ChapterSceneSettingsBase : SceneSettings<ChapterScene>
	{
		
	}
	
	public partial class ChapterSceneSettings : ChapterSceneSettingsBase
	{
		// The GDE Game_ChapterDirection item the chapter scene shows.
		public string gdeChapterDirectionKey;

		/// <summary>
		/// Takes no arguments, so gdeChapterDirectionKey stays null until a caller assigns it.
		/// </summary>
		public ChapterSceneSettings()
		{
		}
	}
	
}
