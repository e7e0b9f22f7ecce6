/*
 * Round-trips typed values through the INI file. Also checks that reading a missing key returns
 * empty and writes an empty entry into the file.
 */
using System.IO;
using Xunit;

namespace FileServer.Tests;

public class IniFileTests
{
    [Fact]
    public void WrittenValuesReadBackAsTheirTypes()
    {
        // The file is deleted first, so each test starts from an empty file.
        File.Delete((string)IniFile.GetPath);
        IniFile.WriteValue("Typed", "Int", "42");
        IniFile.WriteValue("Typed", "Long", "9000000000");
        IniFile.WriteValue("Typed", "Flag", "True");
        IniFile.WriteValue("Typed", "Url", "http://localhost:8080/files");
        IniFile.WriteValue("Typed", "NotUrl", "ftp://localhost/");

        Assert.Equal("42", IniFile.ReadValue("Typed", "Int"));
        Assert.Equal(42, IniFile.ReadInt("Typed", "Int"));
        Assert.Equal(9000000000L, IniFile.ReadLong("Typed", "Long"));
        Assert.True(IniFile.ReadBoolean("Typed", "Flag"));
        Assert.Equal("http://localhost:8080/files/", IniFile.ReadUrlWithEnd("Typed", "Url"));
        // A value that is not an http URL reads back as "/".
        Assert.Equal("/", IniFile.ReadUrlWithEnd("Typed", "NotUrl"));
    }

    [Fact]
    public void MissingKeyReadsEmptyAndIsWrittenAsAnEmptyEntry()
    {
        File.Delete((string)IniFile.GetPath);
        IniFile.WriteValue("Other", "Kept", "1");

        // Reading the missing key leaves "[Missing]" and "Key=" in the file, while existing
        // sections stay readable.
        Assert.Equal("", IniFile.ReadValue("Missing", "Key"));
        Assert.Equal(0, IniFile.ReadInt("Missing", "Key"));

        var lines = File.ReadAllLines((string)IniFile.GetPath);
        Assert.Contains("[Missing]", lines);
        Assert.Contains("Key=", lines);
        Assert.Equal("1", IniFile.ReadValue("Other", "Kept"));
    }
}
