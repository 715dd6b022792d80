using System;
using System.IO;
using IEToolbarEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalTests
{
    BL bl = new BL();

    [Fact]
    public void SettingsAreWrittenReadAndDeleted()
    {
        Assert.True(bl.RegistryWrite("test_key", "value"));
        Assert.Equal("value", bl.RegistryRead("test_key"));
        Assert.True(bl.RegistryDelete("test_key"));
        Assert.Null(bl.RegistryRead("test_key"));
    }

    [Fact]
    public void HashPasswordIsLowercaseMd5Hex()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", bl.HashPassword("abc"));
    }

    [Theory]
    [InlineData("bmp", "BM")]
    [InlineData("gif", "GIF8")]
    public void ScreenIsCapturedInTheSetFormat(string format, string magic)
    {
        bl.RegistryWrite(bl.IMAGE_Format, format);
        string file = bl.fotocek(1);
        Assert.StartsWith(magic, File.ReadAllText(file));
    }

    [Fact]
    public void OpenPageIsSavedAsMht()
    {
        string page = Path.GetTempFileName();
        File.WriteAllText(page, "<html><body>saved page</body></html>");
        new SHDocVw.InternetExplorer().Navigate(new Uri(page).AbsoluteUri);
        bl.RegistryWrite(bl.IMAGE_Format, "mht");
        string file = bl.fotocek(1);
        Assert.EndsWith("test.mht", file);
        string mht = File.ReadAllText(file);
        Assert.Contains("multipart/related", mht);
        Assert.Contains("saved page", mht);
    }
}
