using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class AchievementTests
    {
        /// <summary>
        /// Nothing here reads the fixture. The tests work only through UserDefault and new
        /// managers, and taking the fixture places them in the Game collection's order.
        /// </summary>
        public AchievementTests(GameFixture fixture)
        {
        }

        /// <summary>
        /// The saved key is deleted before loading, so LoadDataMgr never sees a save left by an
        /// earlier test, such as the one SavedTiersProgressAndStatesComeBack writes.
        /// </summary>
        static AchievementMgr FreshMgr()
        {
            UserDefault.getInstance().DeleteKey("Player_Achievement_Key");
            AchievementMgr mgr = new AchievementMgr();
            mgr.LoadDataMgr();
            return mgr;
        }

        [Fact]
        public void ProgressCompletesTheCurrentItemOnceItReachesItsCount()
        {
            AchievementMgr mgr = FreshMgr();
            AchievementType type = AchievementType.GOLD_COLLECT;
            AchievementItem item = mgr.GetAchievemenList()[type];
            Assert.False(mgr.HaveAchievementComplete());

            // BigNumber(1, 1) is plain 1, so progress stops one short of the item's count and the
            // item must stay uncompleted.
            mgr.CompleteAchievement(type, item.count.MinusNoChange(new BigNumber(1, 1)));
            Assert.Equal(AchievementState.UNCOMPLETED, item.state);
            Assert.False(mgr.HaveAchievementComplete());

            // The last 1 brings progress exactly to the count, which the test expects to be enough
            // to complete the item.
            mgr.CompleteAchievement(type, 1);
            Assert.Equal(AchievementState.COMPLETED, item.state);
            Assert.True(mgr.HaveAchievementComplete());
            // A manager's progress never reaches the static table's rows.
            Assert.False(LAchievement.GetInitAchievementItems()[type].completed.IsBiggerThanZero());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ClaimingMovesToTheNextTierWithTheProgressCarriedOver(bool plenty)
        {
            AchievementMgr mgr = FreshMgr();
            AchievementType type = AchievementType.LOGIN_COUNT;
            AchievementItem first = mgr.GetAchievemenList()[type];
            // The plenty case gives 1T (units 5) and expects it to cover the next tier's count
            // too. The other case gives exactly the first count, so the next tier starts
            // uncompleted.
            mgr.CompleteAchievement(type, plenty ? new BigNumber(1, 5) : first.count);

            AchievementItem item = first;
            // NextAchievement replaces item through ref, and the list is expected to hold the same
            // new object.
            mgr.NextAchievement(ref item);

            Assert.Equal(AchievementState.CLAIMED, first.state);
            Assert.Equal(type, item.type);
            Assert.True(item.id > first.id);
            Assert.Same(item, mgr.GetAchievemenList()[type]);
            // Compared as text, which needs no equality defined on BigNumber itself.
            Assert.Equal(first.completed.ToString(), item.completed.ToString());
            Assert.Equal(plenty ? AchievementState.COMPLETED : AchievementState.UNCOMPLETED, item.state);
        }

        [Fact]
        public void TheLastTierStaysClaimed()
        {
            AchievementMgr mgr = FreshMgr();
            AchievementType type = AchievementType.WATCH_ADS;
            AchievementItem item = mgr.GetAchievemenList()[type];
            AchievementItem before = null;
            // The loop stops once NextAchievement hands back the same object, which marks the last
            // tier. No progress is recorded before any call.
            while (item != before)
            {
                before = item;
                mgr.NextAchievement(ref item);
            }
            Assert.Equal(AchievementState.CLAIMED, item.state);
            Assert.Same(item, mgr.GetAchievemenList()[type]);
        }

        [Fact]
        public void SavedTiersProgressAndStatesComeBack()
        {
            AchievementMgr mgr = FreshMgr();
            // 2.5K uses followed by one claim leave BOOST_USE at a later tier. MANAGER_HIRE gets
            // progress but stays on its first tier, so the save holds both kinds.
            mgr.CompleteAchievement(AchievementType.BOOST_USE, new BigNumber(2.5, 3));
            AchievementItem item = mgr.GetAchievemenList()[AchievementType.BOOST_USE];
            mgr.NextAchievement(ref item);
            mgr.CompleteAchievement(AchievementType.MANAGER_HIRE, 1);
            mgr.SaveDataMgr();

            // A second manager reads what SaveDataMgr wrote, with no key deleted in between.
            AchievementMgr loaded = new AchievementMgr();
            loaded.LoadDataMgr();

            Assert.Equal(mgr.GetAchievemenList().Count, loaded.GetAchievemenList().Count);
            foreach (AchievementItem saved in mgr.GetAchievemenList().Values)
            {
                AchievementItem back = loaded.GetAchievemenList()[saved.type];
                Assert.Equal(saved.id, back.id);
                Assert.Equal(saved.state, back.state);
                Assert.Equal(saved.completed.ToString(), back.completed.ToString());
            }
        }
    }
}
