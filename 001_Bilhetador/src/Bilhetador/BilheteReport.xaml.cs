/*
 * Builds a printable report window from a list of tickets. An embedded XAML template is loaded
 * into a ReportDocument, and the tickets are copied into a "Bilhetes" DataTable with a 1-based
 * index column. The report is rendered to XPS and handed to the document viewer, and the render
 * time is appended to the window title.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Reflection;
using CodeReason.Reports;
using System.IO;
using System.Data;
using ObroTia.Resources;
using ObroTia.Model;

namespace ObroTia
{

    public partial class Report : Window
    {

        public Report()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Returns true when the document was built and shown, and false after any exception, which
        /// is shown to the user as a message box with its type and stack trace instead of being
        /// rethrown.
        /// </summary>
        public bool criarDocumento(List<BilheteDisplayModel> bilhetes)
        {
            try
            {
                ReportDocument rep = new ReportDocument();
                Assembly thisExe = Assembly.GetExecutingAssembly();
                // The template is read from the assembly's manifest resources under this exact
                // name. If no resource has that name, the failure is caught below and the method
                // returns false.
                StreamReader textStreamReader = new StreamReader(thisExe.GetManifestResourceStream("ObroTia.Templates.SimpleReport.xaml"));
                rep.XamlData = textStreamReader.ReadToEnd();
                rep.XamlImagePath = "Templates\\";
                textStreamReader.Close();

                ReportData data = new ReportData();
                // PrintDate is a document-level value, separate from the table rows, so the
                // template can show it once.
                data.ReportDocumentValues.Add("PrintDate", DateTime.Now);



                // The table name and column captions are what the template uses to bind rows, so
                // renaming any of them here changes what the report can find. Every column is a
                // string, so values such as the index are stored as text.
                DataTable new_table = new DataTable("Bilhetes");
                new_table.Columns.Add("Indice", typeof(String));
                new_table.Columns.Add("Tipo", typeof(String));
                new_table.Columns.Add("Via", typeof(String));
                new_table.Columns.Add("Ramal", typeof(String));
                new_table.Columns.Add("Cat.", typeof(String));
                new_table.Columns.Add("No. Discado", typeof(String));
                new_table.Columns.Add("Cod. Part.", typeof(String));
                new_table.Columns.Add("Inicio", typeof(String));
                new_table.Columns.Add("Duração", typeof(String));
                new_table.Columns.Add("Data", typeof(String));
                
                for (int i = 0; i < bilhetes.Count; i++) {
                    // Values are given in the same order as the columns above; the index is i + 1,
                    // so the first ticket shows as 1.
                    new_table.Rows.Add(new Object[] { 
                                i+1,
                                bilhetes[i].tipo,
                                bilhetes[i].via,
                                bilhetes[i].ramal,
                                bilhetes[i].categoria,
                                bilhetes[i].num_discado,
                                bilhetes[i].cod_particular,
                                bilhetes[i].inicio,
                                bilhetes[i].duracao,
                                bilhetes[i].data
                    });
                }
                data.DataTables.Add(new_table);

                // The timer starts just before rendering, so only XPS creation is measured, not
                // the table building.
                DateTime date_temp = DateTime.Now;
                var my_document = rep.CreateXpsDocument(data);
                this.documentViewer.Document = my_document.GetFixedDocumentSequence();
                // The title grows on every successful call, so calling twice on the same window
                // adds the suffix twice.
                this.Title += " - gerado em " + (DateTime.Now - date_temp).TotalMilliseconds + "ms";

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\r\n\r\n" + e.GetType() + "\r\n" + e.StackTrace, e.GetType().ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return false;
        }
    }
}
