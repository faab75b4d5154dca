// The player's `show`: what the screen would show (active objects with their texts and alphas),
// each state manager's state, the persistent managers' public values and the stand-ins' records.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using EditableBlock;
using GameStateLibrary.StateMng;
using GooglePlayGames;
using MainGame;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Show
    {
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("scene " + Host.LoadedScene + ", time " + F(Time.time) + " s");
            // Only objects active in the hierarchy are listed, so children of an inactive panel
            // are left out.
            foreach (GameObject go in Host.SceneObjects().Where(o => o.activeInHierarchy))
            {
                int depth = 0;
                for (Transform t = go.transform.parent; t != null; t = t.parent)
                    depth++;
                // Two spaces per ancestor plus two: a root at 2, a child at 4.
                sb.Append(new string(' ', 2 * depth + 2)).Append(go.name).AppendLine(Details(go));
            }

            Mng mng = Mng.Instance;
            // Mng.Instance is null until the loading scene has built it.
            if (mng != null)
            {
                sb.AppendLine("Mng: developer mode " + Mng.IsDeveloperMode + ", darkest " + mng.IsGameDarkest + ", darkest unlocked " + mng.IsAbleToDarkestOn
                    + ", progress NOVICE " + mng.EachLevelProcess.NOVICE + " NORMAL " + mng.EachLevelProcess.NORMAL + " EXPERT " + mng.EachLevelProcess.EXPERT + " MASTER " + mng.EachLevelProcess.MASTER
                    + ", fProgress " + F(mng.fProgress) + ", stage " + mng.StageInfo.CurrentMenuLevel + " " + mng.StageInfo.CurrentStageLevelNum);
                sb.AppendLine("Mng badges: earned [" + string.Join(", ", mng.AchievementProcessTable.Where(p => p.Value).Select(p => Badge(p.Key)))
                    + "], current " + Badge(mng.CurrentInsignia ?? "None") + ", new badge notice " + mng.NewInsigniaNotice);
            }
            foreach (string file in new[] { "currentProcess.xml", "insigniaProcess.xml" })
            {
                string path = Path.Combine(Application.persistentDataPath, file);
                if (!File.Exists(path))
                    continue;
                XmlDocument doc = new XmlDocument();
                // The saved files hold encrypted text, so they are decrypted before parsing.
                doc.LoadXml(DataSecurity.Decrypt(File.ReadAllText(path)));
                sb.AppendLine("saved " + file + ": " + string.Join(" ", doc.DocumentElement.Attributes.Cast<XmlAttribute>()
                    .Where(a => file == "currentProcess.xml" || a.Value != "False").Select(a => Badge(a.Name) + "=" + Badge(a.Value))));
            }
            sb.AppendLine("SoundMng: BGM " + SoundMng.BGM_Enable + ", SFX " + SoundMng.SFX_Enable);
            if (GoogleMng.Instance != null)
                sb.AppendLine("GoogleMng: IsLogin " + GoogleMng.Instance.IsLogin);
            PlayGamesPlatform games = PlayGamesPlatform.Instance;
            sb.AppendLine("Play Games: signed in " + games.localUser.authenticated + ", reported [" + string.Join(", ", games.ReportedProgress.Select(r => Badge(r.Id) + " " + r.Progress))
                + "], achievements UI " + games.AchievementsUIShown + ", leaderboard UI " + games.LeaderboardUIShown);
            sb.AppendLine("AdMob: banner " + AdMobManager.Instance.IsBannerShown + ", interstitials " + AdMobManager.Instance.InterstitialCount);
            sb.AppendLine("Analytics: initialized " + IgaworksUnityAOS.IgaworksUnityPluginAOS.IsInitialized + ", session open " + IgaworksUnityAOS.IgaworksUnityPluginAOS.IsSessionOpen);
            sb.AppendLine("Vibrator: [" + string.Join(", ", AndroidFullRoadPlugin.Instance.Vibrations.Select(v => v + " ms")) + "]");
            sb.AppendLine("Keyboard: open " + Host.KeyboardActive);
            return sb.ToString();
        }

        static string Details(GameObject go)
        {
            StringBuilder sb = new StringBuilder();
            // Only the first matching branch prints for a component. An Animation that is not
            // playing prints nothing.
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Text)
                    sb.Append(" text \"" + ((Text)c).text + "\"");
                else if (c is Image)
                    sb.Append(" image alpha " + F(((Image)c).color.a));
                else if (c is CanvasGroup)
                    sb.Append(" group alpha " + F(((CanvasGroup)c).alpha));
                else if (c is Animation && ((Animation)c).isPlaying)
                    sb.Append(" animation played");
                else if (c is AudioSource)
                {
                    AudioSource a = (AudioSource)c;
                    sb.Append(" audio " + (a.isPlaying ? "playing" : "stopped") + " at " + F(a.time) + " s, volume " + F(a.volume));
                }
                else if (c is StateMng)
                {
                    StateMng m = (StateMng)c;
                    // Reflection is needed because these fields are internal to GameStateLibrary.
                    IList subs = (IList)typeof(StateMng).GetField("subStateList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
                    object current = typeof(StateMng).GetField("currentState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m);
                    // currentState is checked first because GetCurrentState throws before a state
                    // is entered.
                    sb.Append(" [state " + (current == null ? "none" : m.GetCurrentState.ToString())
                        + (subs.Count > 0 ? ", sub-states " + string.Join(" ", subs.Cast<GameStateLibrary.State.State>().Select(s => s.GetState)) : "") + "]");
                    // Block details appear only once StartBlock is set.
                    if (c is GameStateMng && ((GameStateMng)c).StartBlock != null)
                        sb.Append(" blocks " + ((GameStateMng)c).StageInfo.BlockCount + ", start " + ((GameStateMng)c).StartBlock.name);
                    if (c is EditorSceneStateMng)
                        sb.Append(" size " + ((EditorSceneStateMng)c).Difficulty + ", editing " + ((EditorSceneStateMng)c).IsAbleToEdit);
                }
                else if (c is BlockIdentifier)
                {
                    BlockIdentifier b = (BlockIdentifier)c;
                    sb.Append(" [" + b.BlockType + (b.IsLiveBlock ? " live " + b.LiveIndex : "") + "]");
                }
                else if (c is BlockBase)
                {
                    BlockBase b = (BlockBase)c;
                    sb.Append(" [" + b.BlockType + (c is AfterBlock ? " " + ((AfterBlock)c).AfterDirection : "")
                        + (c is WarpBlock ? " warp " + ((WarpBlock)c).WarpIndex + " to " + ((WarpBlock)c).matchedWarpBlock.name : "")
                        + (c is LiveBlock ? " unlocks " + string.Join(" ", ((LiveBlock)c).LiveBlockList.Select(l => l.name)) : "")
                        + (b.IsLiveBlock ? " locked by " + b.LiveIndex : "") + "]");
                }
            }
            return sb.ToString();
        }

        static string Badge(string id)
        {
            // Prints the GPGSIds field name whose value is id, without "achievement_". An
            // unmatched id is printed as it is.
            FieldInfo f = typeof(GPGSIds).GetFields().FirstOrDefault(x => (string)x.GetValue(null) == id);
            return f == null ? id : f.Name.Replace("achievement_", string.Empty);
        }

        static string F(float v)
        {
            // Up to three decimals with trailing zeros dropped: 2 gives "2", 0.66666 gives
            // "0.667".
            return v.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
