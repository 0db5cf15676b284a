namespace Welravia
{
    /// <summary>
    /// CharacterJournalItem 컨트롤러
    /// </summary>
    public class CharacterJournalItemController : CharacterJournalItemControllerBase
    {
    }
}
