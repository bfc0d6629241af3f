/*
 * Checks that UserDefault values survive a write to the save file and a reload. Values are set,
 * one key is deleted, SaveAll writes them, then ReloadSaveFile drops PlayerPrefs' in-memory data
 * so every read must come back from the file; missing keys must return the given defaults.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UserDefaultTests
    {
        /// <summary>
        /// Drops PlayerPrefs' memory so that the next read loads the save file again.
        /// </summary>
        static void ReloadSaveFile()
        {
            // The field is static, so the target object is null; clearing it makes the next read
            // load the file.
            typeof(PlayerPrefs).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void SavedValuesComeBackFromTheFileAndMissingKeysGiveDefaults()
        {
            UserDefault ud = UserDefault.getInstance();
            // The value holds "===", the separator BigNumber.Save uses, to check such a string
            // comes back intact.
            ud.setStringForKey("t_string", "a===b");
            ud.setIntegerForKey("t_int", 42);
            ud.setBoolForKey("t_true", true);
            ud.setBoolForKey("t_false", false);
            ud.setStringForKey("t_deleted", "x");
            ud.DeleteKey("t_deleted");
            new BigNumber(2.5, 3).Save("t_coin");
            ud.SaveAll();
            ReloadSaveFile();

            Assert.Equal("a===b", ud.getStringForKey("t_string"));
            Assert.Equal(42, ud.getIntegerForKey("t_int", 7));
            Assert.True(ud.getBoolForKey("t_true"));
            Assert.False(ud.getBoolForKey("t_false", true));
            // A deleted key reads as the empty string, not its earlier "x".
            Assert.Equal("", ud.getStringForKey("t_deleted"));
            Assert.Equal(7, ud.getIntegerForKey("t_missing", 7));
            Assert.True(ud.getBoolForKey("t_missing", true));
            // BigNumber.Save writes what WarehouseDataMgr.ParseCoinAndMoney reads back.
            string[] coin = Regex.Split(ud.getStringForKey("t_coin"), "===");
            // Save stores two parts joined by "===", read back as 2.5 and 3.
            Assert.Equal(2.5, double.Parse(coin[0]));
            Assert.Equal(3, int.Parse(coin[1]));
        }
    }
}
