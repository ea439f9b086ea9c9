using System;
using System.Collections.Generic;

namespace Beldetor.Base.Entities
{
    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(IList<ISupportStatus> entities)
        {
            Entities = entities;
        }

        /// <summary>The entities whose status changed (may be null).</summary>
        public IList<ISupportStatus> Entities { get; private set; }
    }
}
