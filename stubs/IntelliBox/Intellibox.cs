// Stands in for IntelliBox (FeserWard.Controls): a search box. As the user types, the DataProvider's results
// are listed under the box; clicking one (or Enter for the first) sets SelectedItem.
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace FeserWard.Controls
{
    public interface IIntelliboxResultsProvider
    {
        IEnumerable DoSearch(string searchTerm, int maxResults, object extraInfo);
    }

    public class Intellibox : UserControl
    {
        private const int MaximoResultados = 20;

        public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register(
            nameof(DataProvider), typeof(IIntelliboxResultsProvider), typeof(Intellibox));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(Intellibox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly TextBox caixa = new TextBox();
        private readonly ListBox resultados = new ListBox { MaxHeight = 300 };
        private readonly Popup lista;

        public Intellibox()
        {
            lista = new Popup { PlacementTarget = caixa, Placement = PlacementMode.Bottom, StaysOpen = false, Child = resultados };
            caixa.TextChanged += (s, e) => Busca();
            caixa.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter && resultados.Items.Count > 0)
                    Escolhe(resultados.Items[0]);
            };
            resultados.MouseLeftButtonUp += (s, e) =>
            {
                if (resultados.SelectedItem != null)
                    Escolhe(resultados.SelectedItem);
            };
            var painel = new Grid();
            painel.Children.Add(caixa);
            painel.Children.Add(lista);
            Content = painel;
        }

        public IIntelliboxResultsProvider DataProvider
        {
            get { return (IIntelliboxResultsProvider)GetValue(DataProviderProperty); }
            set { SetValue(DataProviderProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private void Busca()
        {
            string termo = caixa.Text;
            object[] itens = string.IsNullOrWhiteSpace(termo) || DataProvider == null
                ? new object[0]
                : (DataProvider.DoSearch(termo, MaximoResultados, null) ?? new object[0]).Cast<object>().Take(MaximoResultados).ToArray();
            resultados.ItemsSource = itens;
            lista.IsOpen = itens.Length > 0;
        }

        private void Escolhe(object item)
        {
            lista.IsOpen = false;
            caixa.Text = string.Empty;
            // Cleared first so that choosing the same item again still reaches the binding.
            SetCurrentValue(SelectedItemProperty, null);
            SetCurrentValue(SelectedItemProperty, item);
        }
    }
}
