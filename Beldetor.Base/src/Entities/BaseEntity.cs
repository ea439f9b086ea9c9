using System;
using System.ComponentModel;

namespace Beldetor.Base.Entities
{
    /// <summary>
    /// Base of entities with a status: property setters mark the entity Modified and notify listeners.
    /// </summary>
    [Serializable]
    public abstract class BaseEntity : ISupportSetStatus, ISupportStatusChanged, INotifyPropertyChanged
    {
        protected EntityStatus status;

        [field: NonSerialized]
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>isNew: true gives status New, false Unchanged (load constructors set status themselves).</summary>
        protected BaseEntity(bool isNew)
        {
            status = isNew ? EntityStatus.New : EntityStatus.Unchanged;
        }

        public EntityStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        protected void RaiseStatusChanged()
        {
            if (StatusChanged != null)
                StatusChanged(this, new StatusChangedEventArgs(new ISupportStatus[] { this }));
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// After a setter: when the value changed, notifies it and, unless the entity is New or Deleted, marks it Modified.
        /// </summary>
        protected void SetModifiedIfPropertyChanged(bool changed, string propertyName)
        {
            if (!changed)
                return;
            RaisePropertyChanged(propertyName);
            if ((status & (EntityStatus.New | EntityStatus.Deleted | EntityStatus.Modified)) == 0)
            {
                status |= EntityStatus.Modified;
                RaiseStatusChanged();
            }
        }

        /// <summary>After a merge: takes the new status; notifies the values (all when propertyName is null) and the status if they changed.</summary>
        protected void SetStatusWithPropertyChanged(EntityStatus newStatus, bool valuesChanged, string propertyName = null)
        {
            bool statusChanged = status != newStatus;
            status = newStatus;
            if (valuesChanged)
                RaisePropertyChanged(propertyName);
            if (statusChanged)
                RaiseStatusChanged();
        }

        protected T GetPropertyValue<T>(string propertyName)
        {
            return EntityHelper.GetPropertyValue<T>(this, propertyName);
        }
    }
}
