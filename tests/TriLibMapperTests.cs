/*
 * xUnit tests for a zip mapper and two file-picker mappers, which resolve a file name a model
 * refers to into an open stream. Each test instance gets its own temporary directory and writes a
 * small zip or loose files into it. It hands them to the mapper as the context's custom data, then
 * checks the text read back and the reported path. Dispose closes any archive the test opened
 * before deleting the directory.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using SFB;
using TriLibCore;
using TriLibCore.Interfaces;
using TriLibCore.Mappers;
using Xunit;

// The mappers that find a model's side files in an opened zip or among the files the player picked.
public class TriLibMapperTests : IDisposable
{
    /// <summary>
    /// Minimal texture double; the tests only need a file name for the picker texture mapper to
    /// match.
    /// </summary>
    class Texture : ITexture { public string Filename { get; set; } }

    /// <summary>
    /// xUnit builds a fresh instance for each test, so every test gets its own directory and files.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("trilib-mappers").FullName;
    /// <summary>
    /// Kept in a field so Dispose can close the archive that OpenZip left open for the mapper to
    /// read.
    /// </summary>
    ZipFile zip;

    public void Dispose()
    {
        // Closed first because ZipFile holds the archive file open while the recursive delete
        // removes it.
        zip?.Close();
        Directory.Delete(dir, true);
    }

    string WriteFile(string name, string text)
    {
        var path = Path.Combine(dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    static string Read(Stream stream)
    {
        using (var reader = new StreamReader(stream)) return reader.ReadToEnd();
    }

    // An archive with a directory entry, another file and Textures/Wood.PNG.
    ZipLoadCustomContextData OpenZip()
    {
        var path = Path.Combine(dir, "model.zip");
        using (var output = new ZipOutputStream(File.Create(path)))
        {
            // A directory entry, so name matching must work among entries that hold no file.
            output.PutNextEntry(new ZipEntry("Textures/"));
            foreach (var (name, text) in new[] { ("Textures/bark.png", "bark"), ("Textures/Wood.PNG", "wood") })
            {
                output.PutNextEntry(new ZipEntry(name));
                output.Write(Encoding.UTF8.GetBytes(text));
            }
        }
        zip = new ZipFile(path);
        return new ZipLoadCustomContextData { ZipFile = zip };
    }

    /// <summary>
    /// The names are full paths, because the picker mapper must open the files and report the
    /// chosen name as the final path.
    /// </summary>
    ItemWithStream[] PickFiles() => new[]
    {
        new ItemWithStream { Name = WriteFile("bark.png", "bark") },
        new ItemWithStream { Name = WriteFile("Wood.PNG", "wood") },
    };

    static AssetLoaderContext Context(object customData) => new AssetLoaderContext { CustomData = customData };

    [Fact]
    public void Zip_mapper_reads_the_entry_with_the_same_short_name_ignoring_case()
    {
        // Both folder and case differ from the entry "Textures/Wood.PNG", so only a
        // case-insensitive short-name match can find it. The expected final path is the archive,
        // not the entry.
        var stream = new ZipFileExternalDataMapper().Map(Context(OpenZip()), @"C:\art\wood.png", out var finalPath);

        Assert.Equal("wood", Read(stream));
        Assert.Equal(Path.Combine(dir, "model.zip"), finalPath);
    }

    [Fact]
    public void Zip_mapper_gives_null_when_no_entry_matches()
    {
        Assert.Null(new ZipFileExternalDataMapper().Map(Context(OpenZip()), "stone.png", out var finalPath));
        Assert.Null(finalPath);
    }

    [Fact]
    public void Picker_data_mapper_opens_the_picked_file_with_the_same_short_name_ignoring_case()
    {
        var items = PickFiles();

        // A forward-slash folder and upper-case name still resolve to items[1], "Wood.PNG".
        var stream = new FilePickerExternalDataMapper().Map(Context(items), "maps/WOOD.png", out var finalPath);

        Assert.Equal("wood", Read(stream));
        Assert.Equal(items[1].Name, finalPath);
    }

    [Fact]
    public void Picker_texture_mapper_opens_the_picked_file_with_the_same_short_name_ignoring_case()
    {
        var context = Context(PickFiles());
        // A backslash separator here, while the data mapper test uses a forward slash.
        var texture = new Texture { Filename = @"maps\wood.png" };

        var loading = new FilePickerTextureMapper().Map(context, texture);

        Assert.Equal("wood", Read(loading.Stream));
        Assert.Same(context, loading.Context);
        Assert.Same(texture, loading.Texture);
    }

    [Fact]
    public void Picker_mappers_give_null_when_no_picked_file_matches()
    {
        Assert.Null(new FilePickerExternalDataMapper().Map(Context(PickFiles()), "stone.png", out var finalPath));
        Assert.Null(finalPath);
        // The texture mapper returns null as a whole, not a loading object with a null stream.
        Assert.Null(new FilePickerTextureMapper().Map(Context(PickFiles()), new Texture { Filename = "stone.png" }));
    }

    [Theory]
    [InlineData("zip")]
    [InlineData("picker data")]
    [InlineData("picker texture")]
    public void Mappers_throw_without_custom_data(string mapper)
    {
        Action map = mapper switch
        {
            "zip" => () => new ZipFileExternalDataMapper().Map(Context(null), "wood.png", out _),
            "picker data" => () => new FilePickerExternalDataMapper().Map(Context(null), "wood.png", out _),
            _ => () => new FilePickerTextureMapper().Map(Context(null), new Texture { Filename = "wood.png" }),
        };

        // Assert.Throws matches the exact type, so a subclass of Exception would fail this test.
        Assert.Equal("Missing custom context data.", Assert.Throws<Exception>(map).Message);
    }
}
