/*
 * File helpers: text writes through a temporary file, zip extraction with SharpZipLib, blocking
 * file reads through WWW, a disk-full message check and an MD5 digest of a file's contents. Unzip
 * walks the entries in order and hands each one to UnzipFile. UnzipFile reads that entry's bytes
 * from the shared input stream, so each entry must be handled as it arrives. UnzipFile also
 * resolves every output path and skips entries that would land outside the extraction directory.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class FileUtil
{
    public static void WriteToFile(string content, string savePath, bool isSafe = true)
    {
        FileStream fileStream = null;
        StreamWriter streamWriter = null;
        string targetPath = savePath;
        // With isSafe, "a.json" is first written as "a.json.temp" and copied over "a.json" only
        // after the write completes. A failed write leaves the old target untouched, and the .temp
        // file stays on disk.
        if (isSafe)
        {
            savePath += ".temp";
        }
        try
        {
            fileStream = new FileStream(savePath, FileMode.Create);
            streamWriter = new StreamWriter(fileStream);
            // WriteLine appends a line terminator after the content.
            streamWriter.WriteLine(content);
            streamWriter.Close();
            fileStream.Close();
            fileStream.Dispose();
        }
        catch (Exception ex)
        {
            // Write failures are logged and swallowed, so the caller gets no failure signal.
            Debug.Log("WriteToFile Exception ex=" + ex.Message);
            if (fileStream != null) fileStream.Dispose();
            return;
        }
        if (isSafe)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(savePath);
                if (fileInfo.Exists)
                {
                    fileInfo.CopyTo(targetPath, true);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
    }

    public static string CheckDiskFullException(Exception e)
    {
        // Matches on the message text only. It returns a fixed user-facing message, or null for
        // any other or null exception.
        if (e != null && !string.IsNullOrEmpty(e.Message) && e.Message.Contains("Disk full"))
        {
            return "手机存储空间不足，请先释放存储空间！";
        }
        return null;
    }

    public static bool IsDirectory(string path)
    {
        // Zip directory entries end in '/'. An empty path throws IndexOutOfRangeException.
        if (path[path.Length - 1] == '/')
        {
            return true;
        }
        return false;
    }

    public static void Unzip(string zipPath, string extractPath)
    {
        using (ZipInputStream stream = new ZipInputStream(File.OpenRead(zipPath)))
        {
            ZipEntry entry = null;
            try
            {
                while ((entry = stream.GetNextEntry()) != null)
                {
                    UnzipFile(entry, stream, extractPath);
                }
                stream.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

    static private void UnzipFile(ZipEntry zip, ZipInputStream zipInStream, string dirPath)
    {
        try
        {
            if (!string.IsNullOrEmpty(zip.Name))
            {
                string outPutName = dirPath;
                outPutName += "/" + zip.Name;

                // The trailing separator stops a sibling from passing the prefix test: a base of
                // ".../out/" rejects ".../out2/x".
                string basePath = Path.GetFullPath(dirPath + "/");
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                string fullOutPutName = Path.GetFullPath(outPutName);
                // An entry such as "../x" resolves outside the base and is skipped without error.
                if (!fullOutPutName.StartsWith(basePath, StringComparison.Ordinal))
                {
                    return;
                }

                if (IsDirectory(outPutName))
                {
                    if (!Directory.Exists(outPutName))
                    {
                        Directory.CreateDirectory(outPutName);
                    }
                    return;
                }
                else
                {
                    if (File.Exists(outPutName))
                    {
                        File.Delete(outPutName);
                    }
                }

                // Parent directories are created here because archives may omit separate directory
                // entries.
                Directory.CreateDirectory(Path.GetDirectoryName(outPutName));
                using (FileStream stream = File.Create(outPutName))
                {
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        // Copies in 2048-byte chunks until Read returns 0, which marks the end of
                        // the current entry.
                        size = zipInStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            stream.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    public static string LoadFile(string filePath)
    {
        string head = string.Empty;

        if (filePath.StartsWith(Application.streamingAssetsPath))
        {
            head = string.Empty;
        }
        else
        {
            head= GlobalConst.FileProtocolAndroid;
        }

        string url = head + filePath;

        WWW www = new WWW(url);
        // Busy-waits on the calling thread until the read finishes, blocking the frame for that
        // time.
        while (!www.isDone)
        {

        }
        return www.text;
    }

    public static string GetMD5Hash(string fileName)
    {
        try
        {
            FileStream file = new FileStream(fileName, FileMode.Open);
            System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                // "x2" gives two hex digits per byte, so the digest is 32 characters. On any
                // failure, the method logs and returns an empty string.
                sb.Append(retVal[i].ToString("x2"));
            }

            return sb.ToString();
        }
        catch (Exception ex)
        {
            Debug.LogError("GetMD5HashFromFile() fail,error:" + ex.Message);
            return string.Empty;
        }
    }


}
