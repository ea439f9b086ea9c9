using System;
using System.Xml.Serialization;

namespace Beldetor.Base.Utils
{
  /// <summary>
  /// This class is the generic implementation of a pair. This pair suports serialization as long
  /// as the underlying classes are also serializable.
  /// </summary>
  /// <typeparam name="T">Generic type one.</typeparam>
  /// <typeparam name="U">Generic type two.</typeparam>
  [Serializable]
  public class GenericPair<T, U>
  {
    #region Attributtes

    /// <summary>
    /// Both values are plain fields with no checks, so either may stay at its type's default when
    /// the parameterless constructor is used.
    /// </summary>
    private T value1;
    private U value2;

    /// <summary>
    /// Gets or sets the value1 (of the generic type one).
    /// </summary>
    /// <value>Value1.</value>
    public T Value1
    {
      get
      {
        return value1;
      }
      set
      {
        this.value1 = value;
      }
    }

    /// <summary>
    /// Gets or sets the value2 (of the generic type two).
    /// </summary>
    /// <value>Vlaue2.</value>
    public U Value2
    {
      get
      {
        return value2;
      }
      set
      {
        this.value2 = value;
      }
    }

    #endregion

    #region Constructores

    /// <summary>
    /// Constructor without parameters.
    /// </summary>
    public GenericPair()
    {
    }

    /// <summary>
    /// Constructor with parameters.
    /// </summary>
    /// <param name="value1">Value of type generic T.</param>
    /// <param name="value2">Value of type generic U.</param>
    public GenericPair(T value1, U value2)
    {
      this.value1 = value1;
      this.value2 = value2;
    }

    #endregion
  }
}
