/*
 * Adds a StatusChanged event to entities that report their status.
 */
namespace Beldetor.Base.Entities
{
    using System;

    public interface ISupportStatusChanged : ISupportStatus
    {
        event EventHandler<StatusChangedEventArgs> StatusChanged;
    }
}
