/*
 * Stores objects as binary-serialized .dat files under Unity's persistentDataPath, each named
 * after a key passed by the caller. Save methods overwrite through File.Create, loads return
 * default or null when the file is missing, and typed wrappers fix the names used for the player
 * profile and progress data.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class Data {

	public static void SavePlayerProfile(PlayerProfile profile)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(Application.persistentDataPath + "/PlayerProfile.dat"))
        {
            bf.Serialize(file, profile);
        }
    }

    public static void SaveObject(System.Object obj, string fileName)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(Application.persistentDataPath + "/" + fileName + ".dat"))
        {
            bf.Serialize(file, obj);
        }
    }

    /// <summary>
    /// Returns default(T), which is null for the class types used here, when no file exists; a file
    /// holding a different type makes the cast throw.
    /// </summary>
    public static T LoadObject<T>(string fileName)
    {
        T data = default(T);
        if (File.Exists(Application.persistentDataPath + "/" + fileName + ".dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(Application.persistentDataPath + "/" + fileName + ".dat", FileMode.Open))
            {
                data = (T)bf.Deserialize(file);
            }
        }
        return data;
    }

    public static ProgressData LoadProgress()
    {
        return LoadObject<ProgressData>("ProgressData");
    }

    public static void SaveProgress(ProgressData pd)
    {
        SaveObject(pd, "ProgressData");
    }

    /// <summary>
    /// Uses the same path and format as SavePlayerProfile, so it reads back exactly what that
    /// method wrote; null means no profile has been saved.
    /// </summary>
    public static PlayerProfile LoadPlayerProfile()
    {
        PlayerProfile data = null;
        if (File.Exists(Application.persistentDataPath + "/PlayerProfile.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(Application.persistentDataPath + "/PlayerProfile.dat", FileMode.Open))
            {
                data = (PlayerProfile)bf.Deserialize(file);
            }
        }
        return data;
    }

    /// <summary>
    /// Compares the full name with .dat appended, so a key already carrying the extension, such as
    /// "ProgressData.dat", matches nothing.
    /// </summary>
    public static void DeleteData(string file)
    {
        DirectoryInfo dataDir = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] fileInfo = dataDir.GetFiles();
        foreach (FileInfo info in fileInfo)
        {
            if (info.Name == file + ".dat")
            {
                info.Delete();
            }
        }
    }

    /// <summary>
    /// Deletes every file directly in persistentDataPath, not only .dat files; subdirectories are
    /// left alone.
    /// </summary>
    public static void DeleteAllFiles()
    {
        DirectoryInfo dataDir = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] fileInfo = dataDir.GetFiles();
        foreach (FileInfo info in fileInfo)
        {
            info.Delete();
        }
    }
}
