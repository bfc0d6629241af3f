/*
 * Opens the diamond store and checks its six packs and their prices. It then tries a purchase that
 * the game's log shows refused as unpaid, collects the ad reward, and opens the offer wall before
 * closing.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class StoreTests
    {
        readonly GameFixture game;

        public StoreTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void TheDiamondStoreListsItsPacksRefusesUnpaidPurchasesAndPaysForAnAd()
        {
            ViewManager views = game.Find<ViewManager>();
            views.OpenDiamondStore();
            game.Step(2);
            DiamondStoreView store = views.diamondStore.GetComponent<DiamondStoreView>();
            Transform content = store.content.transform;
            Assert.Equal(6, content.childCount);
            DiamondItemView[] items = new DiamondItemView[6];
            for (int i = 0; i < 6; i++)
            {
                items[i] = content.GetChild(i).GetComponent<DiamondItemView>();
            }
            Assert.Equal(new[] { "300", "800", "1700", "3600", "9500", "23000" }, Array.ConvertAll(items, d => d.valueText.text));
            // Written as the device writes decimals.
            Assert.Equal(Array.ConvertAll(new[] { 0.99f, 1.99f, 3.99f, 7.99f, 19.99f, 49.99f }, p => "$" + p), Array.ConvertAll(items, d => d.priceText.text));

            int before = ZGameDataMgr._warehouseDataMgr.gameMoney;
            items[1].Buy();
            // The refusal appears in the fixture's captured output, and after two frames the
            // diamonds are unchanged.
            Assert.EndsWith("InAppPurchasing: purchase of 800Diamonds refused: not paid" + Environment.NewLine, game.Output);
            game.Step(2);
            Assert.Equal(before, ZGameDataMgr._warehouseDataMgr.gameMoney);

            store.WatchAD();
            // The ad reward is not credited at once: after two frames 20 diamonds are added and a
            // prompt reports them.
            Assert.Equal(before, ZGameDataMgr._warehouseDataMgr.gameMoney);
            game.Step(2);
            Assert.Equal(before + 20, ZGameDataMgr._warehouseDataMgr.gameMoney);
            Transform prompts = views.promptContent;
            Assert.Equal("You got 20 diamonds!", prompts.GetChild(prompts.childCount - 1).GetComponent<PromptView>().infoText.text);

            store.OpenTayjoyOfferWall();
            // Opening the offer wall is checked through the placement it logs.
            Assert.EndsWith("Tapjoy: showing placement AdLocation_Offerwall" + Environment.NewLine, game.Output);
            store.Close();
            // Closing deactivates the store panel.
            Assert.False(views.diamondStore.activeSelf);
        }
    }
}
