/*
 * Runs the built player as a child dotnet process on a temporary save folder. Its console output
 * must show every configuration table loading for the chosen language, and the saved install and
 * login stamps must survive a second run. GuideTests drive the guide in the shared in-process
 * game: which steps are saved as checkpoints, which show a dialogue, and when the guide is marked
 * finished. Each guide test resets the guide flag and index first and sets the finished flag again
 * afterwards, as ManagerTests also does.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The player program itself, run as a child process on a fresh save folder.
    /// </summary>
    public class LaunchTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own new folder; Dispose deletes it with its contents.
        /// </summary>
        readonly string dir = Directory.CreateTempSubdirectory("launch-").FullName;

        public void Dispose() => Directory.Delete(dir, true);

        string Run(string language = null)
        {
            // Only standard output is redirected, and it is read to the end before the wait, so
            // the child cannot stall on a full pipe while the test waits for it to exit.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "Player.dll 2")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardOutput = true,
            };
            start.Environment["GAME_DATA_DIR"] = dir;
            // With no language given the run is English, and RandomName is the name list it loads.
            start.Environment["GAME_LANGUAGE"] = language ?? "English";
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                // Fails if the player has not exited within 60 seconds or exits with a nonzero
                // code.
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        // The time check's Thread.Abort, which .NET refuses, is the one exception allowed.
        static bool Threw(string output) => output.Replace("Exception: PlatformNotSupportedException", "").Contains("Exception:");

        /// <summary>
        /// Each save line is split on tabs, with field 1 as the key and field 2 as the value;
        /// Single fails the test if the key is missing or appears twice.
        /// </summary>
        string Saved(string key) =>
            File.ReadAllLines(Path.Combine(dir, "playerprefs.txt")).Select(line => line.Split('\t')).Single(f => f[1] == key)[2];

        /// <summary>
        /// Every table in Resources/Config but the other language's name list logs its load line.
        /// </summary>
        static void AssertLoaded(string output, string skipped)
        {
            // The shipped CSV tables minus the skipped language list must number 21. Each must
            // appear in a load line of the form " CSVTable name (", and the skipped one must not.
            string[] tables = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Config"), "*.csv")
                .Select(Path.GetFileNameWithoutExtension).Where(name => name != skipped).ToArray();
            Assert.Equal(21, tables.Length);
            Assert.All(tables, table => Assert.Contains(" CSVTable " + table + " (", output));
            Assert.DoesNotContain(" CSVTable " + skipped + " (", output);
            Assert.DoesNotContain("tables  null", output);
            Assert.False(Threw(output));
            // A fresh player's summary line ends the output: 1K coins, 10 diamonds and no idle
            // income.
            Assert.EndsWith("\ncoins 1K, diamonds 10, idle 0/s", output.TrimEnd());
        }

        [Fact]
        public void ANewPlayerSeesTheMineAndASecondRunContinuesTheFirst()
        {
            // An English run loads every table but the Chinese name list.
            AssertLoaded(Run(), "RandomName_CHN");
            (string installed, string login) = (Saved("Player_Install_Time"), Saved("Player_Login_Time"));
            // A new player's current mine scene is saved as 1.
            Assert.Equal("1", Saved("cur_mine_scene"));

            // Stamps have whole seconds: a second run that did not read the save would write later ones.
            Thread.Sleep(1100);
            // The second run must also finish without any other exception.
            Assert.False(Threw(Run()));
            // Identical stamps show that the second run read the first run's save rather than
            // writing new ones.
            Assert.Equal((installed, login), (Saved("Player_Install_Time"), Saved("Player_Login_Time")));
        }

        [Fact]
        public void AChinesePlayerGetsTheChineseNameList()
        {
            // A Chinese run loads the Chinese name list and skips the English one.
            AssertLoaded(Run("ChineseSimplified"), "RandomName");
        }
    }

    /// <summary>
    /// Shares the single launched game with ManagerTests; tests run one at a time because test
    /// parallelization is off.
    /// </summary>
    [Collection("Game")]
    public class GuideTests : IDisposable
    {
        readonly MainView main;
        readonly GuideController guide;
        readonly UserDefault prefs = UserDefault.getInstance();

        public GuideTests(GameFixture fixture)
        {
            // The guide then starts unfinished with saved index 0.
            main = ProductionSetup.Ready(fixture);
            guide = fixture.Find<GuideController>();
            prefs.setBoolForKey("player_guide", false);
            prefs.setIntegerForKey("player_guide_index", 0);
        }

        /// <summary>
        /// The checkpoint saved in preferences, which can lag behind guideIndex.
        /// </summary>
        int Saved => prefs.getIntegerForKey("player_guide_index");

        GuideDialogue Dialogue => guide.guideDialog.GetComponent<GuideDialogue>();

        public void Dispose()
        {
            prefs.setBoolForKey("player_guide", true);
            guide.guide.SetActive(false);
            guide.guideDialog.SetActive(false);
        }

        void AssertDialogue(int n)
        {
            // Dialogue n uses a two-digit key, e.g. 4 gives Guide04. Its text must be the
            // looked-up content, not the key itself.
            string key = "Guide" + n.ToString("00");
            Assert.True(guide.guideDialog.activeSelf);
            Assert.Equal(ConfigFileMgr.GetContentByKey(key), Dialogue.content.text);
            Assert.NotEqual(key, Dialogue.content.text);
        }

        [Fact]
        public void ANewPlayersGuideGoesFromTheWelcomeToTheFirstTap()
        {
            // As the mine does when it opens for a player whose guide is not finished.
            guide.DoGuide(Saved);
            // The first three dialogues advance by tap; while dialogue n shows, the saved index is
            // n - 1.
            for (int n = 1; n <= 3; n++)
            {
                AssertDialogue(n);
                Assert.Equal(n - 1, Saved);
                Dialogue.OnPointerUp(null);
            }
            Assert.False(guide.guideDialog.activeSelf);
            Assert.True(guide.guide.activeSelf);
            // After the third tap the index is 3 but only 2 is saved, because step 3 is not a
            // checkpoint.
            Assert.Equal((3, 2), (guide.guideIndex, Saved));

            // Tapping the first shaft is the action that step 3 waits for. It moves to checkpoint
            // 4, which is saved, and opens dialogue 4.
            main.GetFirstShaft().GetComponent<ShaftItemView>().Click();
            Assert.Equal((4, 4), (guide.guideIndex, Saved));
            Assert.False(guide.guide.activeSelf);
            AssertDialogue(4);
        }

        [Fact]
        public void OnlyCheckpointsAreSavedAndAStepPast25FinishesTheGuide()
        {
            // Dialogue steps are numbered from 4 in list order, so step 24, fifth in the list,
            // shows Guide09.
            int[] checkpoints = { 4, 5, 9, 14, 15, 20, 24, 25 };
            int[] dialogues = { 4, 5, 9, 14, 15, 24, 25 };
            guide.DoGuide(3);
            for (int step = 4; step <= 25; step++)
            {
                int saved = Saved;
                guide.DoNextGuide();
                // A step that is not a checkpoint keeps the earlier saved value, e.g. steps 6 to 8
                // keep 5.
                Assert.Equal((step, checkpoints.Contains(step) ? step : saved), (guide.guideIndex, Saved));
                if (dialogues.Contains(step))
                {
                    AssertDialogue(Array.IndexOf(dialogues, step) + 4);
                }
            }
            // Step 25 is the last step; only the call past it sets the finished flag.
            Assert.False(prefs.getBoolForKey("player_guide"));
            guide.DoNextGuide();
            Assert.True(prefs.getBoolForKey("player_guide"));
            // A finished guide does not move any more.
            guide.DoNextGuide();
            // A finished guide stays at index 26.
            Assert.Equal(26, guide.guideIndex);
        }

        [Fact]
        public void StepsUpToTheSavedCheckpointAreNotShownAgain()
        {
            // The saved checkpoint 9 is ahead of index 5, so step 6 passes without showing the
            // guide overlay.
            prefs.setIntegerForKey("player_guide_index", 9);
            guide.guide.SetActive(false);
            guide.guideIndex = 5;
            guide.DoNextGuide();
            Assert.Equal(6, guide.guideIndex);
            Assert.False(guide.guide.activeSelf);
        }
    }
}
