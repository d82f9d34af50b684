/*
 * Gives view models an IsBusy flag and a SetProperty helper. The helper stores a new value and
 * raises PropertyChanged only when the value differs from the old one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MyCar.ViewModels
{
    /// <summary>
    /// Property-change plumbing shared by the view models.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        /// <summary>
        /// Returns false without raising the event when the values are equal by
        /// EqualityComparer&lt;T&gt;.Default. The calling member's name fills propertyName.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers, the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises one event per name, in array order.
        /// </summary>
        protected void OnPropertyChanged(string[] propertyNames)
        {
            foreach (string name in propertyNames)
                OnPropertyChanged(name);
        }
    }
}
