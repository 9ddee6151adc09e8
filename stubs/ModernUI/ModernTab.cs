// Stands in for ModernUI's ModernTab (FirstFloor.ModernUI.Windows.Controls): a row of links over an inner
// ModernFrame showing the selected link's page. Without a selection the first link is shown.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernTab : ContentControl
    {
        public static readonly DependencyProperty LinksProperty = DependencyProperty.Register(
            nameof(Links), typeof(LinkCollection), typeof(ModernTab),
            new PropertyMetadata(null, (d, e) => ((ModernTab)d).lista.ItemsSource = (LinkCollection)e.NewValue));

        public static readonly DependencyProperty SelectedSourceProperty = DependencyProperty.Register(
            nameof(SelectedSource), typeof(Uri), typeof(ModernTab),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((ModernTab)d).MostraSelecionado()));

        private readonly ListBox lista;
        private readonly ModernFrame frame = new ModernFrame();

        public ModernTab()
        {
            var linha = new FrameworkElementFactory(typeof(StackPanel));
            linha.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            lista = new ListBox { DisplayMemberPath = nameof(Link.DisplayName), ItemsPanel = new ItemsPanelTemplate(linha) };
            lista.SelectionChanged += (s, e) =>
            {
                if (lista.SelectedItem is Link link && !DefaultLinkNavigator.MesmaPagina(link.Source, SelectedSource))
                    SetCurrentValue(SelectedSourceProperty, link.Source);
            };

            var painel = new DockPanel();
            DockPanel.SetDock(lista, Dock.Top);
            painel.Children.Add(lista);
            painel.Children.Add(frame);
            Content = painel;

            SetCurrentValue(LinksProperty, new LinkCollection());
            Loaded += (s, e) =>
            {
                if (SelectedSource == null && Links != null && Links.Count > 0)
                    SetCurrentValue(SelectedSourceProperty, Links[0].Source);
            };
        }

        public LinkCollection Links
        {
            get { return (LinkCollection)GetValue(LinksProperty); }
            set { SetValue(LinksProperty, value); }
        }

        public Uri SelectedSource
        {
            get { return (Uri)GetValue(SelectedSourceProperty); }
            set { SetValue(SelectedSourceProperty, value); }
        }

        private void MostraSelecionado()
        {
            lista.SelectedItem = Links?.FirstOrDefault(l => DefaultLinkNavigator.MesmaPagina(l.Source, SelectedSource));
            frame.Source = SelectedSource;
        }
    }
}
