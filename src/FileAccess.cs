/*
 * Static helpers that write a byte array to a file, read a set number of bytes back into a buffer
 * the caller supplies, report a file's length and test whether a path exists. LoadFile and
 * GetFileSize call ExistsFile first, so a missing file gives false or -1 and no attempt is made to
 * open it.
 */
using System;								// [int32]
using System.Collections.Generic;			// [List]
using System.Text;							// [Encording]
using System.IO;							// [FileStream]

namespace SteamLauncher
{
    public class FileAccess
    {
        /// <summary>
        /// ファイルに書き込む
        /// </summary>
        /// <param name="path"></param>
        /// <param name="bytes"></param>
        /// <param name="byte_size"></param>
        /// <returns></returns>
        static public bool SaveFile(string path, System.Byte[] bytes, int byte_size)
        {
            // FileMode.Create truncates an existing file or creates a new one. Only the first
            // byte_size bytes of the buffer are written, so byte_size must not exceed
            // bytes.Length. Once the write completes the method returns true, and exceptions from
            // Open or Write reach the caller.
            System.IO.FileStream fs = System.IO.File.Open(path, System.IO.FileMode.Create);

            fs.Write(bytes, 0, byte_size);
            fs.Flush();
            fs.Close();
            return true;
        }

        /// <summary>
        /// ファイルを読み込む
        /// </summary>
        /// <param name="path"></param>
        /// <param name="bytes"></param>
        /// <param name="byte_size"></param>
        /// <returns></returns>
        static public bool LoadFile(string path, System.Byte[] bytes, int byte_size)
        {
            if (ExistsFile(path))
            {
                // The file is opened read-only with FileShare.Read, so other readers may keep it
                // open at the same time. The caller's buffer must hold at least byte_size bytes.
                System.IO.FileStream fs = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

                fs.Read(bytes, 0, byte_size);
                fs.Close();
                return true;
            }
            return false;
        }

        /// <summary>
        /// ファイルのサイズを測る
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        static public long GetFileSize(string path)
        {
            if (ExistsFile(path))
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(@path);
                return fi.Length;
            }
            // -1 marks a missing file, while an existing empty file returns 0, so callers can tell
            // the two apart.
            return -1;
        }

        /// <summary>
        /// そんなファイルあったっけ
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        static public bool ExistsFile(string path)
        {
            if (System.IO.File.Exists(@path))
            {
                return true;
            }
            return false;
        }
    }
}
