/*
 * Opens the boosts shop for each test in the constructor and closes it in Dispose, which xUnit
 * calls after each test. The tests buy through the views and check the wallet, owned counts and
 * prompts. Diamonds are set to an exact amount before a purchase, so the expected remainder
 * follows from the shown prices.
 */
using System;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The boost shop: boosts for diamonds, skill points for gold or diamonds.
    /// </summary>
    [Collection("Game")]
    public class ShopTests : IDisposable
    {
        readonly GameFixture game;
        readonly ViewManager vm;
        readonly BoostsShopView shop;
        readonly WarehouseDataMgr wallet = ZGameDataMgr._warehouseDataMgr;

        public ShopTests(GameFixture fixture)
        {
            game = fixture;
            UserDefault.getInstance().setBoolForKey("player_guide", true);
            vm = game.Find<ViewManager>();
            vm.OpenBoostsShop();
            game.Step(2);
            shop = vm.boostsShop.GetComponent<BoostsShopView>();
        }

        public void Dispose()
        {
            shop.Close();
        }

        /// <summary>
        /// Removing the whole balance and then adding the amount leaves exactly that many diamonds.
        /// </summary>
        void SetDiamonds(int diamonds)
        {
            wallet.MinusGameMoney(wallet.gameMoney);
            wallet.PlusGameMoney(diamonds);
        }

        /// <summary>
        /// A boost's buy button, then the confirmation's yes; the prompt shown.
        /// </summary>
        string Buy(int boostID)
        {
            // Finds the boost row by id in the shop's first list, presses buy and lets a frame
            // pass, then answers yes on the confirmation and lets another frame pass. The newest
            // prompt is the last child of the prompt list.
            BoostShopItemView row = Array.Find(shop.content1.GetComponentsInChildren<BoostShopItemView>(), r => r.boostData.boostID == boostID);
            row.Buy();
            game.Step(1);
            vm.confirmWin.GetComponent<ConfirmWinView>().Yes();
            game.Step(1);
            return vm.promptContent.GetChild(vm.promptContent.childCount - 1).GetComponent<PromptView>().infoText.text;
        }

        int Owned(int boostID)
        {
            // A boost never bought has no entry and counts as 0 owned.
            return ZGameDataMgr._boostMgr.boostItems.ContainsKey(boostID) ? ZGameDataMgr._boostMgr.boostItems[boostID].count : 0;
        }

        [Fact]
        public void ABoostBoughtCostsItsDiamondsAndIsOwned()
        {
            BoostShopItemView[] rows = shop.content1.GetComponentsInChildren<BoostShopItemView>();
            Assert.Equal(new[] { "5", "10", "30" }, Array.ConvertAll(rows, r => r.priceText.text));
            SetDiamonds(12);
            int owned = Owned(500);

            string prompt = Buy(500);

            ConfirmWinView confirm = vm.confirmWin.GetComponent<ConfirmWinView>();
            Assert.Equal("x2 income for 5m 0s", confirm.infoText.text);
            Assert.Equal("You got a x2 boost!", prompt);
            // Boost 500 costs 5, so 12 leaves 7, and the diamond label in the top bar shows the
            // same 7.
            Assert.Equal(7, wallet.gameMoney);
            Assert.Equal("7", vm.gameMoneyValue.text);
            Assert.Equal(owned + 1, Owned(500));
            confirm.Close();
        }

        [Fact]
        public void ALimitedBoostSellsOnlyUpToItsLimit()
        {
            // Deleting both the saved entry and the in-memory item resets the limit to 0/1,
            // however often earlier runs bought it.
            UserDefault.getInstance().DeleteKey("Boost501");
            ZGameDataMgr._boostMgr.boostItems.Remove(501);
            BoostShopItemView row = Array.Find(shop.content1.GetComponentsInChildren<BoostShopItemView>(), r => r.boostData.boostID == 501);
            row.RefreshLimit();
            Assert.Equal("Limit 0/1", row.limit.text);
            SetDiamonds(30);

            Buy(501);
            Assert.Equal("Limit 1/1", row.limit.text);
            // With 30 diamonds the first buy costs 10 and leaves 20. The limit refuses the second
            // buy, so the balance stays 20 and one is owned.
            string prompt = Buy(501);

            Assert.Equal("No purchases left.", prompt);
            Assert.Equal(20, wallet.gameMoney);
            Assert.Equal(1, Owned(501));
            vm.confirmWin.GetComponent<ConfirmWinView>().Close();
        }

        [Fact]
        public void TooFewDiamondsBuyNothing()
        {
            SetDiamonds(29);
            int owned = Owned(502);

            // 29 is one short of the 30-diamond row, so no confirmation opens. Pressing Yes on the
            // hidden dialog changes nothing, and the balance stays 29.
            string prompt = Buy(502);

            Assert.Equal("Not enough diamonds.", prompt);
            Assert.False(vm.confirmWin.activeSelf);
            Assert.Equal(29, wallet.gameMoney);
            Assert.Equal(owned, Owned(502));
        }

        SkillpointShopItemView SkillRow(int shopID)
        {
            return Array.Find(shop.content2.GetComponentsInChildren<SkillpointShopItemView>(), r => r.info.shopID == shopID);
        }

        [Fact]
        public void SkillPointsBoughtWithGoldCostTheShownPriceWhichRises()
        {
            SkillpointShopItemView[] rows = shop.content2.GetComponentsInChildren<SkillpointShopItemView>();
            // The skill-point list has six rows, and row 2 buys red points with gold.
            Assert.Equal(6, rows.Length);
            Assert.Equal("Green Skill Points", SkillRow(1).title.text);
            SkillpointShopItemView row = SkillRow(2);
            int points = ZGameDataMgr._researchMgr.GetSkillpointValue(SkillpointType.red);

            BigNumber price = null;
            for (int i = 0; i < 2; i++)
            {
                // Coins are set to exactly the shown price each round, so "0" afterwards proves
                // the purchase charged that price and no more.
                price = ZGameDataMgr._researchMgr.GetGoldCost(row.info).Multiply(1);
                Assert.Equal(price.ToString2(), row.goldCost.text);
                wallet.MinusGameCoin(wallet.gameCoin.Multiply(1));
                wallet.PlusGameCoin(price);
                row.BuyByGold();
                Assert.Equal("0", wallet.gameCoin.ToString());
            }

            Assert.Equal(points + 2, ZGameDataMgr._researchMgr.GetSkillpointValue(SkillpointType.red));
            Assert.Equal((points + 2).ToString(), row.skillpointValue.text);
            // A purchase after the first raises the price by GoldCostX.
            Assert.Equal(price.Multiply(1.5).ToString2(), row.goldCost.text);
        }

        [Theory]
        [InlineData(40, 10)]
        [InlineData(39, 0)]
        public void SkillPointsBoughtWithDiamondsCostTheirDiamonds(int diamonds, int gained)
        {
            SkillpointShopItemView row = SkillRow(4);
            SetDiamonds(diamonds);
            int points = ZGameDataMgr._researchMgr.GetSkillpointValue(SkillpointType.green);
            // 40 diamonds buy 10 green points and leave 0. With 39 the button is disabled, and
            // pressing it anyway changes neither points nor diamonds.
            Assert.Equal(gained > 0, row.diamondBtn.interactable);

            row.BuyByDiamond();

            Assert.Equal(points + gained, ZGameDataMgr._researchMgr.GetSkillpointValue(SkillpointType.green));
            Assert.Equal(gained > 0 ? 0 : diamonds, wallet.gameMoney);
        }
    }
}
