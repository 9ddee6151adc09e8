// Stands in for ModernUI's BBCodeBlock (FirstFloor.ModernUI.Windows.Controls): a TextBlock that shows its
// BBCode text with [b], [u] and [url=/Pages/X.xaml#fragment|_top]text[/url] (a link to that page).
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using FirstFloor.ModernUI.Windows.Navigation;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class BBCodeBlock : TextBlock
    {
        /// <summary>
        /// Only [b], [u] and [url] are read here. Other tags such as [i], [color] or [size] stay in
        /// the text as typed, whereas ModernUI's BBCodeBlock applies them.
        /// </summary>
        internal static readonly Regex Marcas = new Regex(@"\[(/?)(b|u|url)(?:=([^\]]*))?\]", RegexOptions.IgnoreCase);

        public static readonly DependencyProperty BBCodeProperty = DependencyProperty.Register(
            nameof(BBCode), typeof(string), typeof(BBCodeBlock),
            new PropertyMetadata(null, (d, e) => ((BBCodeBlock)d).Monta((string)e.NewValue)));

        public string BBCode
        {
            get { return (string)GetValue(BBCodeProperty); }
            set { SetValue(BBCodeProperty, value); }
        }

        private void Monta(string texto)
        {
            Inlines.Clear();
            if (string.IsNullOrEmpty(texto))
                return;

            int negrito = 0, sublinhado = 0, inicio = 0;
            Hyperlink link = null;

            void Adiciona(string parte)
            {
                if (parte.Length == 0)
                    return;
                var run = new Run(parte);
                if (negrito > 0) run.FontWeight = FontWeights.Bold;
                if (sublinhado > 0) run.TextDecorations = System.Windows.TextDecorations.Underline;
                if (link != null) link.Inlines.Add(run); else Inlines.Add(run);
            }

            foreach (Match marca in Marcas.Matches(texto))
            {
                Adiciona(texto.Substring(inicio, marca.Index - inicio));
                inicio = marca.Index + marca.Length;
                int passo = marca.Groups[1].Value == "/" ? -1 : 1;
                switch (marca.Groups[2].Value.ToLowerInvariant())
                {
                    case "b": negrito = Math.Max(0, negrito + passo); break;
                    case "u": sublinhado = Math.Max(0, sublinhado + passo); break;
                    default:
                        link = null;
                        if (passo > 0)
                        {
                            var destino = new Uri(marca.Groups[3].Value, UriKind.RelativeOrAbsolute);
                            link = new Hyperlink();
                            link.Click += (s, e) => new DefaultLinkNavigator().Navigate(destino, this);
                            Inlines.Add(link);
                        }
                        break;
                }
            }
            Adiciona(texto.Substring(inicio));
        }
    }
}
