// Stands in for ModernUI's page navigation: IContent (FirstFloor.ModernUI.Windows), its event args and
// DefaultLinkNavigator (FirstFloor.ModernUI.Windows.Navigation).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows
{
    // A page shown by a ModernFrame that wants to know about navigation.
    public interface IContent
    {
        void OnFragmentNavigation(FragmentNavigationEventArgs e);
        void OnNavigatedFrom(NavigationEventArgs e);
        void OnNavigatedTo(NavigationEventArgs e);
        void OnNavigatingFrom(NavigatingCancelEventArgs e);
    }
}

namespace FirstFloor.ModernUI.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigatingCancelEventArgs : NavigationEventArgs
    {
    }

    public class FragmentNavigationEventArgs : EventArgs
    {
        public string Fragment { get; set; }
    }

    public class DefaultLinkNavigator
    {
        // Shows the page the uri names ("/Pages/X.xaml[#fragment][|target]") in the given frame or, when the
        // source is not a ModernFrame, in the outermost ModernFrame of the source's window.
        public void Navigate(Uri uri, FrameworkElement source)
        {
            if (uri == null)
                return;
            string destino = uri.OriginalString;
            int alvo = destino.LastIndexOf('|');
            if (alvo >= 0)
                destino = destino.Substring(0, alvo);

            ModernFrame frame = source as ModernFrame ?? QuadroPrincipal(source);
            frame?.SetCurrentValue(ModernFrame.SourceProperty, new Uri(destino, UriKind.Relative));
        }

        private static ModernFrame QuadroPrincipal(FrameworkElement source)
        {
            DependencyObject janela = (source != null ? Window.GetWindow(source) : null) ?? Application.Current?.MainWindow;
            var fila = new Queue<DependencyObject>();
            if (janela != null)
                fila.Enqueue(janela);
            while (fila.Count > 0)
            {
                DependencyObject atual = fila.Dequeue();
                if (atual is ModernFrame frame)
                    return frame;
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(atual); i++)
                    fila.Enqueue(VisualTreeHelper.GetChild(atual, i));
            }
            return null;
        }

        // The part of the uri before '#' (the page) and the part after it (the fragment, null when absent).
        internal static string Separa(Uri uri, out string fragmento)
        {
            fragmento = null;
            if (uri == null)
                return null;
            string texto = uri.OriginalString;
            int cerquilha = texto.IndexOf('#');
            if (cerquilha < 0)
                return texto;
            fragmento = texto.Substring(cerquilha + 1);
            return texto.Substring(0, cerquilha);
        }

        internal static bool MesmaPagina(Uri a, Uri b)
        {
            return a != null && b != null && string.Equals(Separa(a, out _), Separa(b, out _), StringComparison.OrdinalIgnoreCase);
        }
    }
}
