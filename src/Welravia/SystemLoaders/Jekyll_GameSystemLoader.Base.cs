using uFrame.IOC;
using uFrame.Unity.Systems;
using uFrame.Unity.Addressable.Systems;
using uFrame.Kernel;
using uFrame.Unity.Assets;


namespace  Welravia
{
    public partial class Jekyll_GameSystemLoaderBase : SystemLoader
    {
        public Jekyll_GameSystemLoaderBase() : base()
        {
        }
        public override void Load()
        {
        }
    }
    public partial class Jekyll_GameSystemLoader : Jekyll_GameSystemLoaderBase
    {
    	public Jekyll_GameSystemLoader() : base()
    	{
    	}
    
    	public override void Load()
    	{
    		base.Load();
    	}
    }
}
