/*
 * Loader subclass whose Load simply defers to Jekyll_UISystemLoaderBase, adding nothing.
 */
namespace Welravia
{
    public class Jekyll_UISystemLoader : Jekyll_UISystemLoaderBase
    {
public Jekyll_UISystemLoader()
{
}

    public override void Load()
    {
        base.Load();
    }
    }
}
