/*
 * Item controller that adds nothing to its base class.
 */
using GameDataEditor;
namespace Welravia{
	    public class LondonJournalItemController : LondonJournalItemControllerBase {
    }
}
