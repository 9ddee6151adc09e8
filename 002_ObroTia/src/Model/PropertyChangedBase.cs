/*
 * Base for the bindable models: RaisePropertyChanged notifies PropertyChanged subscribers and does
 * nothing when none are attached.
 */
using System.ComponentModel;

namespace ObroTia.Model
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
