using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Writes the save data to a file.
/// </summary>
public static class SaveLoad {

    public static string currentFilePath = "savedGame.xml";

    public static void Save(string path, SaveData data)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
        using (FileStream file = File.Create(path))
        {
            serializer.Serialize(file, data);
        }
    }
}
