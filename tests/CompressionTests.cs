/*
 * Round-trips data through the game's compression code and checks the results against .NET's
 * DeflateStream, GZipStream and ZipFile. Read drains any stream into a byte array so that
 * decompressed output can be compared byte for byte with the input. Text mixes JSON with non-ASCII
 * characters and is repeated to build compressible payloads.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

// Save-file compression, DEFLATE stored blocks, and zip/gzip/buffers through the native zipw stand-in.
public class CompressionTests : GameTest
{
    static byte[] Read(Stream stream)
    {
        var bytes = new MemoryStream();
        stream.CopyTo(bytes);
        return bytes.ToArray();
    }

    /// <summary>
    /// Because of the non-ASCII characters, the UTF-8 byte count differs from the character count,
    /// which is why sizes below are taken with GetByteCount.
    /// </summary>
    const string Text = "{\"blocks\":[{\"type\":\"Wheel\",\"x\":1}]} Привет, мир! ";

    [Fact]
    public void TextCompressedToAFileComesBackTheSame()
    {
        Directory.CreateDirectory(DataPath);
        string path = Path.Combine(DataPath, "level_4_ets.txt");
        string text = string.Concat(Enumerable.Repeat(Text, 200));
        FileCompression.CompressTextToFile(text, path);
        // Two hundred repeats of the text must shrink to under a tenth of its character count.
        Assert.True(new FileInfo(path).Length < text.Length / 10);
        Assert.Equal(text, FileCompression.DecompressFileToString(path));
        // The path and raw-bytes entry points must both read the same file format.
        Assert.Equal(text, FileCompression.DecompressBytesToString(File.ReadAllBytes(path)));
        string missing = Path.Combine(DataPath, "missing.txt");
        Assert.Throws<FileNotFoundException>(() => FileCompression.DecompressFileToString(missing));
        // A failed read of a missing file must not create that file.
        Assert.False(File.Exists(missing));
    }

    [Fact]
    public void BlockEncoderOutputInflatesToTheInput()
    {
        // Seeded random bytes barely compress, and stored blocks carry them as they are.
        byte[] input = new byte[150000];
        new Random(7).NextBytes(input);
        var source = new ByteSource(input);
        var writer = new BitWriter(input.Length + 64);
        var encoder = new BlockEncoder();
        while (source.AvailableBytes > 0)
        {
            // Each call writes one block. The final flag is passed once what is left falls to the
            // limit, so that block ends the stream.
            encoder.EncodeRunKappaTwo(source, writer, source.AvailableBytes <= 65531);
        }
        Assert.Equal(input, Read(new DeflateStream(new MemoryStream(writer.Buffer, 0, writer.Length), CompressionMode.Decompress)));
        // Each stored DEFLATE block adds 5 bytes of header, so three blocks give 150000 + 15.
        Assert.Equal(input.Length + 3 * 5, writer.Length);
    }

    [Fact]
    public void ZipMadeHereIsListedAndExtractedByZipNative()
    {
        string src = Path.Combine(DataPath, "tool"), zip = Path.Combine(DataPath, "tool.zip"), dotnetZip = Path.Combine(DataPath, "net.zip");
        Directory.CreateDirectory(Path.Combine(src, "models"));
        File.WriteAllText(Path.Combine(src, "tool.json"), Text);
        File.WriteAllBytes(Path.Combine(src, "models", "mesh.obj"), Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("v 1 2 3\n", 500))));
        ZipNative.AddDirectoryRecursive(src, 9, zip);
        // The returned total is the uncompressed size: the UTF-8 length of Text plus 500 lines of
        // 8 bytes, which is 4000.
        Assert.Equal(Encoding.UTF8.GetByteCount(Text) + 4000L, ZipNative.ListEntriesWithOffsets(zip));
        // The ordinal sort keeps the expected order independent of culture, and entry names use
        // forward slashes.
        Assert.Equal(new[] { "models/mesh.obj", "tool.json" }, ZipNative.ListedNames.OrderBy(n => n, StringComparer.Ordinal));
        int[] entries = new int[1], progress = new int[1];
        // On success it returns 1 and fills the arrays with the entry count and the bytes read,
        // which must equal the archive size.
        Assert.Equal(1, ZipNative.CreateDirectoryEntry(zip, Path.Combine(DataPath, "out"), entries, null, progress));
        Assert.Equal(2, entries[0]);
        Assert.Equal(new FileInfo(zip).Length, progress[0]);
        Assert.Equal(Text, File.ReadAllText(Path.Combine(DataPath, "out", "tool.json")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(src, "models", "mesh.obj")), File.ReadAllBytes(Path.Combine(DataPath, "out", "models", "mesh.obj")));
        // The same archive must also open with .NET's ZipFile, and an archive made by .NET must
        // open with ZipNative.
        ZipFile.ExtractToDirectory(zip, Path.Combine(DataPath, "net"));
        Assert.Equal(Text, File.ReadAllText(Path.Combine(DataPath, "net", "tool.json")));
        ZipFile.CreateFromDirectory(src, dotnetZip);
        Assert.Equal(1, ZipNative.CreateDirectoryEntry(dotnetZip, Path.Combine(DataPath, "out2"), new int[1]));
        Assert.Equal(Text, File.ReadAllText(Path.Combine(DataPath, "out2", "tool.json")));
        File.WriteAllText(dotnetZip, "not a zip");
        // A file that is not a zip yields -1 instead of an exception.
        Assert.Equal(-1, ZipNative.CreateDirectoryEntry(dotnetZip, Path.Combine(DataPath, "out3"), new int[1]));
    }

    [Fact]
    public void GzipAndBuffersRoundTripThroughZipNative()
    {
        byte[] input = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat(Text, 100)));
        byte[] gz = new byte[input.Length + 64];
        int n = ZipNative.CompressBufferWithOptions(input, gz, 9);
        // The call returns the number of bytes written, and the array is trimmed to that length.
        Array.Resize(ref gz, n);
        // The gzip trailer's size field must equal the input length.
        Assert.Equal(input.Length, ZipNative.ReadTrailerInt(gz));
        Assert.Equal(input, Read(new GZipStream(new MemoryStream(gz), CompressionMode.Decompress)));
        byte[] output = new byte[input.Length];
        Assert.Equal(input.Length, ZipNative.GunzipBuffer(gz, output));
        Assert.Equal(input, output);
        byte[] packed = ZipNative.CompressBytesClamped(input, 9);
        Assert.True(packed.Length < input.Length / 10);
        Assert.Equal(input, ZipNative.DecompressBuffer(packed));
        // Input that is not compressed is rejected with null.
        Assert.Null(ZipNative.DecompressBuffer(input));
    }
}
