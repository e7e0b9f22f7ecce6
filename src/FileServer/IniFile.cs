/*
 * Reads and writes settings in an INI file beside the executable through the Windows kernel32
 * profile-string functions. The static constructor fixes the path, and every typed reader goes
 * through ReadValue, then filters or parses the raw string. Unparsable text falls back to the type
 * default (false or 0), and a missing or empty key returns "" after an empty entry is written back
 * for it.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace FileServer;

/// <summary>
///     读写INI文件
/// </summary>
public static class IniFile
{
    // 缓存路径
    private static string pathIni;

    static IniFile()
    {
        // Cuts the path at its last dot and appends ".ini", e.g. "C:\app\FileServer.exe" becomes
        // "C:\app\FileServer.ini".
        pathIni = Application.ExecutablePath.Substring(0,
                      Application.ExecutablePath.LastIndexOf(".")) +
                  ".ini";
    }

    [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
    public static extern long WritePrivateProfileString(string section,
        string key,
        string val,
        string filepath);

    /// <summary>
    /// Copies the value into retVal, at most size characters, and uses def when the key is absent;
    /// the return is the number of characters copied.
    /// </summary>
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    public static extern int GetPrivateProfileString(string section,
        string key,
        string def,
        StringBuilder retVal,
        int size,
        string filepath);

    /// <summary>
    ///     INI文件路径
    /// </summary>
    public static object GetPath
    {
        get
        {
            return pathIni;
        }
        set
        {
            // Recomputes the same executable-based path the static constructor sets.
            pathIni = Application.ExecutablePath.Substring(0,
                          Application.ExecutablePath.LastIndexOf(".")) +
                      ".ini";
        }
    }

    /// <summary>
    ///     修改INI文件中的值
    /// </summary>
    /// <param name="Section">段落名称</param>
    /// <param name="Key">键值名称</param>
    /// <param name="Value">修改值</param>
    public static void WriteValue(string Section,
        string Key,
        string Value)
    {
        // 写出INI文件
        WritePrivateProfileString(Section,
            Key,
            Value,
            pathIni);
    }

    /// <summary>
    ///     从INI文件中读取某个段落的某个值
    /// </summary>
    /// <param name="Section">段落名称</param>
    /// <param name="Key">键值名称</param>
    public static string ReadValue(string Section,
        string Key)
    {
        // 每次从ini中读取多少字节
        var temp = new StringBuilder(2048);

        // 当前字节长度
        var i = GetPrivateProfileString(Section,
            Key,
            "",
            temp,
            1024,
            pathIni);
        // A count of 0 means the key is missing or empty; in that case the key is written back
        // with an empty value, so it exists in the file afterwards.
        if (i > 0)
            return temp.ToString();

        // 清除当前设置
        WritePrivateProfileString(Section,
            Key,
            "",
            pathIni);
        return "";
    }

    /// <summary>
    ///     读取URL参数
    /// </summary>
    public static string ReadUrl(string Section,
        string Key)
    {
        var Value = ReadValue(Section, Key);
        // Only text beginning with "http" counts as a URL, which also admits "https"; anything
        // else yields "".
        if (!string.IsNullOrEmpty(Value))
            if (Value.StartsWith("http"))
                return Value;

        return "";
    }

    /// <summary>
    ///     读取布尔参数
    /// </summary>
    public static bool ReadBoolean(string Section,
        string Key)
    {
        // 读取到的结果
        var Value = ReadValue(Section, Key);

        // 输出bool
        bool.TryParse(Value,
            out var result);
        // TryParse leaves result false unless the text is "true" or "false" in any letter case, so
        // a missing key reads as false.
        return result;
    }

    /// <summary>
    ///     读取结尾为/的URL参数
    /// </summary>
    public static string ReadUrlWithEnd(string Section,
        string Key)
    {
        var Value = ReadUrl(Section, Key);

        // 检查是否以“/”为结尾，如果不是则自动追加
        if (!Value.EndsWith("/"))
            Value = Value + "/";

        return Value;
    }

    /// <summary>
    ///     读取int参数
    /// </summary>
    public static int ReadInt(string Section,
        string Key)
    {
        // 读取结果
        int.TryParse(ReadValue(Section, Key),
            out var Value);
        // Non-numeric or out-of-range text leaves Value at 0.
        return Value;
    }

    /// <summary>
    ///     读取Long参数
    /// </summary>
    public static long ReadLong(string Section,
        string Key)
    {
        // 读取结果
        long.TryParse(ReadValue(Section, Key),
            out var Value);
        // Non-numeric text or text beyond the long range leaves Value at 0.
        return Value;
    }
}
