/*
 * Checks Mng's stored progress, achievements, insignia and dark-mode flags across restarts, along
 * with its developer toggle, prefab creation and scene loading. TestWorld.Start returns the save
 * folder, and passing it back as savePath starts a new world on the same files, which is how the
 * tests see what was written. BlockThrower and BlockIdentifier hold two achievement ids that serve
 * as sample badges.
 */
using System.IO;
using EditableBlock;
using MainMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MngTests
    {
        const string BlockThrower = GPGSIds.achievement_block_thrower;
        const string BlockIdentifier = GPGSIds.achievement_block_identifier;

        [Fact]
        public void FirstStartWritesEncryptedFilesThatALaterStartReadsBack()
        {
            string save = TestWorld.Start();
            // Neither save file holds a "<", yet DataSecurity.Decrypt turns the process file back
            // into XML.
            string process = File.ReadAllText(Path.Combine(save, "currentProcess.xml"));
            Assert.DoesNotContain("<", process);
            Assert.DoesNotContain("<", File.ReadAllText(Path.Combine(save, "insigniaProcess.xml")));
            Assert.StartsWith("<?xml", DataSecurity.Decrypt(process));

            // All five values written here must come back after the restart, and saving an
            // achievement also raises the new-insignia notice.
            Mng.Instance.SaveCurrentProcess(MainMenuStateMng.MenuLevel.EXPERT, 7);
            Mng.Instance.SetDarkestEnable(true);
            Mng.Instance.SetIsDarkestActive(false);
            Mng.Instance.SaveCurrentAchievement(BlockThrower);
            Mng.Instance.SaveCurrentInsignia(BlockThrower);

            TestWorld.Start(savePath: save);
            Mng mng = Mng.Instance;
            Assert.Equal(7, mng.EachLevelProcess.EXPERT);
            Assert.True(mng.IsGameDarkest);
            Assert.False(mng.IsAbleToDarkestOn);
            Assert.True(mng.AchievementProcessTable[BlockThrower]);
            Assert.False(mng.AchievementProcessTable[BlockIdentifier]);
            Assert.Equal(BlockThrower, mng.CurrentInsignia);
            Assert.True(mng.NewInsigniaNotice);
        }

        [Fact]
        public void ProgressOnlyMovesForwardAndLoadsOnSetCurrentProcess()
        {
            TestWorld.Start();
            // Saving 5 then 3 keeps 5, and EachLevelProcess reads 0 until SetCurrentProcess loads
            // it; the MenuLevel indexer gives the same value as the named property.
            TestWorld.Run("call Mng.SaveCurrentProcess NOVICE 5", "call Mng.SaveCurrentProcess NOVICE 3");
            Assert.Equal(0, Mng.Instance.EachLevelProcess.NOVICE);
            TestWorld.Run("call Mng.SetCurrentProcess");
            Assert.Equal(5, Mng.Instance.EachLevelProcess.NOVICE);
            Assert.Equal(5, Mng.Instance.EachLevelProcess[MainMenuStateMng.MenuLevel.NOVICE]);
        }

        [Fact]
        public void DarkestFlagsKeepTheRestOfTheFileAndReleaseFollowsItsRule()
        {
            TestWorld.Start();
            Mng mng = Mng.Instance;
            // The darkest flags are written after the progress of 9, which must survive in the
            // same file.
            mng.SaveCurrentProcess(MainMenuStateMng.MenuLevel.NOVICE, 9);
            mng.SetDarkestEnable(true);
            mng.SetIsDarkestActive(true);
            mng.SetCurrentProcess();
            mng.SetCurrentDarkest();
            Assert.Equal(9, mng.EachLevelProcess.NOVICE);
            Assert.True(mng.IsGameDarkest && mng.IsAbleToDarkestOn);

            // On: MASTER, stage 0 and NOVICE up to 4 keep it.
            mng.CheckDarkestRelease(MainMenuStateMng.MenuLevel.MASTER, 30);
            mng.CheckDarkestRelease(MainMenuStateMng.MenuLevel.NORMAL, 0);
            mng.CheckDarkestRelease(MainMenuStateMng.MenuLevel.NOVICE, 4);
            Assert.True(mng.IsGameDarkest);

            // On: any other stage turns it off and locks it, and the main music comes back.
            SoundMng.Instance.InvokeDarkestBGM();
            Host.Run(2f);
            mng.CheckDarkestRelease(MainMenuStateMng.MenuLevel.NOVICE, 5);
            Assert.False(mng.IsGameDarkest);
            Assert.False(mng.IsAbleToDarkestOn);
            Host.Run(2.5f);
            Assert.Contains(TestWorld.Playing(), a => a.name.StartsWith("MainBGM") && a.volume == 1f);

            // Off: the same stages keep the unlock, any other loses it.
            mng.SetIsDarkestActive(true);
            // Darkest was turned off by the release above and the unlock flag is restored here, so
            // these calls test the off branch.
            mng.CheckDarkestRelease(MainMenuStateMng.MenuLevel.MASTER, 30);
            mng.CheckDarkestRelease(MainMenuStateMng.MenuLevel.NOVICE, 4);
            Assert.True(mng.IsAbleToDarkestOn);
            mng.CheckDarkestRelease(MainMenuStateMng.MenuLevel.EXPERT, 1);
            Assert.False(mng.IsAbleToDarkestOn);
        }

        [Fact]
        public void DarkestIsKeptPastFiftyMasterStages()
        {
            TestWorld.Start();
            Mng mng = Mng.Instance;
            // With MASTER progress at 51, a NORMAL 10 stage keeps both flags.
            mng.SaveCurrentProcess(MainMenuStateMng.MenuLevel.MASTER, 51);
            mng.SetCurrentProcess();
            mng.SetDarkestEnable(true);
            mng.CheckDarkestRelease(MainMenuStateMng.MenuLevel.NORMAL, 10);
            Assert.True(mng.IsGameDarkest);
            Assert.True(mng.IsAbleToDarkestOn);
        }

        [Fact]
        public void BadgesAreEarnedOnceWithANoticeAndTestDeletesTheirFile()
        {
            string save = TestWorld.Start();
            Mng mng = Mng.Instance;
            // The first save of a badge raises the notice; saving it again after clearing the
            // notice leaves it cleared.
            TestWorld.Run("call Mng.SaveCurrentAchievement " + BlockThrower);
            Assert.True(mng.NewInsigniaNotice && mng.AchievementProcessTable[BlockThrower]);
            mng.SetInsigniaNotice(false);
            mng.SaveCurrentAchievement(BlockThrower);
            Assert.False(mng.NewInsigniaNotice);

            mng.SetCurrentAchievement();
            Assert.True(mng.AchievementProcessTable[BlockThrower]);
            // Choosing an insignia does not raise the notice.
            mng.SaveCurrentInsignia(BlockIdentifier);
            mng.SetCurrentInsignia();
            Assert.Equal(BlockIdentifier, mng.CurrentInsignia);
            Assert.False(mng.NewInsigniaNotice);

            mng.SaveCurrentProcess(MainMenuStateMng.MenuLevel.NOVICE, 3);
            // Mng.TEST deletes the insignia file, and after a restart on the same folder progress,
            // achievements and insignia are back at their defaults, with insignia None.
            TestWorld.Run("call Mng.TEST");
            Assert.False(File.Exists(Path.Combine(save, "insigniaProcess.xml")));
            TestWorld.Start(savePath: save);
            Assert.Equal(0, Mng.Instance.EachLevelProcess.NOVICE);
            Assert.False(Mng.Instance.AchievementProcessTable[BlockThrower]);
            Mng.Instance.SetCurrentInsignia();
            Assert.Equal("None", Mng.Instance.CurrentInsignia);
        }

        [Fact]
        public void DeveloperModeFollowsItsToggle()
        {
            TestWorld.Start();
            TestWorld.Run("devmode on");
            Assert.True(Mng.IsDeveloperMode);
            TestWorld.Run("devmode off");
            Assert.False(Mng.IsDeveloperMode);
        }

        [Fact]
        public void CreatePrefabMakesTheNamedPrefabUnderTheAskedParent()
        {
            TestWorld.Start();
            Mng mng = Mng.Instance;
            GameObject parent = new GameObject("Parent");
            GameObject prefab = (GameObject)Resources.Load("2_EditorScene/Prefabs/Block");

            // The overloads take the parent as a name, a GameObject or a Transform, or no parent;
            // children appear in call order A, B, C, and the last prefab lands at the scene root.
            GameObject byPath = mng.CreatePrefab("Parent", "Block", E_RESOURCES.E_2_EDITORSCENE, Vector3.zero, Quaternion.identity, "A");
            GameObject byObject = mng.CreatePrefab(parent, prefab, E_RESOURCES.E_2_EDITORSCENE, Vector3.zero, Quaternion.identity, "B");
            GameObject byTransform = mng.CreatePrefab(parent.transform, "LevelBtn", E_RESOURCES.E_2_EDITORSCENE, Vector3.zero, Quaternion.identity, "C");
            GameObject atRoot = mng.CreatePrefab("Obstacle", Vector3.zero, E_RESOURCES.E_3_GAMESCENE, Quaternion.identity, "D");

            Assert.Equal(new[] { "A", "B", "C" }, new[] { parent.transform.GetChild(0).name, parent.transform.GetChild(1).name, parent.transform.GetChild(2).name });
            Assert.NotNull(byPath.GetComponent<BlockIdentifier>());
            Assert.NotNull(byObject.GetComponent<BlockIdentifier>());
            Assert.NotNull(byTransform.GetComponent<LevelBtn>());
            Assert.NotNull(atRoot.GetComponent<MainGame.Obstacle>());
            Assert.Null(atRoot.transform.parent);
        }

        [Fact]
        public void LoadLevelLoadsTheSceneWhileProgressRises()
        {
            TestWorld.Start();
            // fProgress rises between frames while scene 2 loads; half a second later the editor
            // scene and its manager exist.
            Mng.Instance.LoadLevel(2);
            Host.Frame();
            float first = Mng.Instance.fProgress;
            Host.Frame();
            Assert.True(Mng.Instance.fProgress > first);
            Host.Run(0.5f);
            Assert.Equal(2, Host.LoadedScene);
            Assert.NotNull(EditableBlock.EditorSceneStateMng.Instance);
        }
    }
}
