/*
 * Checks that two exceptions logged on one day share one dated file, and that an inner exception's
 * message is indented deeper than its outer one.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace FileServer.Tests;

public class LoghelperTests
{
    [Fact]
    public void OneDaysExceptionsLandInOneFileWithInnerMessagesIndentedDeeper()
    {
        // The GUIDs make each message unique, so lines left by earlier runs in the same day's file
        // cannot match.
        var first = "first " + Guid.NewGuid();
        var outer = "outer " + Guid.NewGuid();
        var inner = "inner " + Guid.NewGuid();

        new Loghelper().Log(new Exception(first));
        new Loghelper().Log(new InvalidOperationException(outer, new ArgumentException(inner)));

        var lines = File.ReadAllLines("Logs/" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        Assert.Contains(lines, line => line.EndsWith("Message：" + first));
        var outerLine = lines.Single(line => line.EndsWith("Message：" + outer));
        var innerLine = lines.Single(line => line.EndsWith("Message：" + inner));
        Assert.True(Indent(innerLine) > Indent(outerLine));
    }

    private static int Indent(string line)
    {
        // Counts leading whitespace; for example, "  x" gives 2.
        return line.Length - line.TrimStart().Length;
    }
}
