// Stands in for CodeReason.Reports (ReportDocument, ReportData): fills a FlowDocument template and writes it
// to an XPS document.
//
// Template convention (XamlData is a FlowDocument in the WPF presentation namespace):
// - a Run whose Tag is a name in ReportDocumentValues gets that value as its text;
// - a Table whose Tag is a DataTable's TableName gets one TableRow per DataRow appended in a new TableRowGroup,
//   one cell per DataColumn, in the DataTable's column order (the template writes the header row itself).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;

namespace CodeReason.Reports
{
    public class ReportData
    {
        public Dictionary<string, object> ReportDocumentValues { get; } = new Dictionary<string, object>();
        public List<DataTable> DataTables { get; } = new List<DataTable>();
    }

    public class ReportDocument
    {
        public string XamlData { get; set; }
        public string XamlImagePath { get; set; }

        public XpsDocument CreateXpsDocument(ReportData data)
        {
            FlowDocument documento;
            using (var xaml = new MemoryStream(Encoding.UTF8.GetBytes(XamlData)))
                documento = (FlowDocument)XamlReader.Load(xaml);

            List<object> elementos = Elementos(documento).ToList();
            foreach (Run run in elementos.OfType<Run>())
            {
                if (run.Tag is string nome && data.ReportDocumentValues.TryGetValue(nome, out object valor))
                    run.Text = Convert.ToString(valor);
            }
            foreach (Table tabela in elementos.OfType<Table>())
            {
                DataTable dados = data.DataTables.FirstOrDefault(t => Equals(t.TableName, tabela.Tag));
                if (dados == null)
                    continue;
                var linhas = new TableRowGroup();
                foreach (DataRow linha in dados.Rows)
                {
                    var tableRow = new TableRow();
                    foreach (object celula in linha.ItemArray)
                        tableRow.Cells.Add(new TableCell(new Paragraph(new Run(Convert.ToString(celula)))));
                    linhas.Rows.Add(tableRow);
                }
                tabela.RowGroups.Add(linhas);
            }

            if (double.IsNaN(documento.ColumnWidth)) documento.ColumnWidth = documento.PageWidth;
            DocumentPaginator paginas = ((IDocumentPaginatorSource)documento).DocumentPaginator;
            paginas.PageSize = new Size(documento.PageWidth, documento.PageHeight);

            string arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xps");
            var xps = new XpsDocument(arquivo, FileAccess.ReadWrite);
            XpsDocument.CreateXpsDocumentWriter(xps).Write(paginas);
            return xps;
        }

        private static IEnumerable<object> Elementos(DependencyObject pai)
        {
            foreach (object filho in LogicalTreeHelper.GetChildren(pai))
            {
                yield return filho;
                if (filho is DependencyObject objeto)
                    foreach (object neto in Elementos(objeto))
                        yield return neto;
            }
        }
    }
}
