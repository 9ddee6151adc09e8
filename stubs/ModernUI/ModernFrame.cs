// Stands in for ModernUI's ModernFrame (FirstFloor.ModernUI.Windows.Controls): shows the page its Source names.
// Source is "/Pages/X.xaml" or "/Pages/X.xaml#fragment"; each page is loaded once per frame and kept.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernFrame : ContentControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(Uri), typeof(ModernFrame),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((ModernFrame)d).Navega((Uri)e.OldValue, (Uri)e.NewValue)));

        private readonly Dictionary<string, object> paginas = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private Uri mostrada;
        private Uri pedida;

        // Pages are shown only while the frame is in a loaded window (so that they find the window's parts):
        // a Source set before that is shown when the frame is loaded, with the fragment asked for before it
        // when the later Source is the same page without one.
        public ModernFrame()
        {
            Loaded += (s, e) =>
            {
                if (Source != mostrada)
                    Navega(mostrada, DefaultLinkNavigator.MesmaPagina(pedida, Source) ? pedida : Source);
                mostrada = Source;
                pedida = null;
            };
        }

        public Uri Source
        {
            get { return (Uri)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private void Navega(Uri antiga, Uri nova)
        {
            if (!IsLoaded)
            {
                if (!DefaultLinkNavigator.MesmaPagina(pedida, nova) || nova.OriginalString.Contains("#"))
                    pedida = nova;
                return;
            }
            mostrada = nova;
            string caminho = DefaultLinkNavigator.Separa(nova, out string fragmento);
            IContent atual = Content as IContent;

            // Same page: only the fragment changes.
            if (Content != null && DefaultLinkNavigator.MesmaPagina(antiga, nova))
            {
                atual?.OnFragmentNavigation(new FragmentNavigationEventArgs { Fragment = fragmento });
                return;
            }

            if (atual != null)
            {
                atual.OnNavigatingFrom(new NavigatingCancelEventArgs());
                atual.OnNavigatedFrom(new NavigationEventArgs());
            }

            object pagina = null;
            if (caminho != null && !paginas.TryGetValue(caminho, out pagina))
            {
                try
                {
                    pagina = Application.LoadComponent(new Uri(caminho, UriKind.Relative));
                    paginas[caminho] = pagina;
                }
                catch (Exception ex)
                {
                    pagina = new TextBlock { Text = ex.Message, TextWrapping = TextWrapping.Wrap };
                }
            }
            Content = pagina;

            if (pagina is IContent proxima)
            {
                proxima.OnNavigatedTo(new NavigationEventArgs());
                if (fragmento != null)
                    proxima.OnFragmentNavigation(new FragmentNavigationEventArgs { Fragment = fragmento });
            }
        }
    }
}
