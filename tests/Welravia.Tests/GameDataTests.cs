/*
 * Round-trips the save record: it starts with 3 free teatimes, and changed values survive a save
 * and re-initialization from Program.DataFile. ResetAll then restores the defaults.
 */
using GameDataEditor;
using Welravia.Example;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class GameDataTests
    {
        [Fact]
        public void SaveDataIsSavedResetAndReadBackAsTheGameDoes()
        {
            Program.Boot();
            var saveData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
            Assert.Equal(3, saveData.remainingFreeTeatime);

            saveData.remainingFreeTeatime = 1;
            saveData.isUsingTeatime = true;
            GDEDataManager.Save();
            GDEDataManager.Init(Program.DataFile);

            var reloaded = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
            Assert.Equal(1, reloaded.remainingFreeTeatime);
            Assert.True(reloaded.isUsingTeatime);

            reloaded.ResetAll();
            Assert.Equal(3, reloaded.remainingFreeTeatime);
            Assert.False(reloaded.isUsingTeatime);
        }
    }
}
