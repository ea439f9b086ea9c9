/*
 * Holds a root type, an accessor and a path, and provides static helpers that join, trim, split
 * and relativize paths whose parts are separated by '.'. The helpers work on strings only. Several
 * of them strip trailing separators first, so "a.b." behaves like "a.b". Null or empty input is
 * mostly returned as it is.
 */
using System;
using System.Text;

namespace Beldetor.Base.Entities
{
  public class EntityPathItem
  {
    #region Contants

    public const char PATH_SEPERATOR = '.';

    #endregion

    #region Properties

    public Type RootObjectType
    {
      get;
      set;
    }

    public EntityHelper.IAccessor Accessor
    {
      get;
      set;
    }
    
    public object RootObject
    {
      get;
      set;
    }

    public string Path
    {
      get;
      set;
    }

    #endregion

    #region Construction

    /// <summary>
    /// RootObject is left unset here.
    /// </summary>
    public EntityPathItem(Type rootObjectType, EntityHelper.IAccessor accessor, string path)
    {
      this.RootObjectType = rootObjectType;
      this.Accessor = accessor;
      this.Path = path;
    }

    #endregion

    #region Static methods

    /// <summary>
    /// Example: Combine("a", "b") and Combine("a.", "b") both give "a.b". If either side is null or
    /// empty, the other side is returned as it is.
    /// </summary>
    public static string Combine(string path1, string path2)
    {
      if (string.IsNullOrEmpty(path1))
      {
        return path2;
      }
      else if (string.IsNullOrEmpty(path2))
      {
        return path1;
      }
      else
      {
        return path1 + (path1[path1.Length - 1] != PATH_SEPERATOR ? PATH_SEPERATOR.ToString() : string.Empty) + path2;
      }
    }

    /// <summary>
    /// Removes every leading and trailing separator, so "..a.b.." becomes "a.b"; separators inside
    /// the path remain.
    /// </summary>
    public static string TailPathSeperator(string path)
    {
      return TailPathSeperatorAtEnd(TailPathSeperatorAtBegin(path));
    }

    public static string TailPathSeperatorAtEnd(string path)
    {
      if (!string.IsNullOrEmpty(path))
      {
        while (path.Length > 0 && path[path.Length - 1] == PATH_SEPERATOR)
        {
          path = path.Substring(0, path.Length - 1);
        }
      }

      return path;
    }

    public static string TailPathSeperatorAtBegin(string path)
    {
      if (!string.IsNullOrEmpty(path))
      {
        while (path.Length > 0 && path[0] == PATH_SEPERATOR)
        {
          path = path.Substring(1);
        }
      }

      return path;
    }

    /// <summary>
    /// Removes basePath from the front of path, comparing whole parts. Example: for path "a.b.c"
    /// and basePath "a.b", parts "a" and "b" form the common prefix "a.b", part "c" stops the loop,
    /// and "c" is returned. Equal paths give an empty string. A null path gives null, and a null
    /// basePath returns path unchanged.
    /// </summary>
    public static string GetRelativePath(string path, string basePath)
    {
      if (path == null)
      {
        return null;
      }

      if (basePath == null)
      {
        return path;
      }

      path = TailPathSeperatorAtEnd(path);
      basePath = TailPathSeperatorAtEnd(basePath);

      StringBuilder commonPath = new StringBuilder();
      string seperator = string.Empty;
      foreach (string pathPart in path.Split(PATH_SEPERATOR))
      {
        if (basePath.StartsWith(commonPath.ToString() + seperator + pathPart))
        {
          commonPath.Append(seperator);
          commonPath.Append(pathPart);

          seperator = PATH_SEPERATOR.ToString();
        }
        else
        {
          break;
        }
      }

      // Cutting at the common length leaves a leading separator, as in ".c"; separators at both
      // ends are trimmed, so the result is the bare remainder.
      path = TailPathSeperator(path.Substring(commonPath.Length, path.Length - commonPath.Length));
      basePath = TailPathSeperatorAtEnd(basePath.Substring(commonPath.Length, basePath.Length - commonPath.Length));

      // Any part of basePath left unmatched means path did not start with it. For example, path
      // "a.b.x" with basePath "a.bc" leaves "c" and throws.
      if (!string.IsNullOrEmpty(basePath))
      {
        throw new ArgumentException("'path' must start with 'basePath'!");
      }

      return path;
    }

    /// <summary>
    /// Trailing separators are trimmed first, so "a.b.c." gives "c"; a path without a separator is
    /// returned whole.
    /// </summary>
    public static string GetLastPathPart(string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        return path;
      }

      path = TailPathSeperatorAtEnd(path);

      int PathSeperatorPos = path.LastIndexOf(PATH_SEPERATOR);
      if (PathSeperatorPos < 0)
      {
        return path;
      }

      return path.Substring(PathSeperatorPos + 1);
    }

    /// <summary>
    /// Trailing separators are not trimmed here, so "a.b." gives "a.b". A path without a separator
    /// is returned whole rather than empty.
    /// </summary>
    public static string GetPathWithoutLastPart(string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        return path;
      }

      int PathSeperatorPos = path.LastIndexOf(PATH_SEPERATOR);
      if (PathSeperatorPos < 0)
      {
        return path;
      }

      return path.Substring(0, PathSeperatorPos);
    }

    /// <summary>
    /// Example: "a.b.c" gives "a"; a path without a separator is returned whole.
    /// </summary>
    public static string GetFirstPartOfPath(string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        return path;
      }

      int PathSeperatorPos = path.IndexOf(PATH_SEPERATOR);
      if (PathSeperatorPos < 0)
      {
        return path;
      }

      return path.Substring(0, PathSeperatorPos);
    }

    /// <summary>
    /// Trims trailing separators, then splits at the last one: "a.b.c" gives "a.b" and "c". A
    /// single part gives null and that part; null or empty input gives the input and null.
    /// </summary>
    public static void SplitPathOnLastSeperator(string path, out string pathWhitoutLastPart, out string lastPart)
    {
      if (string.IsNullOrEmpty(path))
      {
        pathWhitoutLastPart = path;
        lastPart = null;
        return;
      }

      path = TailPathSeperatorAtEnd(path);

      int PathSeperatorPos = path.LastIndexOf(PATH_SEPERATOR);
      if (PathSeperatorPos < 0)
      {
        pathWhitoutLastPart = null;
        lastPart = path;

        return;
      }

      pathWhitoutLastPart = path.Substring(0, PathSeperatorPos);
      lastPart = path.Substring(PathSeperatorPos + 1);
    }

    /// <summary>
    /// Splits at the first separator without trimming: "a.b.c" gives "a" and "b.c", and "a." gives
    /// "a" and an empty string.
    /// </summary>
    public static void SplitPathOnFirstSeperator(string path, out string firstPart, out string pathWhitoutFirstPart)
    {
      if (string.IsNullOrEmpty(path))
      {
        firstPart = path;
        pathWhitoutFirstPart = null;
        return;
      }

      int PathSeperatorPos = path.IndexOf(PATH_SEPERATOR);
      if (PathSeperatorPos < 0)
      {
        firstPart = path;
        pathWhitoutFirstPart = null;
        return;
      }

      firstPart = path.Substring(0, PathSeperatorPos);

      if (PathSeperatorPos < path.Length)
      {
        pathWhitoutFirstPart = path.Substring(PathSeperatorPos + 1);
      }
      else
      {
        pathWhitoutFirstPart = null;
      }
    }
    #endregion
  }
}
