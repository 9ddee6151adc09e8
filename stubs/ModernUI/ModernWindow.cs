// Stands in for ModernUI's ModernWindow, ModernDialog and ModernButton (FirstFloor.ModernUI.Windows.Controls).
// ModernWindow has no template of its own: the window's XAML lays out its menu (ModernMenu) and its frame
// (ModernFrame, whose Source may be bound to ContentSource).
using System;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Presentation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernWindow : Window
    {
        public static readonly DependencyProperty MenuLinkGroupsProperty = DependencyProperty.Register(
            nameof(MenuLinkGroups), typeof(LinkGroupCollection), typeof(ModernWindow));

        public static readonly DependencyProperty ContentSourceProperty = DependencyProperty.Register(
            nameof(ContentSource), typeof(Uri), typeof(ModernWindow),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ModernWindow()
        {
            SetCurrentValue(MenuLinkGroupsProperty, new LinkGroupCollection());
        }

        public LinkGroupCollection MenuLinkGroups
        {
            get { return (LinkGroupCollection)GetValue(MenuLinkGroupsProperty); }
            set { SetValue(MenuLinkGroupsProperty, value); }
        }

        public Uri ContentSource
        {
            get { return (Uri)GetValue(ContentSourceProperty); }
            set { SetValue(ContentSourceProperty, value); }
        }
    }

    public class ModernDialog : ModernWindow
    {
        // A plain modal message box; BBCode tags in the text are dropped.
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button, Window owner = null)
        {
            string mensagem = BBCodeBlock.Marcas.Replace(text ?? string.Empty, string.Empty);
            return MessageBox.Show(mensagem, title, button);
        }
    }

    public class ModernButton : Button
    {
    }
}
