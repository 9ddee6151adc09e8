/*
 * Drives the call-record screen. It holds the filter, sort and paging state that every query
 * reads, loads one page of records through USQLite, and exposes commands for filtering, paging,
 * sorting, deleting, CSV export, printing and connecting to the exchange over a serial port. Most
 * commands show the loading overlay, run UpdateTabela or a bulk query inside Task.Run, and hide
 * the overlay when the await returns. UpdateTabela, getBilhetes and the delete all pass the same
 * filter fields, so the visible page, the export, the printout and the deletion act on the same
 * record set. The serial port and its name are static and shared by every instance.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Media;
using System.Threading.Tasks;
using System.Windows.Shapes;

namespace ObroTia.ViewModel
{
    public class BilhetesViewModel : ViewModelBase
    {
        #region Private
        /// <summary>
        /// Static, so one port object serves all instances; the finalizer and the disconnect path
        /// both close and dispose this same object.
        /// </summary>
        private static SerialPort serialPort1 = new SerialPort();
        /// <summary>
        /// Set only when a matching COM port is found and never cleared, so it keeps the last name
        /// found for the rest of the run.
        /// </summary>
        private static string porta = "";

        /// <summary>
        /// Holds the whole ORDER BY clause, which is handed unchanged to the USQLite queries;
        /// OrdenacaoTabelaExec builds it.
        /// </summary>
        private string _filtroOrdenacao;
        private string _atualizaValores;
        private BilheteModel _bilhete;
        private List<BilheteDisplayModel> _Bilhetes;
        private string _txtConectadoDesconectado;
        private int _quantidadeRegistros;
        private int _numero_pagina;
        private int _registros_inicio;
        private int _registros_fim;
        private int _total_paginas;
        private int _total_registros;
        private string _tipoFiltro;
        private string _viaFiltro;
        private string _ramalFiltro;
        private string _discadoFiltro;
        private string _duracaoFiltro;
        /// <summary>
        /// -1 means no code is selected; queries receive the string form, so "-1" in that case.
        /// </summary>
        private int _codPartFiltro;
        private string _codPartFiltroText;
        private string _inicioFiltroText;
        private string _fimFiltroText;
        /// <summary>
        /// Date bounds in "year-MM-DD hh:mm:ss" form, built by the inicioFiltro and fimFiltro
        /// setters and passed to every query; null until a date is chosen and after
        /// RedefinirFiltros.
        /// </summary>
        private string inicioFiltroFormatado;
        private string _inicioFiltro;
        private string fimFiltroFormatado;
        private string _fimFiltro;
        private List<ComboDescObject> _tipoOpcoes;
        private List<ComboDescObject> _viaOpcoes;
        private List<ComboDescObject> _quantidadesRegistrosOpcoes;
        private List<ComboDescObject> _codPartOpcoes;
        #endregion

        #region Construtor
        /// <summary>
        /// Wires each parameterless command to its Exec method with a CanExecute that always
        /// returns true, and OrdenacaoTabela with no CanExecute. It then fills the combo option
        /// lists and sets the starting filters.
        /// </summary>
        public BilhetesViewModel()
        {
            #region ConectaDesconecta
            ConectaDesconecta = new RelayCommand(() =>
            {
                ConectaDesconectaExec();
            }, () =>
            {
                return true;
            });
            #endregion

            #region ExecutarConsulta
            ResultadosFiltrados = new RelayCommand(() =>
            {
                ResultadosFiltradosExec();
            }, () =>
            {
                return true;
            });
            #endregion

            #region RedefinirFiltros
            RedefinirFiltros = new RelayCommand(() =>
            {
                RedefinirFiltrosExec();
            }, () =>
            {
                return true;
            });
            #endregion

            #region Excluir
            ExcluirBilhetes = new RelayCommand(() =>
            {
                ExcluirBilhetesExec();
            }, () =>
            {
                return true;
            });
            #endregion

            #region Exportar
            ExportaBilhetes = new RelayCommand(() =>
            {
                ExportaBilhetesExec();
            }, () =>
            {
                return true;
            });
            #endregion

            #region Imprimir
            ImprimeBilhetes = new RelayCommand(() =>
            {
                ImprimeBilhetesExec();
            }, () =>
            {
                return true;
            });
            #endregion

            #region PaginaMais
            PaginaMais = new RelayCommand(() =>
            {
                PaginaMaisExec();
            }, () =>
            {
                return true;
            });
            #endregion

            #region PaginaMenos
            PaginaMenos = new RelayCommand(() =>
            {
                PaginaMenosExec();
            }, () =>
            {
                return true;
            });
            #endregion

            #region OrdernacaoTabela
            // The command parameter is the column name to sort by.
            OrdenacaoTabela = new RelayCommand<object>((campo) =>
            {
                OrdenacaoTabelaExec(campo);
            });
            #endregion

            // Starting caption; atualizarBotoesConexao later switches it between "_Conectar" and
            // "_Desconectar".
            txtConectadoDesconectado = "Conectar";
            tipoOpcoes = new List<ComboDescObject>();
            tipoOpcoes.Add(new ComboDescObject(0, "Todas"));
            tipoOpcoes.Add(new ComboDescObject(1, "Entrante"));
            tipoOpcoes.Add(new ComboDescObject(2, "Sainte"));
            viaOpcoes = new List<ComboDescObject>();
            viaOpcoes.Add(new ComboDescObject(0, "Todas"));
            viaOpcoes.Add(new ComboDescObject(1, "01"));
            viaOpcoes.Add(new ComboDescObject(2, "02"));
            viaOpcoes.Add(new ComboDescObject(3, "03"));
            viaOpcoes.Add(new ComboDescObject(4, "04"));
            quantidadesRegistrosOpcoes = new List<ComboDescObject>();
            quantidadesRegistrosOpcoes.Add(new ComboDescObject(10, "10 registros"));
            quantidadesRegistrosOpcoes.Add(new ComboDescObject(25, "25 registros"));
            quantidadesRegistrosOpcoes.Add(new ComboDescObject(50, "50 registros"));
            quantidadesRegistrosOpcoes.Add(new ComboDescObject(100, "100 registros"));
            codPartOpcoes = new List<ComboDescObject>();
            codPartOpcoes.Add(new ComboDescObject(-1, "Nenhum"));
            // Adds codes 0 to 39 shown as "00" to "39" after the -1 "Nenhum" entry, 41 entries in
            // all.
            for (int i = 0; i < 40; i++)
                codPartOpcoes.Add(new ComboDescObject(i, i.ToString("00")));

            duracaoFiltro = "";
            codPartFiltro = -1;
            tipoFiltro = "Todas";
            viaFiltro = "Todas";
            // Assigning this runs UpdateTabela at once on this thread while quantidadeRegistros is
            // still 0. The next line resets the page to 1 and reloads in the background with 10
            // rows per page, so the first full page comes from that second load.
            filtroOrdenacao = "ORDER BY data_asterisk_style DESC";
            quantidadeRegistros = 10;
            numero_pagina = 1;
        }

        /// <summary>
        /// Finalizing any one instance closes and disposes the shared static port, whether or not
        /// other instances still exist.
        /// </summary>
        ~BilhetesViewModel()
        {
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
                serialPort1.Dispose();
            }
        }
        #endregion

        #region PaginaMais
        public RelayCommand PaginaMais { get; private set; }

        /// <summary>
        /// Stops on the last page. On an empty result total_paginas is 0, so this check also blocks
        /// paging. Example: 25 matches at 10 per page give 3 pages, and on page 3 this returns
        /// without a query.
        /// </summary>
        public async void PaginaMaisExec()
        {
            if (numero_pagina >= total_paginas)
                return;
            numero_pagina++;
            ConfigurationManager.telaLoading(true);
            await Task.Run(() =>
            {
                UpdateTabela();
            });
            ConfigurationManager.telaLoading(false);
        }
        #endregion

        #region PaginaMenos
        public RelayCommand PaginaMenos { get; private set; }

        /// <summary>
        /// Only page 1 is guarded; the page number drops before the background reload reads it as
        /// the offset.
        /// </summary>
        public async void PaginaMenosExec()
        {
            if (numero_pagina == 1)
                return;
            numero_pagina--;
            ConfigurationManager.telaLoading(true);
            await Task.Run(() =>
            {
                UpdateTabela();
            });
            ConfigurationManager.telaLoading(false);
        }
        #endregion

        #region ConectaDesconecta
        public RelayCommand ConectaDesconecta { get; private set; }

        /// <summary>
        /// Toggles the connection, then reloads the current page synchronously on the UI thread,
        /// without the loading overlay.
        /// </summary>
        public void ConectaDesconectaExec()
        {
            conectar_desconectar();
            UpdateTabela();
        }
        #endregion

        #region ResultadosFiltrados
        public RelayCommand ResultadosFiltrados { get; private set; }
        /// <summary>
        /// Exibe somente as informações que correspondem aos filtros selecionados.
        /// </summary>
        public async void ResultadosFiltradosExec()
        {
            // Goes back to page 1 because the new filters can give fewer pages than the current
            // page number.
            numero_pagina = 1;
            ConfigurationManager.telaLoading(true);
            await Task.Run(() =>
            {
                UpdateTabela();
            });
            ConfigurationManager.telaLoading(false);
        }
        #endregion

        #region Excluir
        public RelayCommand ExcluirBilhetes { get; private set; }

        /// <summary>
        /// Deletes every record that matches the current filters, not just the visible page, and
        /// only after the user confirms. The delete and the reload run in the same worker task, so
        /// the table already reflects the deletion when the overlay goes away.
        /// </summary>
        public async void ExcluirBilhetesExec()
        {
            if (ModernDialog.ShowMessage("Tem certeza que deseja excluir estes bilhetes?\nEsta ação não poderá ser desfeita", "Alerta", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                numero_pagina = 1;
                ConfigurationManager.telaLoading(true);
                await Task.Run(() =>
                {
                    BilheteModel.deleteFiltered(tipoFiltro, viaFiltro, ramalFiltro, discadoFiltro, codPartFiltro.ToString(), duracaoFiltro, inicioFiltroFormatado, fimFiltroFormatado);
                    UpdateTabela();
                });
                ConfigurationManager.telaLoading(false);
                // Runs after the await, once both the delete and the reload have finished.
                Utils.growlNotifications.AddNotification(new Notification { Title = "Sucesso", Message = "Bilhetes excluídos." });
            }
        }
        #endregion

        #region OrdenacaoTabela
        public RelayCommand<object> OrdenacaoTabela { get; private set; }

        /// <summary>
        /// Flips direction on each call based only on whether the current clause contains "DESC",
        /// not on which column was sorted before. Example: from "ORDER BY data_asterisk_style
        /// DESC", a click on column X gives "ORDER BY X ASC", and a following click on column Y
        /// gives "ORDER BY Y DESC". The assignment fires the filtroOrdenacao setter, which reloads
        /// inside the worker task; the page number is kept.
        /// </summary>
        public async void OrdenacaoTabelaExec(object campo)
        {
            ConfigurationManager.telaLoading(true);
            await Task.Run(() =>
                filtroOrdenacao = "ORDER BY " + campo.ToString() + (filtroOrdenacao.Contains("DESC") ? " ASC" : " DESC")
            );
            ConfigurationManager.telaLoading(false);
        }
        #endregion

        #region RedefinirFiltros
        public RelayCommand RedefinirFiltros { get; private set; }

        /// <summary>
        /// Clears every filter and reloads. The page number, page size and sort order are left as
        /// they are.
        /// </summary>
        public async void RedefinirFiltrosExec()
        {
            ramalFiltro = "";
            discadoFiltro = "";
            // The setter also resets codPartFiltroText to "Nenhum".
            codPartFiltro = -1;
            tipoFiltro = "Todas";
            viaFiltro = "Todas";
            duracaoFiltro = "";
            inicioFiltro = null;
            fimFiltro = null;
            // The date setters skip formatting on null and keep the old formatted bounds, so these
            // are cleared explicitly here.
            inicioFiltroFormatado = null;
            fimFiltroFormatado = null;
            ConfigurationManager.telaLoading(true);
            await Task.Run(() => {
                UpdateTabela();
            });
            ConfigurationManager.telaLoading(false);
        }
        #endregion

        #region Exportar
        #region Exportar CSV
        public RelayCommand ExportaBilhetes { get; private set; }

        /// <summary>
        /// Builds the CSV from all matching rows, with no paging, on a worker thread before the
        /// save dialog opens. The overlay stays up while the dialog is shown and is hidden whether
        /// or not a file is chosen. Cancelling writes nothing.
        /// </summary>
        public async void ExportaBilhetesExec()
        {
            ConfigurationManager.telaLoading(true);
            string CSVFile = await Task.Run(() =>
            {
                return Utils.CreateCSVFile(getBilhetes());
            });
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.Filter = "Arquivo CSV (*.csv)|*.csv";
            sfd.FilterIndex = 1;
            if (sfd.ShowDialog() == true)
            {
                // Overwrites any existing file, since append is false, and writes UTF-8 with a
                // byte-order mark.
                System.IO.StreamWriter file = new System.IO.StreamWriter(sfd.FileName, false, Encoding.UTF8);
                file.Write(CSVFile);
                file.Close();
                Utils.growlNotifications.AddNotification(new Notification { Title = "Sucesso", Message = "Arquivo .csv [u][b]" + sfd.FileName + "[/b][/u] exportado." });
            }
            ConfigurationManager.telaLoading(false);
        }
        #endregion
        #endregion

        #region Imprimir
        public RelayCommand ImprimeBilhetes { get; private set; }

        /// <summary>
        /// Loads all matching rows on a worker thread. Above 1000 rows the user must confirm. The
        /// overlay is hidden before the report opens. The result of criarDocumento decides between
        /// showing the report modally and closing it.
        /// </summary>
        public async void ImprimeBilhetesExec()
        {
            ConfigurationManager.telaLoading(true);
            var bilhetesLista = await Task.Run(() =>
            {
                return getBilhetes();
            });
            bool imprime = true;
            if (bilhetesLista.Count() > 1000)
                imprime = ModernDialog.ShowMessage("Este processo poderá levar alguns minutos. Deseja continuar?", "Alerta", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
            ConfigurationManager.telaLoading(false);
            if (imprime)
            {
                Report report = new Report();
                if (report.criarDocumento(bilhetesLista))
                    report.ShowDialog();
                else
                    report.Close();
            }
        }
        #endregion

        #region conectar_desconectar
        /// <summary>
        /// Chooses the connect or disconnect path from serialPort1.IsOpen. Connecting configures
        /// 9600 baud, 8 data bits, no parity, one stop bit, no handshake, and RTS and DTR on, then
        /// opens the port. If open fails, the message is shown and the indicator goes to offline.
        /// Disconnecting closes and disposes the port.
        /// </summary>
        private void conectar_desconectar()
        {
            if (!serialPort1.IsOpen)
            {
                foreach (COMPortInfo cOMPortInfo in COMPortInfo.GetCOMPortsInfo())
                {
                    // Only the first match is taken, because of the break. A port whose
                    // description also contains "Logger" is skipped.
                    if (cOMPortInfo.Description.Contains("Modulare+/Conecta+") && !cOMPortInfo.Description.Contains("Logger"))
                    {
                        porta = cOMPortInfo.Name;
                        serialPort1.PortName = porta;
                        break;
                    }
                }
                // Reached only while no port has matched during this run, since porta is never
                // reset.
                if (porta == "")
                {
                    atualizarBotoesConexao(false);
                    ModernDialog.ShowMessage("Verifique o cabo de conexão", "Alerta", MessageBoxButton.OK);
                }
                else
                {
                    try
                    {
                        // Attached each time this branch runs. The handler body is empty.
                        serialPort1.DataReceived += new SerialDataReceivedEventHandler(serialPort1_DataReceived);
                        serialPort1.BaudRate = 9600;
                        serialPort1.Parity = Parity.None;
                        serialPort1.StopBits = StopBits.One;
                        serialPort1.DataBits = 8;
                        serialPort1.Handshake = Handshake.None;
                        serialPort1.RtsEnable = true;
                        serialPort1.DtrEnable = true;
                        serialPort1.Open();
                        atualizarBotoesConexao(true);
                        // Replaces the "_Desconectar" caption that atualizarBotoesConexao set just
                        // before.
                        txtConectadoDesconectado = "Desconectar";
                        Utils.growlNotifications.AddNotification(new Notification { Title = "Info", Message = "Central Conectada." });
                    }
                    catch (Exception ex)
                    {
                        atualizarBotoesConexao(false);
                        serialPort1.Close();
                        ModernDialog.ShowMessage(ex.Message, "Erro", MessageBoxButton.OK);
                    }
                }
            }
            else
            {
                try
                {
                    // Any exception is swallowed. In that case the indicator update and the
                    // notification that follow are skipped.
                    serialPort1.Close();
                    serialPort1.Dispose();
                    atualizarBotoesConexao(false);
                    Utils.growlNotifications.AddNotification(new Notification { Title = "Info", Message = "Central Desconectada." });
                }
                catch (Exception) { }
            }
        }
        #endregion

        #region atualizarBotoesConexao
        /// <summary>
        /// Finds the status rectangle and the model label by name in the main window. It sets them
        /// to green and "Conectado" or to red and "Desconectado", and updates the button caption.
        /// These are WPF elements, so this must run on the UI thread.
        /// </summary>
        private void atualizarBotoesConexao(bool conectado)
        {
            Rectangle icone = Utils.FindChild<Rectangle>(Application.Current.MainWindow, "iconeOnlineOffline");
            icone.Fill = conectado ? Brushes.Green : Brushes.Red;
            icone.ToolTip = conectado ? "Central Conectada" : "Central Desconectada";
            Utils.FindChild<TextBlock>(Application.Current.MainWindow, "lblModeloCentral").Text = conectado ? "Conectado" : "Desconectado";
            txtConectadoDesconectado = conectado ? "_Desconectar" : "_Conectar";
        }
        #endregion

        #region serialPort1_DataReceived
        /// <summary>
        /// SerialPort raises this on a secondary thread when bytes arrive. The body is empty, so
        /// incoming bytes are not read here.
        /// </summary>
        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
        }
        #endregion

        #region AtualizaValores
        /// <summary>
        /// Acts as a trigger. Any assignment starts consultar_novos_bilhetes, whatever the value,
        /// and the value is not stored.
        /// </summary>
        public string atualizaValores
        {
            get { return _atualizaValores; }
            set
            {
                consultar_novos_bilhetes();
            }
        }
        #endregion

        #region consultar_novos_bilhetes
        /// <summary>
        /// Shows a status text and runs ConfigurationManager.LerBilhetes on a worker thread. Its
        /// returned count produces a notification when above zero. After the await, control is back
        /// on the UI thread, so UpdateTabela runs there and the label is cleared.
        /// </summary>
        private async void consultar_novos_bilhetes()
        {
            var lblModeloCentral = Utils.FindChild<TextBlock>(Application.Current.MainWindow, "lblModeloCentral");
            lblModeloCentral.Text = "Consultando PABX...";
            var novasLigacoes = await Task.Run(() =>
            {
                return ConfigurationManager.LerBilhetes();
            });
            if (novasLigacoes > 0)
            {
                string mensagem = string.Format("{0} novos bilhetes.", novasLigacoes);
                Utils.growlNotifications.AddNotification(new Notification { Title = "Info", Message = mensagem });
            }
            UpdateTabela();
            lblModeloCentral.Text = "";
        }
        #endregion

        #region UpdateTabela
        /// <summary>
        /// Loads the current page with limit quantidadeRegistros and offset (numero_pagina - 1) *
        /// quantidadeRegistros. Only when that page has rows does it count all matches for the
        /// paging figures; an empty page sets them all to 0. Example: page 3 at 25 per page is
        /// offset 50, and with 53 matches the figures are 3 pages, start 51 and end 53. It is
        /// called both on the UI thread and inside Task.Run.
        /// </summary>
        private void UpdateTabela()
        {
            Bilhetes = USQLite.GetBilhetesFiltered(tipoFiltro, viaFiltro, ramalFiltro, discadoFiltro, codPartFiltro.ToString(), duracaoFiltro, inicioFiltroFormatado, fimFiltroFormatado, filtroOrdenacao, quantidadeRegistros, (numero_pagina - 1) * quantidadeRegistros);
            if (Bilhetes.Count() > 0)
            {
                total_registros = USQLite.GetAllBilhetesCount(tipoFiltro, viaFiltro, ramalFiltro, discadoFiltro, codPartFiltro.ToString(), duracaoFiltro, inicioFiltroFormatado, fimFiltroFormatado, filtroOrdenacao);
                // Integer ceiling division: adding quantidadeRegistros - 1 rounds up, so 50 rows
                // at 25 per page give 2 pages and 51 rows give 3.
                total_paginas = (total_registros + quantidadeRegistros - 1) / quantidadeRegistros;
                registros_inicio = ((numero_pagina - 1) * quantidadeRegistros) + 1;
                int registros_fim_temp = registros_inicio + quantidadeRegistros - 1;
                // Caps the last shown number at the total on a final page that is only partly
                // filled, for example 75 capped to 53.
                registros_fim = (registros_fim_temp) > total_registros ? total_registros : registros_fim_temp;
            }
            else
            {
                total_registros = 0;
                total_paginas = 0;
                registros_inicio = 0;
                registros_fim = 0;
            }
        }
        #endregion

        #region Propriedades
        public BilheteModel bilhete
        {
            get { return _bilhete; }
            set
            {
                _bilhete = value;
                RaisePropertyChanged("bilhete");
            }
        }

        public List<BilheteDisplayModel> Bilhetes
        {
            get { return _Bilhetes; }
            set
            {
                _Bilhetes = value;
                RaisePropertyChanged("Bilhetes");
            }
        }

        /// <summary>
        /// Uses the same filters and sort as UpdateTabela but no limit or offset, so export and
        /// print cover every matching row.
        /// </summary>
        public List<BilheteDisplayModel> getBilhetes()
        {
            return USQLite.GetAllBilhetesFiltered(tipoFiltro, viaFiltro, ramalFiltro, discadoFiltro, codPartFiltro.ToString(), duracaoFiltro, inicioFiltroFormatado, fimFiltroFormatado, filtroOrdenacao);
        }

        public string txtConectadoDesconectado
        {
            get { return _txtConectadoDesconectado; }
            set
            {
                _txtConectadoDesconectado = value;
                RaisePropertyChanged("txtConectadoDesconectado");
            }
        }

        /// <summary>
        /// Hands off to an async helper and returns before the reload finishes.
        /// </summary>
        public int quantidadeRegistros
        {
            get { return _quantidadeRegistros; }
            set
            {
                set_asyncquantidadeRegistros(value);
            }
        }

        /// <summary>
        /// Stores the new page size and returns to page 1 so the offset stays inside the results.
        /// It then reloads on a worker thread under the loading overlay.
        /// </summary>
        private async void set_asyncquantidadeRegistros(int value)
        {
            _quantidadeRegistros = value;
            RaisePropertyChanged("quantidadeRegistros");
            numero_pagina = 1;
            ConfigurationManager.telaLoading(true);
            await Task.Run(() =>
            {
                UpdateTabela();
            });
            ConfigurationManager.telaLoading(false);
        }

        public int numero_pagina
        {
            get { return _numero_pagina; }
            set
            {
                _numero_pagina = value;
                RaisePropertyChanged("numero_pagina");

            }
        }

        public int registros_inicio
        {
            get { return _registros_inicio; }
            set
            {
                _registros_inicio = value;
                RaisePropertyChanged("registros_inicio");
            }
        }

        public int registros_fim
        {
            get { return _registros_fim; }
            set
            {
                _registros_fim = value;
                RaisePropertyChanged("registros_fim");
            }
        }

        public int total_paginas
        {
            get { return _total_paginas; }
            set
            {
                _total_paginas = value;
                RaisePropertyChanged("total_paginas");
            }
        }

        public int total_registros
        {
            get { return _total_registros; }
            set
            {
                _total_registros = value;
                RaisePropertyChanged("total_registros");
            }
        }

        /// <summary>
        /// This and the other plain filter setters only store and notify. The table reloads only
        /// when ResultadosFiltrados, RedefinirFiltros or a paging command runs.
        /// </summary>
        public string tipoFiltro
        {
            get { return _tipoFiltro; }
            set
            {
                _tipoFiltro = value;
                RaisePropertyChanged("tipoFiltro");
            }
        }

        public string viaFiltro
        {
            get { return _viaFiltro; }
            set
            {
                _viaFiltro = value;
                RaisePropertyChanged("viaFiltro");
            }
        }

        /// <summary>
        /// Unlike the plain filters, assigning this reloads the table at once on the calling
        /// thread, before the change notification. OrdenacaoTabelaExec depends on this for its
        /// refresh.
        /// </summary>
        public string filtroOrdenacao
        {
            get { return _filtroOrdenacao; }
            set
            {
                _filtroOrdenacao = value;
                UpdateTabela();
                RaisePropertyChanged("filtroOrdenacao");
            }
        }

        public string ramalFiltro
        {
            get { return _ramalFiltro; }
            set
            {
                _ramalFiltro = value;
                RaisePropertyChanged("ramalFiltro");
            }
        }

        public string discadoFiltro
        {
            get { return _discadoFiltro; }
            set
            {
                _discadoFiltro = value;
                RaisePropertyChanged("discadoFiltro");
            }
        }

        public string duracaoFiltro
        {
            get { return _duracaoFiltro; }
            set
            {
                _duracaoFiltro = value;
                RaisePropertyChanged("duracaoFiltro");
            }
        }

        /// <summary>
        /// Keeps the display text in step on every assignment: -1 shows "Nenhum" and other codes
        /// show two digits, so 7 shows "07".
        /// </summary>
        public int codPartFiltro
        {
            get { return _codPartFiltro; }
            set
            {
                _codPartFiltro = value;
                codPartFiltroText = _codPartFiltro == -1 ? "Nenhum" : _codPartFiltro.ToString("00");
                RaisePropertyChanged("codPartFiltro");
            }
        }

        public string codPartFiltroText
        {
            get { return _codPartFiltroText; }
            set
            {
                _codPartFiltroText = value;
                RaisePropertyChanged("codPartFiltroText");
            }
        }

        public string inicioFiltroText
        {
            get { return _inicioFiltroText; }
            set
            {
                _inicioFiltroText = value;
                RaisePropertyChanged("inicioFiltroText");
            }
        }

        public string fimFiltroText
        {
            get { return _fimFiltroText; }
            set
            {
                _fimFiltroText = value;
                RaisePropertyChanged("fimFiltroText");
            }
        }

        /// <summary>
        /// Expects a string whose first space-separated token is month/day/year. From it the setter
        /// builds inicioFiltroFormatado as "year-MM-DD 00:00:00" and the display text as
        /// "DD/MM/year". Example: a first token of "3/7/YYYY" gives "YYYY-03-07 00:00:00" and
        /// "07/03/YYYY". A token without three numeric parts throws from the indexing or from
        /// Int16.Parse. On null, the text becomes null and the formatted bound keeps its old value.
        /// </summary>
        public string inicioFiltro
        {
            get { return _inicioFiltro; }
            set
            {
                _inicioFiltro = value;
                inicioFiltroText = value;
                if (_inicioFiltro != null)
                {
                    string[] datastring = _inicioFiltro.Split(' ')[0].Split('/');
                    inicioFiltroFormatado = Int16.Parse(datastring[2]) + "-" + Int16.Parse(datastring[0]).ToString("00") + "-" + Int16.Parse(datastring[1]).ToString("00") + " 00:00:00";
                    inicioFiltroText = Int16.Parse(datastring[1]).ToString("00") + "/" + Int16.Parse(datastring[0]).ToString("00") + "/" + datastring[2];
                }
                RaisePropertyChanged("inicioFiltro");
            }
        }

        /// <summary>
        /// Parses the same way as inicioFiltro, but sets the time to 23:59:59, so the upper bound
        /// reaches the end of the chosen day.
        /// </summary>
        public string fimFiltro
        {
            get { return _fimFiltro; }
            set
            {
                _fimFiltro = value;
                fimFiltroText = value;
                if (_fimFiltro != null)
                {
                    string[] datastring = _fimFiltro.Split(' ')[0].Split('/');
                    fimFiltroFormatado = Int16.Parse(datastring[2]) + "-" + Int16.Parse(datastring[0]).ToString("00") + "-" + Int16.Parse(datastring[1]).ToString("00") + " 23:59:59";
                    fimFiltroText = Int16.Parse(datastring[1]).ToString("00") + "/" + Int16.Parse(datastring[0]).ToString("00") + "/" + datastring[2];
                }
                RaisePropertyChanged("fimFiltro");
            }
        }

        /// <summary>
        /// The option lists raise no change notification. They are filled once in the constructor,
        /// and replacing a list later would not notify the view.
        /// </summary>
        public List<ComboDescObject> tipoOpcoes
        {
            get { return _tipoOpcoes; }
            set { _tipoOpcoes = value; }
        }
        public List<ComboDescObject> viaOpcoes
        {
            get { return _viaOpcoes; }
            set { _viaOpcoes = value; }
        }
        public List<ComboDescObject> quantidadesRegistrosOpcoes
        {
            get { return _quantidadesRegistrosOpcoes; }
            set { _quantidadesRegistrosOpcoes = value; }
        }
        public List<ComboDescObject> codPartOpcoes
        {
            get { return _codPartOpcoes; }
            set { _codPartOpcoes = value; }
        }
        #endregion
    }
}
