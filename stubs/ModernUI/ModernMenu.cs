// Stands in for ModernUI's ModernMenu (FirstFloor.ModernUI.Windows.Controls): each link group shows its name
// and its links; clicking a link selects it (SelectedSource) and shows its page in the window's frame.
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernMenu : ContentControl
    {
        public static readonly DependencyProperty LinkGroupsProperty = DependencyProperty.Register(
            nameof(LinkGroups), typeof(LinkGroupCollection), typeof(ModernMenu),
            new PropertyMetadata(null, (d, e) => ((ModernMenu)d).TrocaGrupos((LinkGroupCollection)e.OldValue, (LinkGroupCollection)e.NewValue)));

        public static readonly DependencyProperty SelectedSourceProperty = DependencyProperty.Register(
            nameof(SelectedSource), typeof(Uri), typeof(ModernMenu),
            new PropertyMetadata(null, (d, e) => ((ModernMenu)d).Monta()));

        public ModernMenu()
        {
            SetCurrentValue(LinkGroupsProperty, new LinkGroupCollection());
            Loaded += (s, e) => Monta();
        }

        public LinkGroupCollection LinkGroups
        {
            get { return (LinkGroupCollection)GetValue(LinkGroupsProperty); }
            set { SetValue(LinkGroupsProperty, value); }
        }

        public Uri SelectedSource
        {
            get { return (Uri)GetValue(SelectedSourceProperty); }
            set { SetValue(SelectedSourceProperty, value); }
        }

        private void TrocaGrupos(LinkGroupCollection antigos, LinkGroupCollection novos)
        {
            if (antigos != null)
                antigos.CollectionChanged -= GruposAlterados;
            if (novos != null)
                novos.CollectionChanged += GruposAlterados;
            Monta();
        }

        private void GruposAlterados(object sender, NotifyCollectionChangedEventArgs e) => Monta();

        /// <summary>
        /// Unlike ModernUI's templated ModernMenu, which lists only the links of its selected
        /// group, this stub rebuilds its content in code on every change and shows every group with
        /// all its links at once.
        /// </summary>
        private void Monta()
        {
            var painel = new WrapPanel();
            foreach (LinkGroup grupo in LinkGroups ?? new LinkGroupCollection())
            {
                var coluna = new StackPanel { Margin = new Thickness(0, 0, 16, 4) };
                if (!string.IsNullOrEmpty(grupo.DisplayName))
                    coluna.Children.Add(new TextBlock { Text = grupo.DisplayName, FontWeight = FontWeights.Bold });
                foreach (Link link in grupo.Links)
                {
                    var hyperlink = new Hyperlink(new Run(link.DisplayName));
                    hyperlink.Click += (s, e) => Seleciona(link);
                    var texto = new TextBlock(hyperlink);
                    if (DefaultLinkNavigator.MesmaPagina(link.Source, SelectedSource))
                        texto.FontWeight = FontWeights.Bold;
                    coluna.Children.Add(texto);
                }
                painel.Children.Add(coluna);
            }
            Content = painel;
        }

        private void Seleciona(Link link)
        {
            SetCurrentValue(SelectedSourceProperty, link.Source);
            new DefaultLinkNavigator().Navigate(link.Source, this);
        }
    }
}
