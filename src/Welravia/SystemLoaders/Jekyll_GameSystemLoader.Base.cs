using uFrame.IOC;
using uFrame.Kernel;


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
