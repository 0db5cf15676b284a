/*
 * Scene type for the experiment journal. It names WelraviaKernelScene as its kernel scene and
 * exposes its settings object typed as ExperimentJournalSceneSettings.
 */
using uFrame.Kernel;


namespace  Welravia
{		
	public partial class ExperimentJournalSceneBase : Scene
	{

		public ExperimentJournalSceneBase()
		{
					
		}

		public override string DefaultKernelScene { get { return "WelraviaKernelScene"; } }
		public virtual ExperimentJournalSceneSettings Settings
		{
			// The as cast gives null when the stored settings object is of any other type.
			get { return _SettingsObject as ExperimentJournalSceneSettings; }
			set { _SettingsObject = value; }
		}


	}

	public partial class ExperimentJournalScene : ExperimentJournalSceneBase
	{
		public ExperimentJournalScene()
		{
		}
	}
}
