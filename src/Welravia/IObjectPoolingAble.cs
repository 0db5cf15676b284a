namespace Welravia
{
    /// <summary>
    /// A field object that ObjectPoolingManager may keep and hand out again instead of destroying it.
    /// </summary>
    public interface IObjectPoolingAble
    {
    }
}
