// Stands in for MvvmLight's GalaSoft.MvvmLight.ViewModelBase and ICleanup.
using System.ComponentModel;

namespace GalaSoft.MvvmLight
{
    public interface ICleanup
    {
        void Cleanup();
    }

    public abstract class ViewModelBase : INotifyPropertyChanged, ICleanup
    {
        public event PropertyChangedEventHandler PropertyChanged;

        // An empty name tells the bindings that every property changed.
        public virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void Cleanup()
        {
        }
    }
}
