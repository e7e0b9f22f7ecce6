/*
 * Appends exception details to a daily UTF-8 text file under Logs, relative to the current working
 * directory. Log gathers indented Message, Source and TargetSite lines for the whole
 * inner-exception chain, innermost first, then adds ex.ToString() and appends everything under a
 * per-instance lock. Failures while building or writing the entry are swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FileServer;

public class Loghelper
{
    /// <summary>
    /// Indent depth, reset to 7 by each Log call and decreased once per exception in the chain.
    /// </summary>
    public int deepthIndex;
    /// <summary>
    /// The lock belongs to this instance, so it only serializes writes made through the same
    /// Loghelper.
    /// </summary>
    private object lockObject = new();

    public Loghelper()
    {
    }

    public void Log(Exception ex)
    {
        deepthIndex = 7;
        if (!Directory.Exists("Logs/"))
            Directory.CreateDirectory("Logs/");

        var now = DateTime.Now;
        // One file a day, named by the date, e.g. "20240105.txt".
        var logName = now.ToString("yyyyMMdd") +
                      ".txt";
        var logPath = "Logs//" + logName;
        try
        {
            var listMsg = new List<string>();
            AppendExceptionMessages(ex, listMsg);
            listMsg.Add(ex.ToString());
            var buffer = Encoding.UTF8.GetBytes(string.Join("\r\n", listMsg) + "\r\n");
            // FileMode.OpenOrCreate plus moving Position to Length appends rather than overwriting
            // the day's earlier entries.
            lock (lockObject)
            {
                //定义保存文件的数据流
                using (var fileStream = new FileStream(logPath,
                           FileMode.OpenOrCreate,
                           FileAccess.ReadWrite))
                {
                    // 设置当前流的位置为流的结尾
                    fileStream.Position = fileStream.Length;
                    // 写⼊数据
                    fileStream.Write(buffer,
                        0,
                        buffer.Length);
                    // 把缓冲区的内容清空到⽂件中
                    fileStream.Flush();
                    // 关闭流，释放资源
                    fileStream.Close();
                }
            }
        }
        catch (Exception)
        {
        }
    }

    private void AppendExceptionMessages(Exception ex,
        List<string> listMsg)
    {
        // Recursing before adding puts the innermost exception first and gives it the deepest
        // indent.
        if (ex.InnerException != null)
            AppendExceptionMessages(ex.InnerException, listMsg);
        deepthIndex--;
        // With a chain of three, the innermost gets 12 spaces, the next 10, and the outermost 8.
        var indent = "".PadLeft(deepthIndex * 2, ' ');
        listMsg.Add(indent + "异常Message：" + ex.Message);
        listMsg.Add(indent + "异常Source：" + ex.Source);
        listMsg.Add(indent + "异常TargetSite：" +
                    ex.TargetSite?.ToString());
    }
}
