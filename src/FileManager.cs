/*
 * Maps a bare file name onto Application.persistentDataPath and reads, writes or deletes one whole
 * text file there. Reading a missing file gives null, and deleting a missing file does nothing.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 存档文件读写 文件位于Application.persistentDataPath
/// </summary>
public static class FileManager
{
    static string GetPath(string FileName)
    {
        return Path.Combine(Application.persistentDataPath, FileName);
    }

    public static void SaveFile(string FileName, string Text)
    {
        File.WriteAllText(GetPath(FileName), Text);
    }

    /// <summary>
    /// 读取文件 不存在返回null
    /// </summary>
    public static string ReadFile(string FileName)
    {
        string path = GetPath(FileName);
        // The existence check is what turns a missing save into null, which callers use to fall
        // back to defaults.
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void DeleteFile(string FileName)
    {
        string path = GetPath(FileName);
        if (File.Exists(path))
            File.Delete(path);
    }
}
