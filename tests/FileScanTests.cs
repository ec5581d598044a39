using System.Collections.Generic;
using System.IO;
using Xunit;

// The tests share the scripts' statics and //sdcard, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FileScanTests
{
    [Fact]
    public void ScanFindsNestedEpubFilesAndNothingElse()
    {
        if (Directory.Exists("//sdcard")) Directory.Delete("//sdcard", true);
        Directory.CreateDirectory("//sdcard/epub/nested");
        foreach (string file in new[] { "//sdcard/top.epub", "//sdcard/epub/nested/deep.epub", "//sdcard/notes.txt", "//sdcard/epub/old.epub.bak" })
        {
            File.WriteAllText(file, "x");
        }
        List<string> found = null;
        Utils.m_sfCallback = (files, error, message) => found = files;

        Utils.GetFilesFromRoot(".epub");

        List<string> names = found.ConvertAll(Path.GetFileName);
        names.Sort();
        Assert.Equal(new[] { "deep.epub", "top.epub" }, names);
    }
}
