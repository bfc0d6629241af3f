/*
 * Unit checks on single parts of the game, each built and driven on its own through the shared
 * fixture. TextPic puts an Image child in place of each "name= size=" tag and lays it out when the
 * mesh is rebuilt. A bare MinerEntiry moves through its state machine as its position changes.
 * BUAdManager's video callbacks reach the ad listener of GalvelioAdManager. CryptDES round-trips a
 * string. Unlocking a shaft and a purchase each record one analytics event. Game objects created
 * by a test are destroyed, with a frame stepped, before the test ends.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class PartsTests
    {
        readonly GameFixture game;

        public PartsTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void TextPicPlacesAnImageAfterEachTagAndHidesThemWhenTheTagsGo()
        {
            GameObject go = new GameObject("TextPic");
            TextPic text = go.AddComponent<TextPic>();
            // The tag is replaced by an Image child whose size comes from size=32. It sits at x 0
            // until a frame rebuilds the mesh.
            text.text = "ab name=icon_boost2 size=32";
            Image first = go.transform.GetChild(0).GetComponent<Image>();
            Assert.Equal(new Vector2(32, 32), first.rectTransform.sizeDelta);
            Assert.Equal(0, first.rectTransform.anchoredPosition.x);
            // Placed at the mesh rebuild, by the quad of the tag's last character (26).
            game.Step(1);
            // Both expected offsets subtract half the image's size: 16 here for size 32, and 8
            // below for size 16.
            Assert.Equal(26 * 14 - 16 - 4, first.rectTransform.anchoredPosition.x);

            // In this string the second tag's last character is at index 53: 27 characters for the
            // first part, 3 for " c ", then 24 for the second tag, ending at 53.
            text.text = "ab name=icon_boost2 size=32 c name=icon_boost3 size=16";
            game.Step(1);
            Image second = go.transform.GetChild(1).GetComponent<Image>();
            Assert.Equal(new Vector2(16, 16), second.rectTransform.sizeDelta);
            Assert.Equal(53 * 14 - 8 - 4, second.rectTransform.anchoredPosition.x);

            // Tag-free text disables every image at once, with no frame stepped. A later single
            // tag reuses the first child instead of adding a third.
            text.text = "no pictures";
            Assert.False(first.enabled || second.enabled);
            text.text = "name=icon_boost4 size=8";
            Assert.True(first.enabled && !second.enabled && go.transform.childCount == 2);
            UnityEngine.Object.Destroy(go);
            game.Step(1);
        }

        [Fact]
        public void AMinerIdlesUntilPastTenThenMinesAndCarries()
        {
            GameObject go = new GameObject("Miner");
            MinerEntiry miner = go.AddComponent<MinerEntiry>();
            // fsmSystem is non-public, so the test reads it through reflection once per frame.
            PropertyInfo fsm = typeof(MinerEntiry).GetProperty("fsmSystem", BindingFlags.Instance | BindingFlags.NonPublic);
            List<string> states = new List<string>();
            // The miner stays idle at x 0 and at exactly 10, so only 10.5 counts as past ten. The
            // frames held at 10.5 then record one state per frame: mining, transport, unload,
            // transport.
            foreach (float x in new[] { 0, 10, 10.5f, 10.5f, 10.5f, 10.5f })
            {
                go.transform.position = new Vector3(x, 0, 0);
                game.Step(1);
                states.Add(((FSMSystem)fsm.GetValue(miner)).CurFSMStateID);
            }

            Assert.Equal(new[] { "IdleFSMStateID", "IdleFSMStateID", "MiningFSMStateID", "TransportFSMStateID",
                "UnloadFSMStateID", "TransportFSMStateID" }, states);
            UnityEngine.Object.Destroy(go);
            game.Step(1);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BUAdManagersVideoCallbacksReachTheAdListener(bool finished)
        {
            List<AdFinishState> states = new List<AdFinishState>();
            BUAdManager.isChineseVersion = false;
            // The listener adds each reported state to the list, so the final check also proves
            // that exactly one state was reported.
            GalvelioAdManager.instance.SetAdsFinishedListener(states.Add);
            GalvelioAdManager.instance.ShowRewardedAd();

            if (finished)
            {
                // When the video finished, the finish callback comes before the close callback.
                // Without it, the close alone must produce the skipped state. The two frames let
                // the callback reach the listener.
                BUAdManager.Instance.OnRewardedVideoDidPlayFinish("done");
            }
            BUAdManager.Instance.OnRewardedVideoDidClose("closed");
            game.Step(2);

            Assert.Equal(new[] { finished ? AdFinishState.ADState_RewardedAdCompleted : AdFinishState.ADState_RewardedAdSkipped }, states);
        }

        [Fact]
        public void CryptDesDecryptsWhatItEncrypted()
        {
            // The sample has runs of "=" and a non-ASCII character, so the round trip must keep
            // both intact.
            string plain = "coins=1500===units=2 的 ";
            string secret = CryptDES.EncryptDES(plain);
            Assert.NotEqual(plain, secret);
            Assert.Equal(plain, CryptDES.DecryptDES(secret));
            // What is not its own cipher text comes back as it was.
            Assert.Equal("not base64!", CryptDES.DecryptDES("not base64!"));
        }

        [Fact]
        public void UnlockingAShaftAndAPurchaseAreReported()
        {
            int shafts = ZGameDataMgr._shaftDataMgr.GetShaftCount(MineType.Gold);
            // By the Value formula in ProductionSetup, BigNumber(1, 6) is 1000^5 coins, which lets
            // the unlock be paid; the shaft count rising by one confirms it was.
            ZGameDataMgr._warehouseDataMgr.PlusGameCoin(new BigNumber(1, 6));
            // Clearing the recorded events first makes the unlock and the purchase events 0 and 1.
            AppsFlyer.events.Clear();

            game.Find<ShaftLockView>().UnlockClick();
            AppsflyerMgr.Purchase("800Diamonds", "1.99");

            Assert.Equal(shafts + 1, ZGameDataMgr._shaftDataMgr.GetShaftCount(MineType.Gold));
            // The event key ends in the new shaft count; with 3 gold shafts before, it is
            // "unlockMine1_4".
            string unlock = "unlockMine1_" + (shafts + 1);
            Assert.Equal(new[] { unlock, "af_purchase" }, AppsFlyer.events.ConvertAll(e => e.Key));
            // The unlock event carries its own key as its only parameter, with the value "1".
            Assert.Equal(new Dictionary<string, string> { { unlock, "1" } }, AppsFlyer.events[0].Value);
            // The purchase passes the product id and the price string through as content id and
            // revenue, with a fixed content type and currency.
            Assert.Equal(new Dictionary<string, string> { { "af_revenue", "1.99" }, { "af_content_type", "category_a" },
                { "af_content_id", "800Diamonds" }, { "af_currency", "USD" } }, AppsFlyer.events[1].Value);
        }
    }
}
