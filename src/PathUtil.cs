using UnityEngine;

using System;
using System.IO;

public static class PathUtil
{
    static private string _appPath;

    static PathUtil()
    {
        _appPath = System.IO.Path.GetDirectoryName(Application.dataPath);
    }

    static public string NormializePath(string _path)
    {
        string path = _path.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        path = path.TrimStart(Path.AltDirectorySeparatorChar);
        path = path.TrimEnd(Path.AltDirectorySeparatorChar);
        return path;
    }

    static public string RelativePath(string _path, string _basePath)
    {
#if UNITY_WP8
        // Not supported Uri on WP8, so should not called RPelativePath on WP8
        return "Uri not be surpported on WP8";
#else

        System.Uri path = new System.Uri(_path);
        System.Uri basePath = new System.Uri(_basePath);

        return basePath.MakeRelativeUri(path).ToString();
#endif
    }

    static public string RelativeAppPath(string _path)
    {
        return RelativePath(_path, _appPath + Path.AltDirectorySeparatorChar + "HackForMonoBug");
    }
}
