/*
 * Checks Google sign-in, achievement reporting and the analytics session through TestWorld. Check
 * runs GoogleMng.CheckAchievement for a level and stage and counts every call of its dark-mode
 * callback. Reported looks for a progress report of 100 for an id. Saved calls
 * SetCurrentAchievement before reading the table, so it reflects what was stored rather than what
 * was only reported.
 */
using System.Linq;
using GooglePlayGames;
using IgaworksUnityAOS;
using MainMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GoogleMngTests
    {
        /// <summary>
        /// Counts callback calls over the whole test, across TestWorld restarts.
        /// </summary>
        int darkestInvoked;

        void Check(MainMenuStateMng.MenuLevel level, int stage)
        {
            GoogleMng.Instance.CheckAchievement(level, stage, () => this.darkestInvoked++);
        }

        static bool Reported(string id)
        {
            return PlayGamesPlatform.Instance.ReportedProgress.Any(r => r.Id == id && r.Progress == 100);
        }

        static bool Saved(string id)
        {
            Mng.Instance.SetCurrentAchievement();
            return Mng.Instance.AchievementProcessTable[id];
        }

        [Fact]
        public void SignsInAtStartAndSignsOutAndInAgain()
        {
            TestWorld.Start();
            GoogleMng google = GoogleMng.Instance;
            Assert.True(google.IsLogin);
            Assert.Same(PlayGamesPlatform.Instance, Social.Active);

            int events = 0;
            // Signing out and back in raises LoginEvent twice.
            google.LoginEvent += (sender, e) => events++;
            TestWorld.Run("call GoogleMng.SignOut");
            Assert.False(google.IsLogin);
            Assert.False(Social.localUser.authenticated);
            TestWorld.Run("call GoogleMng.SignIn", "call GoogleMng.ShowAchievement", "call GoogleMng.ShowLeaderboard");
            Assert.True(google.IsLogin);
            Assert.Equal(2, events);
            Assert.Equal(1, PlayGamesPlatform.Instance.AchievementsUIShown);
            Assert.Equal(1, PlayGamesPlatform.Instance.LeaderboardUIShown);
        }

        [Fact]
        public void RefusedSignInLeavesIsLoginFalse()
        {
            // The flag is static, so finally resets it for later tests.
            PlayGamesPlatform.RefuseSignIn = true;
            try
            {
                TestWorld.Start();
                Assert.False(GoogleMng.Instance.IsLogin);
            }
            finally
            {
                PlayGamesPlatform.RefuseSignIn = false;
            }
        }

        [Fact]
        public void MasterOneTurnsDarkModeOnOnlyWhileItCan()
        {
            TestWorld.Start();
            // With NORMAL progress at 1, MASTER 1 leaves dark mode off, and so does a fresh start
            // with darkest marked inactive.
            Mng.Instance.SaveCurrentProcess(MainMenuStateMng.MenuLevel.NORMAL, 1);
            Mng.Instance.SetCurrentProcess();
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 1);
            Assert.False(Mng.Instance.IsGameDarkest);

            TestWorld.Start();
            Mng.Instance.SetIsDarkestActive(false);
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 1);
            Assert.False(Mng.Instance.IsGameDarkest);

            TestWorld.Start();
            // After a second of running, MASTER 1 turns dark mode on; two seconds later only the
            // dark music is audible and the darkest achievement is stored.
            Host.Run(1f);
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 1);
            Host.Run(2f);
            Mng.Instance.SetCurrentDarkest();
            Assert.True(Mng.Instance.IsGameDarkest);
            Assert.Equal(new[] { "DarkestBGM" }, TestWorld.Playing().Where(a => a.volume > 0f).Select(a => a.name));
            Assert.True(Saved(GPGSIds.achievement_the_darkest_roader));
            // Repeating MASTER 1 adds no second report, and the callback has run once for each of
            // the four Check calls.
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 1);
            Assert.Single(PlayGamesPlatform.Instance.ReportedProgress);
            Assert.Equal(4, this.darkestInvoked);
        }

        [Fact]
        public void BadgesAreSavedSignedOutButReportedOnlySignedIn()
        {
            TestWorld.Start();
            // NOVICE 4 and EXPERT 150 earn welcome_road and block_penetrater while signed in.
            this.Check(MainMenuStateMng.MenuLevel.NOVICE, 4);
            this.Check(MainMenuStateMng.MenuLevel.EXPERT, 150);
            Assert.True(Reported(GPGSIds.achievement_welcome_road));
            Assert.True(Reported(GPGSIds.achievement_block_penetrater) && Saved(GPGSIds.achievement_block_penetrater));

            // Signed out, the NOVICE 50 badge is still stored but not reported.
            GoogleMng.Instance.SignOut();
            this.Check(MainMenuStateMng.MenuLevel.NOVICE, 50);
            Assert.True(Saved(GPGSIds.achievement_block_identifier));
            Assert.False(Reported(GPGSIds.achievement_block_identifier));
        }

        [Fact]
        public void LaterMasterStagesNeedDarkModeAsTheCodeSays()
        {
            TestWorld.Start();
            // Without dark mode, MASTER 25, 40 and 87 earn block_master and road_master but not
            // hardcore_roader, road_creator or the old-road achievement.
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 25);
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 40);
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 87);
            Assert.False(Saved(GPGSIds.achievement_the_hardcore_roader));
            Assert.True(Saved(GPGSIds.achievement_block_master) && Reported(GPGSIds.achievement_block_master));
            Assert.True(Saved(GPGSIds.achievement_road_master));
            Assert.False(Saved(GPGSIds.achievement_the_road_creator));
            Assert.False(Reported(GPGSIds.achievement_on_the_old_road_we_will_find_our_redemption));

            // With dark mode on, MASTER 50 and 75 earn road_afflicter and deep_dark_roader.
            Mng.Instance.SetDarkestEnable(true);
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 50);
            this.Check(MainMenuStateMng.MenuLevel.MASTER, 75);
            Assert.True(Saved(GPGSIds.achievement_the_road_afflicter) && Reported(GPGSIds.achievement_the_road_afflicter));
            Assert.True(Saved(GPGSIds.achievement_the_deep_dark_roader));
        }

        [Fact]
        public void AnalyticsSessionOpensAtStartAndFollowsPause()
        {
            TestWorld.Start();
            Assert.True(IgaworksUnityPluginAOS.IsInitialized);
            Assert.True(IgaworksUnityPluginAOS.IsSessionOpen);
            // Pausing closes the analytics session and resuming opens it again.
            TestWorld.Run("pause");
            Assert.False(IgaworksUnityPluginAOS.IsSessionOpen);
            TestWorld.Run("resume");
            Assert.True(IgaworksUnityPluginAOS.IsSessionOpen);
        }
    }
}
