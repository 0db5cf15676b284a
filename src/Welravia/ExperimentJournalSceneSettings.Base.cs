/*
 * Empty settings types bound to ExperimentJournalScene.
 */
using uFrame.Kernel;

namespace  Welravia
{
	
	public partial class ExperimentJournalSceneSettingsBase : SceneSettings<ExperimentJournalScene>
	{
		
	}
	
	public partial class ExperimentJournalSceneSettings : ExperimentJournalSceneSettingsBase
	{
		public ExperimentJournalSceneSettings()
		{
		}
	}
	
}
