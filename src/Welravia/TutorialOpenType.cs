/*
 * Lists three tutorial opening modes: General, Accumulated and All, with implicit values 0, 1 and
 * 2.
 */
namespace Welravia
{
    public enum TutorialOpenType
    {
        General,
        Accumulated,
        All,
    }
}
