/*
 * GZip-compresses a file or a UTF-8 string into a file, and restores GZip data from a file or a
 * byte array either into a file or into a UTF-8 string. Each method nests three using blocks: a
 * source stream, a target stream, and a GZipStream wrapping the compressed side, so all three are
 * disposed in reverse order once copying ends. Compression wraps the output file, and
 * decompression wraps the input. Each method logs a line to the Unity console after copying.
 * CompressTextToFile and DecompressFileToString both use UTF-8, so text written by one reads back
 * with the other.
 */
using System.IO;
using System.IO.Compression;
using CompressionStream = System.IO.Compression.GZipStream;
using UnityEngine;

public static class FileCompression
{
    
    /// <summary>
    /// Сжатие файла даннымх
    /// </summary>
    /// <param name="sourceFile">Имя исходного файла</param>
    /// <param name="compressedFile">Имя сжатого файла</param>
    public static void CompressFile(string sourceFile, string compressedFile)
    {
        // FileMode.Open throws if the source is missing, while File.Create below overwrites an
        // existing target.
        using (FileStream sourceStream = new FileStream(sourceFile, FileMode.Open))
        {
            using (FileStream compressedStream = File.Create(compressedFile))
            {
                // Bytes written here are compressed before they reach the file, and the final
                // block is written when this stream is disposed.
                using (CompressionStream compressionStream = new CompressionStream(compressedStream, CompressionMode.Compress))
                {
                    sourceStream.CopyTo(compressionStream);
                    Debug.Log(string.Format("Сжатие файла {0} завершено. Исходный размер: {1}  сжатый размер: {2}.",
                        sourceFile, sourceStream.Length.ToString(), compressedStream.Length.ToString()));
                }
            }
        }
    }
    public static void CompressTextToFile(string text, string compressedFile)
    {
        using (MemoryStream textStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)))
        {
            using (FileStream compressedStream = File.Create(compressedFile))
            {
                using (CompressionStream compressionStream = new CompressionStream(compressedStream, CompressionMode.Compress))
                {
                    // The MemoryStream starts at position zero, so CopyTo reads the whole encoded
                    // text.
                    textStream.CopyTo(compressionStream);
                    Debug.Log(string.Format("Сжатие завершено. Исходный размер: {0}  сжатый размер: {1}.",
                        textStream.Length.ToString(), compressedStream.Length.ToString()));
                }
            }
        }
    }

    /// <summary>
    /// Декомпрессия файла
    /// </summary>
    /// <param name="compressedFile">Сжатый файл </param>
    /// <param name="targetFile">Восстановлаемый файл</param>
    public static void DecompressFile(string compressedFile, string targetFile)
    {
        // Decompression wraps the input file rather than the output, the reverse of the
        // compression methods.
        using (FileStream compressedStream = new FileStream(compressedFile, FileMode.Open))
        {
            using (FileStream targetStream = File.Create(targetFile))
            {
                using (CompressionStream compressionStream = new CompressionStream(compressedStream, CompressionMode.Decompress))
                {
                    // Input that is not valid GZip data makes CopyTo throw, and File.Create has
                    // already left an empty or partial target file by then.
                    compressionStream.CopyTo(targetStream);
                    Debug.Log(string.Format("Восстановлен файл: {0}", targetFile));
                }
            }
        }
    }

    public static string DecompressFileToString(string compressedFile)
    {
        using (FileStream compressedStream = new FileStream(compressedFile, FileMode.Open))
        {
            using (MemoryStream targetStream = new MemoryStream())
            {
                using (CompressionStream compressionStream = new CompressionStream(compressedStream, CompressionMode.Decompress))
                {
                    compressionStream.CopyTo(targetStream);
                    Debug.Log(string.Format("string restored"));
                    // ToArray returns all written bytes whatever the stream position, so no rewind
                    // is needed before decoding.
                    return System.Text.Encoding.UTF8.GetString(targetStream.ToArray());
                }
            }
        }
    }

    /// <summary>
    /// Works like DecompressFileToString, but takes the compressed bytes from an array instead of a
    /// file.
    /// </summary>
    public static string DecompressBytesToString(byte[] data)
    {
        using (MemoryStream compressedStream = new MemoryStream(data))
        {
            using (MemoryStream targetStream = new MemoryStream())
            {
                using (CompressionStream compressionStream = new CompressionStream(compressedStream, CompressionMode.Decompress))
                {
                    compressionStream.CopyTo(targetStream);
                    Debug.Log(string.Format("string restored"));
                    return System.Text.Encoding.UTF8.GetString(targetStream.ToArray());
                }
            }
        }
    }
}
