using uFrame.Kernel;
using uFrame.Unity.Assets;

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
