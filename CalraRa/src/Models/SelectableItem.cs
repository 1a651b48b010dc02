using MvvmHelpers;

namespace CalraRa.Models
{
    /// <summary>
    /// An item with an on/off switch, e.g. an ancillary service the user can add to a booking.
    /// </summary>
    public class SelectableItem<T> : ObservableObject
    {
        bool isSelected;

        public SelectableItem(T item)
        {
            Item = item;
        }

        public T Item { get; }

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }
    }
}
