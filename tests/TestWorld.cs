/*
 * Sets up a fresh game world for each test. Start resets the Host, points Scenes at a data folder
 * and a save folder, turns dev mode off and runs one frame. It returns the save folder so a later
 * Start can reuse it. TempFolder names each folder with a new GUID, and CopyData gives tests their
 * own writable copy of the Resources tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;

namespace Tests
{
    /// <summary>Starts the player's world afresh, saves in a temporary folder.</summary>
    public static class TestWorld
    {
        public static readonly string DataPath = Program.DataPath;

        public static string Start(string dataPath = null, string savePath = null, float trackSeconds = 90f)
        {
            Host.Reset();
            // A null savePath gets a new empty temp folder, so that start begins without a save.
            savePath = savePath ?? TempFolder();
            Scenes.Start(dataPath ?? DataPath, savePath, trackSeconds);
            Program.Run("devmode off");
            // One frame is run before the test acts on the world.
            Host.Frame();
            return savePath;
        }

        public static string TempFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "editableblock-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>A copy of the data folder's Resources, for tests that write levels into it.</summary>
        public static string CopyData()
        {
            string copy = TempFolder();
            string from = Path.Combine(DataPath, "Resources");
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to Resources, so subfolders are rebuilt inside
                // the copy.
                string to = Path.Combine(copy, "Resources", Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to);
            }
            return copy;
        }

        /// <summary>The audio sources playing now.</summary>
        public static List<AudioSource> Playing()
        {
            // Scene objects without an AudioSource give null and are dropped.
            return Host.SceneObjects().Select(go => go.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying).ToList();
        }

        public static void Run(params string[] lines)
        {
            // Lines run in order, one at a time, each through Program.Run.
            foreach (string line in lines)
                Program.Run(line);
        }
    }
}
