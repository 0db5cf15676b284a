/*
 * Unlocks a gallery illustration whose GDE illustID exactly matches the command's IllustID. On a
 * match it marks the record unlocked, publishes an "AwesomeIllust" achievement unlock and saves
 * GDE data; it does this even if the illustration was already unlocked. An unmatched ID changes
 * nothing.
 */
namespace Welravia
{
    using GameDataEditor;
    using System.Linq;

    /// <summary>
    /// IllustGalleryUI 컨트롤러
    /// </summary>
    public class IllustGalleryUIController : IllustGalleryUIControllerBase
    {
        public override void UnlockIllust(BaseIllustGalleryUIViewModel baseIllustUI, UnlockIllustCommand cmd)
        {
            base.UnlockIllust(baseIllustUI, cmd);

            //GDEKey(illustID)로 검색
            BaseIllustItemViewModel illustItem = baseIllustUI.IllustItemCollection.FirstOrDefault(item => string.Equals(item.GDEIllustData.illustID, cmd.IllustID));

            if (illustItem != null)
            {
                illustItem.GDEIllustData.isUnlocked = true;
            
                Publish(new UnlockWelraviaAchievementCommand {AchievementName = "AwesomeIllust"});
            
                GDEDataManager.Save();
            }
        }
    }
}
