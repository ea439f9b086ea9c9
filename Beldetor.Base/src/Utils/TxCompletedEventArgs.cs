/*
 * Event arguments reporting a transaction's final System.Transactions status, fixed at
 * construction.
 */
using System;
using System.Transactions;

namespace Beldetor.Base.Utils
{
  public class TxCompletedEventArgs : EventArgs
  {
    public TransactionStatus Result { get; private set; }

    public TxCompletedEventArgs(TransactionStatus result)
    {
      Result = result;
    }
  }
}
