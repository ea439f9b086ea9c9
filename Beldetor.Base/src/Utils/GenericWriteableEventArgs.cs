/*
 * Event arguments carrying a value of type T that handlers can overwrite, so the raiser can read
 * the result back after the event.
 */
using System;

namespace Beldetor.Base.Utils
{
  public class GenericWriteableEventArgs<T> : EventArgs
  {
    private T _Value;
    public T Value 
    {
      get { return _Value; }
      set { _Value = value; }
    }

    public GenericWriteableEventArgs(T value)
    {
      _Value = value;
    }

    public GenericWriteableEventArgs()
    {
    }
  }
}
