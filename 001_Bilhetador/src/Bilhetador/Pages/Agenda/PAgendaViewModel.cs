/*
 * View model for a paged, filterable contact list backed by USQLite. Commands open modal add and
 * edit dialogs that share one registroEdit record. After validation, inserts, updates and deletes
 * refresh the current page. Setting filtro or quantidadeRegistros resets to page 1 and reloads
 * through UpdateTabela. UpdateTabela computes page counts and the shown range from a second,
 * unpaged query.
 */
using System;
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using ObroTia.Resources;
using ObroTia.Model;
using System.Linq;
using System.Windows;
using ObroTia.Pages.Agenda;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;

namespace ObroTia.ViewModel
{

    public class AgendaViewModel : ViewModelBase
    {

        /// <summary>
        /// Commands are created first so the view can bind to them. Assigning quantidadeRegistros
        /// then runs its setter, which sets page 1 and performs the first load while filtro is
        /// still null.
        /// </summary>
        public AgendaViewModel()
        {
            AbreAdicionarEntrada = new RelayCommand(
            () => AbreAdicionarEntradaExec(),
            () => true);
            CancelarModal = new RelayCommand(
            () => CancelarModalExec(),
            () => true);
            AdicionaEntrada = new RelayCommand(
            () => AdicionaEntradaExec(),
            () => true);
            ExcluirEntrada = new RelayCommand<Object>(
            (indice) => ExcluirEntradaExec(indice));
            EditarEntrada = new RelayCommand<Object>(
            (indice) => EditarEntradaExec(indice));
            EditaEntrada = new RelayCommand(
            () => EditaEntradaExec(),
            () => true);
            PaginaMais = new RelayCommand(
            () => PaginaMaisExec(),
            () => true);
            PaginaMenos = new RelayCommand(
            () => PaginaMenosExec(),
            () => true);
            quantidadesRegistrosOpcoes = new List<ComboDescObject>();
            quantidadesRegistrosOpcoes.Add(new ComboDescObject(10, "10 registros"));
            quantidadesRegistrosOpcoes.Add(new ComboDescObject(25, "25 registros"));
            quantidadesRegistrosOpcoes.Add(new ComboDescObject(50, "50 registros"));
            quantidadesRegistrosOpcoes.Add(new ComboDescObject(100, "100 registros"));
            quantidadeRegistros = 10;
            numero_pagina = 1;
            // Set last; the add and edit dialogs bind to this instance, and validaCampos reads it.
            this.registroEdit = new AgendaModel();
        }

        public RelayCommand PaginaMais { get; private set; }

        public void PaginaMaisExec() 
        {
            // With no records total_paginas is 0, so page 1 already counts as the last page and
            // nothing moves.
            if (this.numero_pagina >= this.total_paginas)
            {
                return;
            }
            this.numero_pagina = this.numero_pagina + 1;
            this.UpdateTabela(this.filtro);
        }

        public RelayCommand PaginaMenos { get; private set; }

        public void PaginaMenosExec() 
        {
            if (this.numero_pagina == 1)
            {
                return;
            }
            this.numero_pagina = this.numero_pagina - 1;
            this.UpdateTabela(this.filtro);
        }

        public RelayCommand AbreAdicionarEntrada { get; private set; }

        public void AbreAdicionarEntradaExec() 
        {
            // The same record object is cleared and reused, not replaced, so the add dialog starts
            // from empty fields.
            registroEdit.clear();
            dlg = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Adicionar Entrada",
                Content = new PAdicionarEntrada(),
                Height = 240,
                Width = 280,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };

            // ShowDialog blocks until the dialog closes. dlg is kept so CancelarModal,
            // AdicionaEntrada and EditaEntrada can close it from the dialog's own buttons.
            dlg.ShowDialog();
        }

        public RelayCommand CancelarModal { get; private set; }

        public void CancelarModalExec() 
        {
            dlg.Close();
        }

        /// <summary>
        /// Blank name or number fails first. The lookup by number treats a null name as "not
        /// found". For a new item, any match rejects the input. When editing, a match is rejected
        /// only if it belongs to another index. For example, editing index 5 with a number stored
        /// under index 5 passes, but the same number stored under index 7 fails.
        /// </summary>
        private bool validaCampos(bool novo_item) 
        {
            if (string.IsNullOrEmpty(registroEdit.nome) || string.IsNullOrEmpty(registroEdit.numero))
            {
                FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Campos inválidos!", "Alerta", MessageBoxButton.OK);
                return false;
            }
            AgendaModel existente = USQLite.getAgendaContato(registroEdit.numero);
            if ((novo_item && existente.nome != null) || (!novo_item && existente.nome != null && existente.indice != registroEdit.indice))
            {
                FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(string.Format("Número já cadastrado!\n(Nome do registro: {0})", existente.nome), "Alerta", MessageBoxButton.OK);
                return false;
            }
            return true;
        }

        public RelayCommand AdicionaEntrada { get; private set; }

        public void AdicionaEntradaExec() 
        {
            if (validaCampos(true))
            {
                registroEdit.insert();
                // Assigning filtro runs its setter, which resets to page 1 and reloads. The
                // explicit UpdateTabela("") below then loads the same first page again after the
                // dialog closes.
                this.filtro = "";
                dlg.Close();
                UpdateTabela("");
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Registro adicionado."
                });
            }
        }

        public RelayCommand<Object> ExcluirEntrada { get; private set; }

        public void ExcluirEntradaExec(Object indice)
        {
            // The command parameter must be a boxed int, or this cast throws. Only the index of
            // the current registroEdit is overwritten, and delete then acts on that index.
            registroEdit.indice = (int)indice;
            // The dialog result is compared as text; anything other than OK, including closing the
            // dialog, leaves the record untouched.
            if ("OK" != FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage("Confirma excluir registro [b]" + USQLite.getAgendaSingle(registroEdit.indice).nome + "[/b]?", "Alerta", MessageBoxButton.OKCancel).ToString()) return;
            registroEdit.delete();
            UpdateTabela(this.filtro);
            Utils.growlNotifications.AddNotification(new Notification
            {
                Title = "Sucesso",
                ImageUrl = null,
                Message = "Registro excluído."
            });
        }

        public RelayCommand<Object> EditarEntrada { get; private set; }

        public void EditarEntradaExec(Object indice)
        {
            // A fresh copy is loaded from the database, so editing never changes the row objects
            // in registros until the table is reloaded.
            registroEdit = USQLite.getAgendaSingle((int)indice);
            dlg = new ModernWindow
            {
                Style = (Style)Application.Current.Resources["BlankWindow"],
                Title = "Editar Entrada",
                Content = new PEditarEntrada(),
                Height = 240,
                Width = 280,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };

            dlg.ShowDialog();
        }

        public RelayCommand EditaEntrada { get; private set; }

        public void EditaEntradaExec() 
        {
            if (validaCampos(false))
            {
                // validaCampos(false) lets the record keep its own number, because the duplicate
                // found then has the same index.
                registroEdit.update();
                dlg.Close();
                UpdateTabela(this.filtro);
                Utils.growlNotifications.AddNotification(new Notification
                {
                    Title = "Sucesso",
                    ImageUrl = null,
                    Message = "Registro atualizado."
                });
            }
        }

        private ModernWindow dlg;

        private List<AgendaModel> _registros;
        public List<AgendaModel> registros 
        {
            get { return _registros; }
            set { _registros = value; RaisePropertyChanged("registros"); }
        }

        /// <summary>
        /// Holds every record matching the filter, not just the current page; UpdateTabela uses its
        /// count for the page total and the range end.
        /// </summary>
        private List<AgendaModel> _registrosReport;
        public List<AgendaModel> registrosReport
        {
            get { return _registrosReport; }
            set { _registrosReport = value; RaisePropertyChanged("registrosReport"); }
        }

        private AgendaModel _registroEdit;
        public AgendaModel registroEdit 
        {
            get { return _registroEdit; }
            set { _registroEdit = value; RaisePropertyChanged("registroEdit"); }
        }

        private List<ComboDescObject> _quantidadesRegistrosOpcoes;
        public List<ComboDescObject> quantidadesRegistrosOpcoes 
        {
            get { return _quantidadesRegistrosOpcoes; }
            set { _quantidadesRegistrosOpcoes = value; }
        }

        private int _quantidadeRegistros;
        public int quantidadeRegistros
        {
            get { return _quantidadeRegistros; }
            set { 
                _quantidadeRegistros = value; 
                RaisePropertyChanged("quantidadeRegistros");
                // Changing page size resets to page 1 so the offset cannot point past the new page
                // layout.
                this.numero_pagina = 1;
                UpdateTabela(this.filtro);
            }
        }

        private int _numero_pagina;
        public int numero_pagina {
            get { return _numero_pagina; }
            set { _numero_pagina = value; RaisePropertyChanged("numero_pagina"); }
        }

        private int _total_paginas;
        public int total_paginas
        {
            get { return _total_paginas; }
            set { _total_paginas = value; RaisePropertyChanged("total_paginas"); }
        }

        private int _total_registros;
        public int total_registros {
            get { return _total_registros; }
            set { _total_registros = value; RaisePropertyChanged("total_registros"); }
        }

        private int _registros_inicio;
        public int registros_inicio {
            get { return _registros_inicio; }
            set { _registros_inicio = value; RaisePropertyChanged("registros_inicio"); }
        }

        private int _registros_fim;
        public int registros_fim {
            get { return _registros_fim; }
            set { _registros_fim = value; RaisePropertyChanged("registros_fim"); }
        }

        private string _filtro;
        public string filtro {
            get { return _filtro; }
            // The reload runs before the change is announced, so bindings see filtro after
            // registros is already updated.
            set { _filtro = value; numero_pagina = 1; UpdateTabela(_filtro); RaisePropertyChanged("filtro"); }
        }

        /// <summary>
        /// Loads one page using the offset (page − 1) × size. For example, with 23 matches, size 10
        /// and page 3, the offset is 20, total_paginas is (23 + 9) / 10 = 3, and the shown range is
        /// 21 to 23 because the end of 30 is capped at the total. If the page comes back empty and
        /// is past page 1 (for example, after deleting the only record on the last page), it steps
        /// back one page and retries. If page 1 is empty, all counters become zero.
        /// </summary>
        private void UpdateTabela(string filter) {
            registros = USQLite.getAllAgendaFiltered(filter, this.quantidadeRegistros, (this.numero_pagina - 1)*this.quantidadeRegistros);
            if (registros.Count() > 0) {
                registrosReport = USQLite.getAllAgendaCount(filter);
                total_paginas = (registrosReport.Count() + this.quantidadeRegistros - 1) / this.quantidadeRegistros;
                this.registros_inicio = (this.numero_pagina-1)*this.quantidadeRegistros + 1;
                int registros_fim_temp = this.registros_inicio + this.quantidadeRegistros - 1;
                this.total_registros = registrosReport.Count(); 
                this.registros_fim = registros_fim_temp > this.total_registros ? this.total_registros : registros_fim_temp;
            }
            else if (this.numero_pagina > 1) {
                this.numero_pagina = this.numero_pagina - 1;
                UpdateTabela(filter);
            }
            else {
                registrosReport = registros;
                total_paginas = 0;
                this.registros_inicio = 0;
                this.total_registros = 0;
                this.registros_fim = 0;
            }
        }
    }
}
