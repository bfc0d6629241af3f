/*
 * Drives the running game through its views: switching mines on the world map, background music
 * and one-shot effects under the music flag, a prompt's scale-in and timeout, and the canvas
 * adapter's choice of width or height. Each test advances the shared fixture by frames (Step) or
 * seconds (Run). The music test turns music back on at the end, and the canvas test destroys its
 * temporary canvas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class SceneTests
    {
        readonly GameFixture game;

        public SceneTests(GameFixture fixture)
        {
            game = fixture;
        }

        /// <summary>
        /// Opens the world map, lets a frame pass, loads the named scene and waits two frames. It
        /// then looks up the ViewManager again because the old one went with the old scene, and
        /// hides the new scene's sign and offline views.
        /// </summary>
        void SwitchMine(string scene)
        {
            ViewManager views = game.Find<ViewManager>();
            views.OpenWorldMap();
            game.Step(1);
            views.worldMap.GetComponent<WorldMapView>().LoadScene(scene);
            game.Step(2);
            views = game.Find<ViewManager>();
            views.sign.SetActive(false);
            views.offlineView.SetActive(false);
        }

        [Fact]
        public void TheWorldMapSwitchesMine()
        {
            UserDefault.getInstance().setBoolForKey("player_guide", true);
            MainView mine1 = game.Find<MainView>();

            SwitchMine("Mine2");

            // Unity's overloaded == reports a destroyed object as null, so this shows the old
            // mine's view went with its scene. Assert.Null would not see that.
            Assert.True(mine1 == null);
            Assert.Equal(MineType.Diamond, game.Find<MainView>().area);
            Assert.Equal(2, UserDefault.getInstance().getIntegerForKey("cur_mine_scene"));
            Assert.False(game.Find<ViewManager>().worldMap.activeSelf);

            SwitchMine("Mine1");

            Assert.Equal(MineType.Gold, game.Find<MainView>().area);
            Assert.Equal(1, UserDefault.getInstance().getIntegerForKey("cur_mine_scene"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SoundsFollowTheMusicFlag(bool on)
        {
            game.Step(1);
            SoundManager m = game.Find<SoundManager>();
            UserDefault.getInstance().setBoolForKey("music_off_on", on);
            // The music is first put in the opposite state, so the assertion passes only if
            // SoundBGM itself starts or stops it.
            if (on)
            {
                m.audiobgm.Stop();
            }
            else
            {
                m.audiobgm.Play();
            }
            m.SoundBGM();
            Assert.Equal(on, m.audiobgm.isPlaying);

            // Only the one-shot effects are left to find.
            m.audiobgm.gameObject.SetActive(false);
            foreach (var (play, clip) in new (Action, AudioClip)[] { (m.SoundLevelUp, m.effectLevelUp),
                (m.SoundUnlockBlock, m.effectUnlock), (m.SoundUIClick, m.effectUIClick), (m.SoundUIQuit, m.effectUIQuit),
                (m.SoundHireClick, m.effectHireClick), (m.SoundMinerClick, m.effectMinerClick), (m.SoundSkillActive,
                m.effectSkillActive), (m.SoundGetDiamond, m.effectDiamond), (m.SoundGetGold, m.effectGold), (m.SoundDial, m.effectDial) })
            {
                play();
                AudioSource shot = game.Find<AudioSource>();
                Assert.Equal(on, shot != null);
                // With the flag on, the effect appears as a temporary object named "One shot
                // audio" that plays that clip. With the flag off, no AudioSource may be found at
                // all.
                Assert.True(!on || shot.name == "One shot audio" && shot.clip == clip && shot.isPlaying);
                game.Step(1);
            }
            // Restores the music object and turns the flag back on, so later tests start with
            // music playing.
            m.audiobgm.gameObject.SetActive(true);
            UserDefault.getInstance().setBoolForKey("music_off_on", true);
            m.SoundBGM();
        }

        [Fact]
        public void APromptShowsItsTextScalesInAndGoesAfterItsTime()
        {
            ViewManager views = game.Find<ViewManager>();
            views.ShowPrompt("Hello miner");
            Transform prompts = views.promptContent;
            PromptView prompt = prompts.GetChild(prompts.childCount - 1).GetComponent<PromptView>();
            Assert.Equal("Hello miner", prompt.infoText.text);
            // The runs below trace the timeline: below half size at once, full size by 0.5 s,
            // still full at 1.4 s, shrinking at 1.7 s and destroyed by 2.3 s.
            Assert.True(prompt.transform.localScale.x < 0.5f);

            game.Run(0.5f);
            Assert.Equal(Vector3.one, prompt.transform.localScale);
            game.Run(0.9f);
            Assert.Equal(Vector3.one, prompt.transform.localScale);
            game.Run(0.3f);
            Assert.True(prompt.transform.localScale.x < 1);
            game.Run(0.6f);
            Assert.True(prompt == null);
        }

        [Theory]
        [InlineData(720, 1600, 0)]                   // the screen is wider than the reference: match width
        [InlineData(1080, 1920, 1)]                  // as wide or narrower: match height
        public void TheCanvasMatchesWidthOrHeightByTheScreensRatio(float width, float height, float match)
        {
            // A throwaway canvas whose reference resolution is the case's width and height.
            // matchWidthOrHeight starts at 0.5, so either expected value shows that AdapterHelper
            // set it.
            GameObject canvas = new GameObject("Canvas");
            CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(width, height);
            scaler.matchWidthOrHeight = 0.5f;
            canvas.AddComponent<AdapterHelper>();

            game.Step(1);

            Assert.Equal(match, scaler.matchWidthOrHeight);
            // Destroying the canvas and stepping a frame removes it before the next test.
            UnityEngine.Object.Destroy(canvas);
            game.Step(1);
        }
    }
}
