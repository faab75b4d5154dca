/*
 * Stores levels made on the device as XML text files under the app's persistent data folder, one
 * subfolder per difficulty name. Saving, deleting, listing and reading all build their path
 * through GetFolder, so a level is found again only under the same difficulty string it was saved
 * with; the static GetXmlFileNames lists any other folder the same way.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// Levels made on the device, kept as persistentDataPath/level/&lt;difficulty&gt;/&lt;fileName&gt;.
/// </summary>
public class AndroidFileMng
{
    static AndroidFileMng instance;

    public static AndroidFileMng Instance
    {
        get
        {
            if (instance == null)
                instance = new AndroidFileMng();
            return instance;
        }
    }

    private string GetFolder(string difficulty)
    {
        return new StringBuilder(Application.persistentDataPath).Append("/level/").Append(difficulty).ToString();
    }

    public void CreateLevelToFile(XmlDocument xmlDoc, string difficulty, string fileName)
    {
        string folder = this.GetFolder(difficulty);
        // CreateDirectory does nothing when the folder exists, so the first save of a difficulty
        // also creates its folder.
        Directory.CreateDirectory(folder);
        // UTF8Encoding(false) writes no byte-order mark, and a file of the same name is
        // overwritten.
        File.WriteAllText(Path.Combine(folder, fileName), xmlDoc.OuterXml, new UTF8Encoding(false));
    }

    public void DeleteLevelInFile(string difficulty, string fileName)
    {
        string path = Path.Combine(this.GetFolder(difficulty), fileName);
        if (File.Exists(path))
            File.Delete(path);
    }

    public string[] GetLevelFileNames(string difficulty)
    {
        return GetXmlFileNames(this.GetFolder(difficulty));
    }

    /// <summary>
    /// The ".xml" file names of any folder, in name order; none when it does not exist.
    /// </summary>
    public static string[] GetXmlFileNames(string folder)
    {
        if (!Directory.Exists(folder))
            return new string[0];

        // Only bare names are returned, which is the form ReadLevelFromFile and DeleteLevelInFile
        // take.
        return Directory.GetFiles(folder, "*.xml").Select(path => Path.GetFileName(path)).OrderBy(name => name).ToArray();
    }

    public string ReadLevelFromFile(string difficulty, string fileName)
    {
        // Throws when the file is missing, unlike DeleteLevelInFile, which skips it.
        return File.ReadAllText(Path.Combine(this.GetFolder(difficulty), fileName));
    }
}
