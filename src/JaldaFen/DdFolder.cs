/*
 * Static helpers that check, create and delete files and folders under GV.DataPath. Every argument
 * is prefixed with that path by plain string concatenation, so callers pass paths relative to it
 * and include any separator themselves.
 */
using System.IO;

namespace JaldaFen
{
    public class DdFolder
    {
        //ファイルパスがあるか調べる
        static public bool IsExistFile(string path)
        {
            path = GV.DataPath + path;
            if (System.IO.File.Exists(path)) return true;
            return false;
        }

        //フォルダがあるか調べる
        static public bool IsExistFolder(string path)
        {
            path = GV.DataPath + path;
            if (System.IO.Directory.Exists(path)) return true;
            return false;
        }

        //フォルダを作る
        static public void CreateFolder(string path)
        {
            // IsExistFolder adds the prefix itself, so the raw path is checked first and prefixed
            // only afterwards, exactly once.
            if (!IsExistFolder(path))
            {
                path = GV.DataPath + path;
                System.IO.Directory.CreateDirectory(path);
            }
        }

        //ファイルを消す
        static public void DeleteFile(string path)
        {
            if (IsExistFile(path))
            {
                path = GV.DataPath + path;
                System.IO.File.Delete(path);
            }
        }

        //フォルダを削除する
        //中にファイルが入っていると削除されない
        static public void DeleteFolder(string path)
        {
            if (IsExistFolder(path))
            {
                path = GV.DataPath + path;
                // Without the recursive flag, Directory.Delete throws an IOException for a folder
                // that still has contents rather than removing it.
                System.IO.Directory.Delete(path);
            }
        }
    }
}
