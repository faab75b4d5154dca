/*
 * Keeps one persistent manager object that loads and saves the player's stage progress,
 * darkest-mode flags and badge ("insignia") state, and creates prefabs and loads scenes for the
 * rest of the game. Progress lives in two XML files under Application.persistentDataPath, each
 * passed through DataSecurity.Encrypt when written and DataSecurity.Decrypt when read. Awake
 * either creates both files with defaults or loads them into the in-memory fields. Every Set/Save
 * method reloads the whole file, changes attributes and writes it back, so attributes written by
 * other methods are kept. The CreatePrefab overloads build a Resources path from a scene folder
 * name and a prefab name.
 */
using System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MainMenu;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Mng : MonoBehaviour {
    /// <summary>
    /// Folder names under Resources, indexed by the integer value of an E_RESOURCES argument, so
    /// that value must be 0 to 3 or the lookup throws IndexOutOfRangeException.
    /// </summary>
    private string[] s_SceneTitle = { "0_LoadingScene", "1_MenuScene", "2_EditorScene", "3_GameScene" };
    /// <summary>
    /// Holds one Level element whose attributes are the best stage per difficulty and the two
    /// darkest flags.
    /// </summary>
    private string processPath { get { return Application.persistentDataPath + "/currentProcess.xml"; } }
    /// <summary>
    /// Holds one Achievement element with one True/False attribute per badge id plus
    /// CurrentInsignia and NewInsignia.
    /// </summary>
    private string insigniaProcessPath { get { return Application.persistentDataPath + "/insigniaProcess.xml"; } }

    /// <summary>
    /// Static and never written to disk, so it starts false on each launch and is changed only
    /// through the toggle listener set up in SetDeveloperMode.
    /// </summary>
    public static bool IsDeveloperMode { get; private set; }

    /// <summary>
    /// Lazily found with FindObjectOfType on first use and cached in m_Instance; returns null when
    /// no Mng is in the loaded scenes.
    /// </summary>
    public static Mng Instance
    {      
        get
        {
            if(m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(Mng)) as Mng;
                if(m_Instance == null)
                {
                    return null;
                }
            }

            return m_Instance;
        }
    }

    private static Mng m_Instance = null;

    private Mng() { }


    /// <summary>
    /// Maps badge id to whether it is earned; filled in Awake and kept in step with the file by
    /// SaveCurrentAchievement.
    /// </summary>
    public Dictionary<string, bool> AchievementProcessTable { get; private set; }
    public string CurrentInsignia { get; private set; }
    public bool NewInsigniaNotice { get; private set; }
    public static bool IsGameStarted;
    public struct _StageInfo_
    {
        public int CurrentStageLevelNum;
        public MainMenuStateMng.MenuLevel CurrentMenuLevel;
        public Image CurrentInsignia;
    }

    public _StageInfo_ StageInfo;

    public struct _EachLevelProcess_
    {
        public int NOVICE;
        public int NORMAL;
        public int EXPERT;
        public int MASTER;

        /// <summary>
        /// Read-only lookup by difficulty; any level outside the four listed returns -1 rather than
        /// throwing.
        /// </summary>
        public int this[MainMenuStateMng.MenuLevel level]
        {
            get
            {
                switch (level)
                {
                    case MainMenuStateMng.MenuLevel.NOVICE:
                        return NOVICE;
                    case MainMenuStateMng.MenuLevel.NORMAL:
                        return NORMAL;
                    case MainMenuStateMng.MenuLevel.EXPERT:
                        return EXPERT;
                    case MainMenuStateMng.MenuLevel.MASTER:
                        return MASTER;
                    default:
                        return -1;
                }
            }
        }
    }

    public _EachLevelProcess_ EachLevelProcess;

    public struct _MaxLevel_
    {
        public int MaxNoviceLevels;
        public int MaxNormalLevels;
        public int MaxExpertLevels;
        public int MaxMasterLevels;

        public int this[MainMenuStateMng.MenuLevel level]
        {
            get
            {
                switch(level)
                {
                    case MainMenuStateMng.MenuLevel.NOVICE:
                        return MaxNoviceLevels;
                    case MainMenuStateMng.MenuLevel.NORMAL:
                        return MaxNormalLevels;
                    case MainMenuStateMng.MenuLevel.EXPERT:
                        return MaxExpertLevels;
                    case MainMenuStateMng.MenuLevel.MASTER:
                        return MaxMasterLevels;
                    default:
                        return -1;
                }
            }

            // Writes for any level outside the four listed are ignored.
            set
            {
                switch (level)
                {
                    case MainMenuStateMng.MenuLevel.NOVICE:
                        MaxNoviceLevels = value;
                        break;
                    case MainMenuStateMng.MenuLevel.NORMAL:
                        MaxNormalLevels = value;
                        break;
                    case MainMenuStateMng.MenuLevel.EXPERT:
                        MaxExpertLevels = value;
                        break;
                    case MainMenuStateMng.MenuLevel.MASTER:
                        MaxMasterLevels = value;
                        break;
                }
            }
        }
    }
    public _MaxLevel_ MaxLevel;

    static UnityEngine.Events.UnityAction<bool> ss;
    /// <summary>
    /// IsGameDarkest mirrors the DarkestEnable attribute and IsAbleToDarkestOn mirrors the
    /// attribute of the same name; both setters below change memory and file together.
    /// </summary>
    public bool IsGameDarkest { get; private set; }
    public bool IsAbleToDarkestOn { get; private set; }

    private void Awake()
    {
        Application.targetFrameRate = 60;
        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        AchievementProcessTable = new Dictionary<string, bool>();
        // Dictionary.Add throws on a repeated key, so every id in InsigniaIdList must be unique.
        // Every badge starts unearned until the saved file is read.
        GoogleMng.Instance.InsigniaIdList.ForEach(name => {
            AchievementProcessTable.Add(name, false);
        });

        // Keeps this object, and the loaded state, alive across the scene loads done by LoadLevel.
        DontDestroyOnLoad(this);
        // Both files must exist for loading; if either is missing, both are rewritten with
        // defaults, which also resets whatever the other file held. The load calls run after the
        // table is filled, so SetCurrentAchievement overwrites the false defaults with saved
        // values.
        if (System.IO.File.Exists(processPath) && System.IO.File.Exists(insigniaProcessPath))
        {
            SetCurrentProcess();
            SetCurrentDarkest();
            SetCurrentAchievement();
            SetCurrentInsignia();
        }
        else
        {
            // On this path CurrentInsignia and NewInsigniaNotice are not assigned, and
            // IsGameDarkest keeps its default of false to match DarkestEnable.
            EachLevelProcess.NOVICE = 0;
            EachLevelProcess.NORMAL = 0;
            EachLevelProcess.EXPERT = 0;
            EachLevelProcess.MASTER = 0;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement processList = xmlDoc.CreateElement("Level");
            processList.SetAttribute("NOVICE", "0");
            processList.SetAttribute("NORMAL", "0");
            processList.SetAttribute("EXPERT", "0");
            processList.SetAttribute("MASTER", "0");
            processList.SetAttribute("DarkestEnable", "False");
            processList.SetAttribute("IsAbleToDarkestOn", "True");
            // Set in memory here because SetCurrentDarkest is not called on the fresh-file path.
            IsAbleToDarkestOn = true;
            xmlDoc.AppendChild(processList);

            string encryptedData = DataSecurity.Encrypt(xmlDoc.OuterXml);
            System.IO.File.WriteAllText(processPath, encryptedData);


            //인식장
            System.Xml.XmlDocument xmlDoc2 = new System.Xml.XmlDocument();
            xmlDoc2.AppendChild(xmlDoc2.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement currentAchievementProcess = xmlDoc2.CreateElement("Achievement");
            // One attribute per badge id, so ids must be valid XML attribute names or SetAttribute
            // throws.
            GoogleMng.Instance.InsigniaIdList.ForEach(name => {
                currentAchievementProcess.SetAttribute(name, "False");
            });
            currentAchievementProcess.SetAttribute("CurrentInsignia", "None");
            currentAchievementProcess.SetAttribute("NewInsignia", "False");
            xmlDoc2.AppendChild(currentAchievementProcess);
            encryptedData = DataSecurity.Encrypt(xmlDoc2.OuterXml);
            System.IO.File.WriteAllText(insigniaProcessPath, encryptedData);
        }
    }

    private void Start()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
    }

    /// <summary>
    /// Ends the plugin session when the app goes to the background and starts a new one when it
    /// returns, pairing with the startSession call in Start.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Debug.Log("go to Background");
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            Debug.Log("go to Foreground");
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.startSession();
        }
    }

    /// <summary>
    /// Removes only the badge file; on the next launch Awake finds a file missing and rewrites both
    /// files with defaults.
    /// </summary>
    public void TEST()
    {
        System.IO.File.Delete(insigniaProcessPath);
    }

    /// <summary>
    /// Reads both darkest flags from the Level element; bool.Parse throws if an attribute is
    /// missing or not True/False.
    /// </summary>
    public void SetCurrentDarkest()
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(processPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Level"];

        IsGameDarkest = bool.Parse(processList.GetAttribute("DarkestEnable"));
        IsAbleToDarkestOn = bool.Parse(processList.GetAttribute("IsAbleToDarkestOn"));
    }

    /// <summary>
    /// Reads the file fresh before writing so progress and the other flag, which this method does
    /// not hold, are written back unchanged.
    /// </summary>
    public void SetDarkestEnable(bool toggle)
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(processPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Level"];

        IsGameDarkest = toggle;
        processList.SetAttribute("DarkestEnable", toggle.ToString());

        string encryptedData = DataSecurity.Encrypt(xmlDoc.OuterXml);
        System.IO.File.WriteAllText(processPath, encryptedData);
    }
    
    public void SetIsDarkestActive(bool toggle)
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(processPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Level"];

        IsAbleToDarkestOn = toggle;
        processList.SetAttribute("IsAbleToDarkestOn", toggle.ToString());

        string encryptedData = DataSecurity.Encrypt(xmlDoc.OuterXml);
        System.IO.File.WriteAllText(processPath, encryptedData);
    }


    /// <summary>
    /// Leaves darkest mode alone for any MASTER stage, a stageNum below 1, or NOVICE stages 1 to 4;
    /// any other stage turns it off. For example NOVICE stage 5 or NORMAL stage 1 clears both
    /// flags.
    /// </summary>
    public void CheckDarkestRelease(MainMenuStateMng.MenuLevel level, int stageNum)
    {
        if (!IsGameDarkest)
        {
            if (level == MainMenuStateMng.MenuLevel.MASTER || stageNum < 1)
            {
                return;
            }

            if (level == MainMenuStateMng.MenuLevel.NOVICE && stageNum <= 4)
            {
                return;
            }

            DisableDarkest();
        }
        else
        {
            // While darkest is on, a saved MASTER progress above 50 also keeps it on; with MASTER
            // at 51, NORMAL stage 3 returns here without changes.
            if(level == MainMenuStateMng.MenuLevel.MASTER || stageNum < 1 || EachLevelProcess.MASTER > 50)
            {
                return;
            }

            if (level == MainMenuStateMng.MenuLevel.NOVICE && stageNum <= 4)
            {
                return;
            }


            // The darkest music is reset only when darkest mode was on; the off branch skips it.
            SoundMng.Instance.ResetDarkestBGM();
            DisableDarkest();
        }
    }

    /// <summary>
    /// Two separate read-modify-write cycles; the second rereads the file the first just wrote, so
    /// both false values persist.
    /// </summary>
    private void DisableDarkest()
    {
        SetIsDarkestActive(false);
        SetDarkestEnable(false);
    }

    /// <summary>
    /// Sets the NewInsignia flag that SaveCurrentAchievement raises.
    /// </summary>
    public void SetInsigniaNotice(bool toggle)
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(insigniaProcessPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Achievement"];

        NewInsigniaNotice = toggle;
        processList.SetAttribute("NewInsignia", toggle.ToString());

        string encryptedData = DataSecurity.Encrypt(xmlDoc.OuterXml);
        System.IO.File.WriteAllText(insigniaProcessPath, encryptedData);
    }

    /// <summary>
    /// Reads the selected badge and the notice flag; bool.Parse throws if NewInsignia is missing or
    /// malformed.
    /// </summary>
    public void SetCurrentInsignia()
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(insigniaProcessPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Achievement"];

        CurrentInsignia = processList.GetAttribute("CurrentInsignia");
        NewInsigniaNotice = bool.Parse(processList.GetAttribute("NewInsignia"));
    }

    /// <summary>
    /// Stores id as given, without checking it against InsigniaIdList.
    /// </summary>
    public void SaveCurrentInsignia(string id)
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(insigniaProcessPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Achievement"];

        processList.SetAttribute("CurrentInsignia", id);
        CurrentInsignia = id;

        string encryptedData = DataSecurity.Encrypt(xmlDoc.OuterXml);
        System.IO.File.WriteAllText(insigniaProcessPath, encryptedData);
    }



    public void SetCurrentAchievement()
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(insigniaProcessPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Achievement"];

        // The file's attribute order does not matter because each attribute is written by name.
        foreach(XmlAttribute item in processList.Attributes)
        {
            if (item.Name == "CurrentInsignia" || item.Name == "NewInsignia")
                continue;

            // The indexer, not Add, so attributes in the file that are not in InsigniaIdList are
            // still added to the table.
            AchievementProcessTable[item.Name] = bool.Parse(item.Value);
        }
    }

    /// <summary>
    /// id must already be an attribute in the file, or bool.Parse throws. An already earned badge
    /// returns early, so the new-badge notice is raised and the file written only the first time.
    /// </summary>
    public void SaveCurrentAchievement(string id)
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(insigniaProcessPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Achievement"];

        if (bool.Parse(processList.GetAttribute(id)))
            return;

        processList.SetAttribute(id, "True");
        AchievementProcessTable[id] = true;
        processList.SetAttribute("NewInsignia", "True");
        NewInsigniaNotice = true;

        string encryptedData = DataSecurity.Encrypt(xmlDoc.OuterXml);
        System.IO.File.WriteAllText(insigniaProcessPath, encryptedData);
    }
    
    /// <summary>
    /// Loads the best stage per difficulty into EachLevelProcess; int.Parse throws on a missing or
    /// non-numeric attribute.
    /// </summary>
    public void SetCurrentProcess()
    {
        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(processPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Level"];

        EachLevelProcess.NOVICE = int.Parse(processList.GetAttribute("NOVICE"));
        EachLevelProcess.NORMAL = int.Parse(processList.GetAttribute("NORMAL"));
        EachLevelProcess.EXPERT = int.Parse(processList.GetAttribute("EXPERT"));
        EachLevelProcess.MASTER = int.Parse(processList.GetAttribute("MASTER"));
    }

    /// <summary>
    /// The attribute name comes from level.ToString(), so the enum member names must match the
    /// NOVICE/NORMAL/EXPERT/MASTER attributes.
    /// </summary>
    public void SaveCurrentProcess(MainMenuStateMng.MenuLevel level, int stageNum)
    {
        var key = level.ToString();

        XmlDocument xmlDoc = new XmlDocument();
        using (System.IO.StreamReader sr = new System.IO.StreamReader(processPath))
        {
            string decryptedData = DataSecurity.Decrypt(sr.ReadToEnd());
            xmlDoc.LoadXml(decryptedData);
        }

        XmlElement processList = xmlDoc["Level"];

        int currentStageLevelNum = int.Parse(processList.GetAttribute(key));

        // Only a higher stage is written: with 3 saved, stageNum 5 stores 5 and stageNum 2 changes
        // nothing. EachLevelProcess in memory keeps its value here until SetCurrentProcess reads
        // the file again.
        if(stageNum > currentStageLevelNum)
        {
            processList.SetAttribute(key, stageNum.ToString());

            string encryptedData = DataSecurity.Encrypt(xmlDoc.OuterXml);
            System.IO.File.WriteAllText(processPath, encryptedData);
        }
    }

    /// <summary>
    /// The listener is added before isOn is set, so the toggle shows the static value. Each call
    /// adds another listener to the toggle, all writing the same static property.
    /// </summary>
    public void SetDeveloperMode(Toggle developerModeToggle)
    {
        developerModeToggle.onValueChanged.AddListener(isDeveloperMode =>
        {
            IsDeveloperMode = isDeveloperMode;
        });

        developerModeToggle.isOn = IsDeveloperMode;
    }
    
    public GameObject CreatePrefab(string s_Parent, string s_Prefab, E_RESOURCES E_L_SCENE, Vector3 Position, Quaternion Rotation, string s_PrefabName = "Prefab(Clone)")
    {
        // For an argument whose integer value is 2 and s_Prefab "Block", the path is
        // "2_EditorScene/Prefabs/Block".
        StringBuilder SbfPrefab = new StringBuilder(s_SceneTitle[(int)E_L_SCENE]).Append("/Prefabs/").Append(s_Prefab);

        // GameObject.Find returns null when no active object has that name, and a missing resource
        // leaves g_Prefab null, so either case makes the following calls fail.
        GameObject g_Parent = GameObject.Find(s_Parent);
        GameObject g_Prefab = Resources.Load(SbfPrefab.ToString()) as GameObject;

        GameObject g_newPrefab = Instantiate(g_Prefab, Position, Rotation) as GameObject;
        // SetParent keeps the world position, so Position and Rotation are world values, not local
        // to the parent.
        g_newPrefab.transform.SetParent(g_Parent.transform);

        g_newPrefab.name = s_PrefabName;

        return g_newPrefab;
    }

    public GameObject CreatePrefab(GameObject g_Parent, GameObject g_Prefab, E_RESOURCES E_L_SCENE, Vector3 Position , Quaternion Rotation, string s_PrefabName = "Prefab(Clone)")
    {
        // The prefab path is built from g_Prefab's name, so the resource must be named like the
        // prefab object given.
        StringBuilder SbfPrefab = new StringBuilder(s_SceneTitle[(int)E_L_SCENE]).Append("/Prefabs/").Append(g_Prefab.name);

        GameObject g_LoadedPrefab = Resources.Load(SbfPrefab.ToString()) as GameObject;

        GameObject g_newPrefab = Instantiate(g_LoadedPrefab, Position, Rotation) as GameObject;
        g_newPrefab.transform.SetParent(g_Parent.transform);

        g_newPrefab.name = s_PrefabName;

        return g_newPrefab;
    }

    /// <summary>
    /// Same as the string-parent overload, but takes the parent Transform directly and skips the
    /// name search.
    /// </summary>
    public GameObject CreatePrefab(Transform g_Parent, string s_Prefab, E_RESOURCES E_L_SCENE, Vector3 Position, Quaternion Rotation, string s_PrefabName = "Prefab(Clone)")
    {
        StringBuilder SbfPrefab = new StringBuilder(s_SceneTitle[(int)E_L_SCENE]).Append("/Prefabs/").Append(s_Prefab);

        GameObject g_Prefab = Resources.Load(SbfPrefab.ToString()) as GameObject;

        GameObject g_newPrefab = Instantiate(g_Prefab, Position, Rotation) as GameObject;
        g_newPrefab.transform.SetParent(g_Parent.transform);

        g_newPrefab.name = s_PrefabName;

        return g_newPrefab;      
    }

    /// <summary>
    /// Creates the object with no parent, so it stays at the scene root.
    /// </summary>
    public GameObject CreatePrefab(string s_Prefab, Vector3 Position, E_RESOURCES E_L_SCENE, Quaternion Rotation, string s_PrefabName = "Prefab(Clone)")
    {
        StringBuilder SbfPrefab = new StringBuilder(s_SceneTitle[(int)E_L_SCENE]).Append("/Prefabs/").Append(s_Prefab);

        GameObject g_Prefab = Resources.Load(SbfPrefab.ToString()) as GameObject;

        GameObject g_newPrefab = Instantiate(g_Prefab, Position, Rotation) as GameObject;

        g_newPrefab.name = s_PrefabName;

        return g_newPrefab;
    }
    
    /// <summary>
    /// A scene choice stored on the instance; CreatePrefab and LoadLevel take their scene as
    /// arguments instead of reading it.
    /// </summary>
    public E_RESOURCES Scene = E_RESOURCES.E_3_GAMESCENE;
    
    /// <summary>
    /// Load progress as a percentage, updated once per frame by SceneLoading.
    /// </summary>
    public float fProgress { get; private set; }

    /// <summary>
    /// Yielding a non-instruction value waits one frame per loop. fProgress is not set after isDone
    /// becomes true, so it keeps the last value seen before completion.
    /// </summary>
    IEnumerator SceneLoading(int scene)
    {
        AsyncOperation Async = SceneManager.LoadSceneAsync(scene);

        while (!Async.isDone)
        {
            fProgress = Async.progress * 100;
            yield return true;
        }
    }

    /// <summary>
    /// scene is a build index; the coroutine runs on this object, which DontDestroyOnLoad keeps
    /// alive through the load.
    /// </summary>
    public void LoadLevel(int scene)
    {
        StartCoroutine(SceneLoading(scene));
    }
}
