/*
 * Cloneable transaction enlistment that also raises a TxCompleted event.
 */
namespace Beldetor.Base.Utils
{
    using System;
    using System.Transactions;

    public interface ITransactionalMember : ICloneable, IEnlistmentNotification
    {
        event EventHandler<TxCompletedEventArgs> TxCompleted;
    }
}
