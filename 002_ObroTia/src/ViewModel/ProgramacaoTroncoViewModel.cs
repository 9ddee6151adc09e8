/*
 * Backs the trunk-line programming screen. It exposes the selectable trunks, fixed option lists
 * for the combo boxes and attendant choices built from the shared ConfigurationManager state, plus
 * commands that validate, copy, reset, save and send trunk settings. The constructor fills the
 * fixed lists, selects the first trunk and calls Construtor, which rebuilds the data-dependent
 * lists; Update repeats that rebuild and reselects the current index after the configuration
 * changes. Selecting a trunk through IndiceTronco rewires change tracking, recomputes which panels
 * are enabled and snapshots original and edited values into TroncoSendoEditado. Sending runs on a
 * background task whose result is marshalled back to the UI thread.
 */
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.GrowlNotifications;
using ObroTia.Model;
using ObroTia.Pages.Tronco;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ObroTia.ViewModel
{
    public class ProgramacaoTroncoViewModel : ViewModelBase
    {

        private string _dummy;
        /// <summary>
        /// Setting dummy works as a refresh trigger: any assignment rebuilds atendedoresOpcoes from
        /// analog, DECT and group entries and then calls Update, which runs Construtor and rebuilds
        /// that same list again; the assigned value is not stored in _dummy.
        /// </summary>
        public string dummy {
            get { return _dummy; }
            set
            {
                atendedoresOpcoes = new List<IdentidadeModel>();
                atendedoresOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
                atendedoresOpcoes.AddRange(ConfigurationManager.ramaisDect);
                atendedoresOpcoes.AddRange(ConfigurationManager.getAllGrupoRamal());

                Update();
            }
        }
        

        /// <summary>
        /// Order matters here: the fixed lists come first, then Troncos and TroncoEscolhido must be
        /// set before Construtor, which reads the selected trunk's attendants, and IndiceTronco is
        /// assigned last so its setter can compute panel flags, take snapshots and raise the full
        /// change notification.
        /// </summary>
        public ProgramacaoTroncoViewModel()
        {
            // Every command reports itself as always executable; the guard checks live inside the
            // Exec methods, which show a dialog and return early instead.
            ShowPopUp = new RelayCommand(() => ShowPopUpExecute(), () => true);
            AbrirCopiarModal = new RelayCommand(() => AbrirCopiarModalExec(), () => true);
            FecharCopiarModal = new RelayCommand(() => FecharCopiarModalExec(), () => true);
            CopiarConfiguracoes = new RelayCommand(() => CopiarConfiguracoesExec(), () => true);
            FecharProgPadraoModal = new RelayCommand(() => FecharProgPadraoModalExec(), () => true);
            AbrirProgPadraoModal = new RelayCommand(() => AbrirProgPadraoModalExec(), () => true);
            ProgramacaoPadrao = new RelayCommand(() => ProgramacaoPadraoExec(), () => true);
            AbreCancelaProgramacaoModal = new RelayCommand(() => AbreCancelaProgramacaoModalExec(), () => true);
            SalvaProgramacao = new RelayCommand(() => SalvaProgramacaoExec(), () => true);
            AbreEnviaProgramacao = new RelayCommand(() => AbreEnviaProgramacaoExec(), () => true);
            EnviaProgramacao = new RelayCommand(() => EnviaProgramacaoExec(), () => true);

            // Codes 1 to 5 are the tipo_linha values tested in Tronco_PropertyChanged and the
            // IndiceTronco setter, e.g. 4 (Bidirecional) enables both the received and the
            // originated panels.
            TiposTronco = new List<TiposDeTronco>();
            TiposTronco.Add(new TiposDeTronco(1, "Bloqueado"));
            TiposTronco.Add(new TiposDeTronco(2, "Saída"));
            TiposTronco.Add(new TiposDeTronco(3, "Entrada"));
            TiposTronco.Add(new TiposDeTronco(4, "Bidirecional"));
            TiposTronco.Add(new TiposDeTronco(5, "Enlace"));
           
            // List order is display order and is independent of the codes: code 9 sits second, and
            // the DTMF variants use 1 and 3 while FSK uses 2.
            identificacaoChamada = new List<ComboDescObject>();
            identificacaoChamada.Add(new ComboDescObject(0 ,"Desabilitado"));
            identificacaoChamada.Add(new ComboDescObject(9, "Automático"));
            identificacaoChamada.Add(new ComboDescObject(1 ,"DTMF"));
            identificacaoChamada.Add(new ComboDescObject(3 ,"DTMF sem categoria"));  
            identificacaoChamada.Add(new ComboDescObject(2 ,"FSK"));  

            atendimentoAutomatico = new List<ComboDescObject>();
            atendimentoAutomatico.Add(new ComboDescObject(0 ,"Desabilitado"));
            atendimentoAutomatico.Add(new ComboDescObject(1 ,"Habilitado, não derrubando ligação"));
            atendimentoAutomatico.Add(new ComboDescObject(2 ,"Habilitado, derrubando ligação"));

            bloqueioDDC = new List<ComboDescObject>();
            bloqueioDDC.Add(new ComboDescObject(0 ,"Desabilitado"));
            bloqueioDDC.Add(new ComboDescObject(1 ,"Diurno"));
            bloqueioDDC.Add(new ComboDescObject(2 ,"Noturno"));
            bloqueioDDC.Add(new ComboDescObject(3 ,"Diurno e Noturno"));

            sinalizacaoProgresso = new List<ComboDescObject>();
            sinalizacaoProgresso.Add(new ComboDescObject(0 ,"Temporizada"));
            sinalizacaoProgresso.Add(new ComboDescObject(1, "Detecção de tom (ANATEL)"));

            // Code 0 is the polarity-inversion choice; the loop then adds codes 5 to 45 with
            // zero-padded labels, so 5 shows as "05" and 45 as "45", giving 42 entries in all.
            inicioBilhetagem = new List<ComboDescObject>();
            inicioBilhetagem.Add(new ComboDescObject(0 ,"Inversão de polaridade"));
            for (int i = 5; i <= 45; i++)
                inicioBilhetagem.Add(new ComboDescObject(i, i.ToString("00")));

            sinalizacao = new List<ComboDescObject>();
            sinalizacao.Add(new ComboDescObject(1 ,"Decádica"));
            sinalizacao.Add(new ComboDescObject(2 ,"DTMF"));

            // Stored code and label differ: each code i from 6 to 90 is shown as i*5, so code 6
            // reads "30", code 12 reads "60" and code 90 reads "450"; the "00" format only pads to
            // at least two digits.
            tempoTTD = new List<ComboDescObject>();
            for (int i = 6; i <= 90; i++)
                tempoTTD.Add(new ComboDescObject(i,(i*5).ToString("00")));

            seNaoDiscado = new List<ComboDescObject>();
            seNaoDiscado.Add(new ComboDescObject(0 ,"Derruba ligação")); 
            seNaoDiscado.Add(new ComboDescObject(1 ,"Considera atendida")); 

            Rotas = ConfigurationManager.rotas;

            // Plain integers 0 to 80 inclusive, 81 entries, with no separate label.
            tempoTransbordoOpcoes = new List<int>();

            for (int i = 0; i <= 80; i++)
                tempoTransbordoOpcoes.Add(i);

            // Code 0 carries the "Sem limite" label and is placed last, after 7, 8 and 9, whose
            // code equals their label.
            numeroDeDigitosLocais = new List<ComboDescObject>();
            numeroDeDigitosLocais.Add(new ComboDescObject(7, "7")); 
            numeroDeDigitosLocais.Add(new ComboDescObject(8, "8")); 
            numeroDeDigitosLocais.Add(new ComboDescObject(9, "9")); 
            numeroDeDigitosLocais.Add(new ComboDescObject(0, "Sem limite")); 

            opcoesDTMFDisa = new List<ComboDescObject>(); 
            opcoesDTMFDisa.Add(new ComboDescObject(0, "PABX")); 
            opcoesDTMFDisa.Add(new ComboDescObject(1, "DISA")); 
            
            // Each flag list starts as four false entries; CopiarConfiguracoesExec and
            // ProgramacaoPadraoExec refuse to run while none of the four is true, and pass the
            // list unchanged to ConfigurationManager.
            itensCopiar = new List<bool>(new bool[4]);
            itensPadrao = new List<bool>(new bool[4]);

            Troncos = new List<TroncoModel>();
            Troncos = ConfigurationManager.troncos;
            // Indexes position 0 directly, so ConfigurationManager.troncos must hold at least one
            // trunk or List<T> throws here during construction.
            TroncoEscolhido = Troncos[0];

            Construtor();

            // Assigning 0 again is needed: the setter computes the panel flags, fills
            // TroncoSendoEditado and raises the all-properties notification, none of which the
            // earlier TroncoEscolhido assignment does.
            IndiceTronco = 0;
        }


        /// <summary>
        /// Shared by all instances and replaced on every validaCampos call; validaCamposLocal reads
        /// it right after its own call, so the messages it shows belong to that validation.
        /// </summary>
        public static List<string> erros;

        /// <summary>
        /// Returns true only when no rule fails. indice_tronco selects one trunk by its position in
        /// troncos; -1 checks every trunk. For each checked trunk the day, night and overflow
        /// attendants are tested: an extension with nao_perturbe, one for which ramalEhPorteiro is
        /// true, or one for which ramalEhAlarme is true each adds a message. Messages carry [u][b]
        /// markup for underline and bold.
        /// </summary>
        public static bool validaCampos(List<TroncoModel> troncos, int indice_tronco)
        {
            
            erros = new List<string>();

            if (indice_tronco != -1)
            {
                
                // This call also rewrites the trunk's three attendant fields with the objects from
                // getIdentidadeObjeto, so the later checks and casts in this branch work on the
                // resolved references.
                List<RamalModel> ramais =  ramalAtendedorComNaoPerturbe(troncos[indice_tronco]);
                if (ramais.Count > 0)
                {
                    // Distinct drops equal entries, e.g. the same extension set as both day and
                    // night attendant, so that extension is reported once.
                    ramais = ramais.Distinct().ToList();
                    foreach (RamalModel ramal in ramais)
                    {
                        // In this branch the line number comes from the list position
                        // (indice_tronco 2 prints Linha 3), while the porteiro and alarm messages
                        // below use the trunk's display text.
                        erros.Add("O Ramal [u][b]" + ramal.nome + "[/b][/u] não pode ser programado como atendedor " +
                                System.Environment.NewLine + "da [u][b]Linha " + (indice_tronco + 1).ToString() + "[/b][/u] por ter não perturbe programado.");
                    }

                }


                if (ConfigurationManager.ramalEhPorteiro(troncos[indice_tronco].atendedor_diurno))
                {
                    // The cast relies on ramalEhPorteiro returning true only for attendants that
                    // are RamalModel instances.
                    RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(troncos[indice_tronco].atendedor_diurno);
                    erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor diurno na [u][b]" + troncos[indice_tronco].display + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhPorteiro(troncos[indice_tronco].atendedor_noturno))
                {
                    RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(troncos[indice_tronco].atendedor_noturno);
                    erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor noturno na [u][b]" + troncos[indice_tronco].display + "[/b][/u] por ser porteiro.");
                }
                if (ConfigurationManager.ramalEhPorteiro(troncos[indice_tronco].atendedor_transbordo))
                {
                    RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(troncos[indice_tronco].atendedor_transbordo);
                    erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor de transbordo na [u][b]" + troncos[indice_tronco].display + "[/b][/u] por ser porteiro.");
                }

                // Alarm checks mirror the porteiro checks; one attendant can yield both messages
                // when both predicates are true for it.
                if (ConfigurationManager.ramalEhAlarme(troncos[indice_tronco].atendedor_diurno))
                {
                    RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(troncos[indice_tronco].atendedor_diurno);
                    erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor diurno na [u][b]" + troncos[indice_tronco].display + "[/b][/u] por ser zona de alarme.");
                }
                if (ConfigurationManager.ramalEhAlarme(troncos[indice_tronco].atendedor_noturno))
                {
                    RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(troncos[indice_tronco].atendedor_noturno);
                    erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor noturno na [u][b]" + troncos[indice_tronco].display + "[/b][/u] por ser zona de alarme.");
                }
                if (ConfigurationManager.ramalEhAlarme(troncos[indice_tronco].atendedor_transbordo))
                {
                    RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(troncos[indice_tronco].atendedor_transbordo);
                    erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor de transbordo na [u][b]" + troncos[indice_tronco].display + "[/b][/u] por ser zona de alarme.");
                }
            }
            else
            {
                // In the all-trunks branch the line number comes from tronco.indice rather than
                // the loop position, so a trunk with indice 0 prints Linha 1.
                foreach (TroncoModel tronco in troncos)
                {
                    List<RamalModel> ramais = ramalAtendedorComNaoPerturbe(tronco);

                    if (ramais.Count > 0)
                    {
                        ramais = ramais.Distinct().ToList();
                        foreach (RamalModel r in ramais)
                        {
                            erros.Add("O Ramal [u][b]" + r.nome + "[/b][/u] não pode ser programado como atendedor " +
                                    System.Environment.NewLine + "da [u][b]Linha " + (tronco.indice + 1).ToString() + "[/b][/u] por ter não perturbe programado.");
                        }

                    }

                    if (ConfigurationManager.ramalEhPorteiro(tronco.atendedor_diurno) )
                    {
                        RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_diurno);
                        erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor diurno na [u][b]" + tronco.display + "[/b][/u] por ser porteiro.");
                    }
                    if (ConfigurationManager.ramalEhPorteiro(tronco.atendedor_noturno))
                    {
                        RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_noturno);
                        erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor noturno na [u][b]" + tronco.display + "[/b][/u] por ser porteiro.");
                    }
                    if (ConfigurationManager.ramalEhPorteiro(tronco.atendedor_transbordo))
                    {
                        RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_transbordo);
                        erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor de transbordo na [u][b]" + tronco.display + "[/b][/u] por ser porteiro.");
                    }

                    if (ConfigurationManager.ramalEhAlarme(tronco.atendedor_diurno))
                    {
                        RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_diurno);
                        erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor diurno na [u][b]" + tronco.display + "[/b][/u] por ser zona de alarme.");
                    }
                    if (ConfigurationManager.ramalEhAlarme(tronco.atendedor_noturno))
                    {
                        RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_noturno);
                        erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor noturno na [u][b]" + tronco.display + "[/b][/u] por ser zona de alarme.");
                    }
                    if (ConfigurationManager.ramalEhAlarme(tronco.atendedor_transbordo))
                    {
                        RamalModel atendedor = (RamalModel)ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_transbordo);
                        erros.Add("O Ramal [u][b]" + atendedor.nome + "[/b][/u] não pode ser configurado como atendedor de transbordo na [u][b]" + tronco.display + "[/b][/u] por ser zona de alarme.");
                    }
                }
            }

            if (erros.Count > 0)
                return false;

            return true;
        }

        /// <summary>
        /// Wraps validaCampos for the UI: on failure it joins every message in erros, each prefixed
        /// by "-" and ended by a newline, into one modal error dialog and returns false so the
        /// caller stops before saving or sending.
        /// </summary>
        private bool validaCamposLocal(List<TroncoModel> troncos, int indice_tronco)
        {
            if (!ProgramacaoTroncoViewModel.validaCampos(troncos, indice_tronco))
            {
                String erro = "";
                foreach (String x in erros)
                    erro += "-" + x + System.Environment.NewLine;

                ModernDialog.ShowMessage(erro, "erro", MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves each attendant field through getIdentidadeObjeto, writes the result back into
        /// the trunk, then collects those whose runtime type is exactly RamalModel with
        /// nao_perturbe set. The type test is an exact match, so a group identity or a subclass of
        /// RamalModel is never collected. The result holds at most three entries, possibly
        /// repeated, which callers remove with Distinct.
        /// </summary>
        private static List<RamalModel> ramalAtendedorComNaoPerturbe(TroncoModel tronco )
        {
            List<RamalModel> retorno = new List<RamalModel>();

            // Writing back mutates the passed trunk, so every validation call changes the trunks
            // it checks, not only saving or sending.
            tronco.atendedor_diurno = ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_diurno);
            tronco.atendedor_noturno = ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_noturno);
            tronco.atendedor_transbordo = ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_transbordo);


            if (tronco.atendedor_diurno.GetType() == typeof(RamalModel) && ((RamalModel)tronco.atendedor_diurno).nao_perturbe)
            {
                retorno.Add((RamalModel)tronco.atendedor_diurno);
            }
            if (tronco.atendedor_noturno.GetType() == typeof(RamalModel) && ((RamalModel)tronco.atendedor_noturno).nao_perturbe)
            {
                retorno.Add((RamalModel)tronco.atendedor_noturno);
            }
            if (tronco.atendedor_transbordo.GetType() == typeof(RamalModel) && ((RamalModel)tronco.atendedor_transbordo).nao_perturbe)
            {
                retorno.Add((RamalModel)tronco.atendedor_transbordo);
            }


            return retorno;
        }


        /// <summary>
        /// Rebuilds the data-dependent state from ConfigurationManager: trunk list, routes, trunk
        /// combo entries and both attendant lists, then resolves every trunk's attendants. Any
        /// exception is logged and swallowed, so a failure part-way keeps whatever was rebuilt
        /// before it and leaves the remaining properties as they were.
        /// </summary>
        private void Construtor()
        {
            try
            {
                Logger.Log("Construindo VM");

                //
                //Carregando Dados na tela
                //
                Troncos = new List<TroncoModel>();
                Troncos = ConfigurationManager.troncos;
                Rotas = ConfigurationManager.rotas;

                troncosDisplay = new List<ComboDescObject>();

                // Combo value is the zero-based position and the label is one-based: with 3 trunks
                // the entries are (0, Linha 1), (1, Linha 2), (2, Linha 3), matching IndiceTronco.
                for (int i = 1; i <= Troncos.Count; i++)
                    troncosDisplay.Add(new ComboDescObject(i-1, "Linha " + i.ToString()));

                atendedoresOpcoes = new List<IdentidadeModel>();
                atendedoresOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
                atendedoresOpcoes.AddRange(ConfigurationManager.ramaisDect);
                atendedoresOpcoes.AddRange(ConfigurationManager.getAllGrupoRamal());


                //Verificação se existe ramal inativo configurado na Linha
                //Se o Ramal inativo estiver associado e não estiver na lista dos ramais disponíveis
                //Ele é adicionado na posição correta em que o ramal se encontra
                if (!ConfigurationManager.identidadeNaLista(TroncoEscolhido.atendedor_diurno, new List<IdentidadeModel>(atendedoresOpcoes)))
                {
                    // Only identities whose tipo is "ramal" in any letter case are inserted; a
                    // group or other identity not in the list stays out. identidadeNaLista works
                    // on a copy of the list.
                    if(TroncoEscolhido.atendedor_diurno.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                        atendedoresOpcoes.Insert(Utils.getIndexToInsertRamais(atendedoresOpcoes, TroncoEscolhido.atendedor_diurno.indice), TroncoEscolhido.atendedor_diurno);
                }

                
                if (!ConfigurationManager.identidadeNaLista(TroncoEscolhido.atendedor_noturno, new List<IdentidadeModel>(atendedoresOpcoes)) )
                {
                    if (TroncoEscolhido.atendedor_noturno.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                        atendedoresOpcoes.Insert(Utils.getIndexToInsertRamais(atendedoresOpcoes, TroncoEscolhido.atendedor_noturno.indice), TroncoEscolhido.atendedor_noturno);
                }

                if (!ConfigurationManager.identidadeNaLista(TroncoEscolhido.atendedor_transbordo, new List<IdentidadeModel>(atendedoresOpcoes)) )
                {
                    if (TroncoEscolhido.atendedor_transbordo.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                        atendedoresOpcoes.Insert(Utils.getIndexToInsertRamais(atendedoresOpcoes, TroncoEscolhido.atendedor_transbordo.indice), TroncoEscolhido.atendedor_transbordo);
                }


                // The overflow list adds two entries the day/night list lacks, invalidoIdentidade
                // first and ToqueGeralIdentidade last; ramal attendants of the selected trunk
                // absent from it are then inserted by the same rule as above.
                atendedorTransbordoOpcoes = new List<IdentidadeModel>();
                atendedorTransbordoOpcoes.Add(ConfigurationManager.invalidoIdentidade);
                atendedorTransbordoOpcoes.AddRange(ConfigurationManager.ramaisAnalogicos);
                atendedorTransbordoOpcoes.AddRange(ConfigurationManager.ramaisDect);
                atendedorTransbordoOpcoes.AddRange(ConfigurationManager.getAllGrupoRamal());
                atendedorTransbordoOpcoes.Add(ConfigurationManager.ToqueGeralIdentidade);


                if (!ConfigurationManager.identidadeNaLista(TroncoEscolhido.atendedor_diurno, new List<IdentidadeModel>(atendedorTransbordoOpcoes)))
                {
                    if (TroncoEscolhido.atendedor_diurno.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                        atendedorTransbordoOpcoes.Insert(Utils.getIndexToInsertRamais(atendedorTransbordoOpcoes, TroncoEscolhido.atendedor_diurno.indice), TroncoEscolhido.atendedor_diurno);
                }


                if (!ConfigurationManager.identidadeNaLista(TroncoEscolhido.atendedor_noturno, new List<IdentidadeModel>(atendedorTransbordoOpcoes)))
                {
                    if (TroncoEscolhido.atendedor_noturno.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                        atendedorTransbordoOpcoes.Insert(Utils.getIndexToInsertRamais(atendedorTransbordoOpcoes, TroncoEscolhido.atendedor_noturno.indice), TroncoEscolhido.atendedor_noturno);
                }

                if (!ConfigurationManager.identidadeNaLista(TroncoEscolhido.atendedor_transbordo, new List<IdentidadeModel>(atendedorTransbordoOpcoes)))
                {
                    if (TroncoEscolhido.atendedor_transbordo.tipo.Equals("ramal", StringComparison.CurrentCultureIgnoreCase))
                        atendedorTransbordoOpcoes.Insert(Utils.getIndexToInsertRamais(atendedorTransbordoOpcoes, TroncoEscolhido.atendedor_transbordo.indice), TroncoEscolhido.atendedor_transbordo);
                }
                
                // Runs after both lists are built and covers every trunk, not only
                // TroncoEscolhido.
                foreach (var tronco in Troncos)
                {
                    tronco.atendedor_diurno = ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_diurno);
                    tronco.atendedor_noturno = ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_noturno);
                    tronco.atendedor_transbordo = ConfigurationManager.getIdentidadeObjeto(tronco.atendedor_transbordo);
                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Refresh entry point used after changes to the shared configuration. Clamp example: if
        /// IndiceTronco was 6 and the rebuilt list holds 4 trunks, selection falls back to 0.
        /// Reassigning the index is what reselects TroncoEscolhido from the new list and retakes
        /// the TroncoSendoEditado snapshots. An empty property name tells WPF bindings that all
        /// properties changed, which is how the views pick up option lists whose setters raise
        /// nothing.
        /// </summary>
        public void Update()
        {
            Construtor();
            IndiceTronco = IndiceTronco < Troncos.Count ? IndiceTronco : 0;
            RaisePropertyChanged(String.Empty);

        }

        /// <summary>
        /// Holds the copy dialog from AbrirCopiarModalExec until FecharCopiarModalExec or
        /// CopiarConfiguracoesExec closes it; it stays null until that dialog has been opened once.
        /// </summary>
        private ModernWindow dlgCopiar;

        public RelayCommand FecharCopiarModal { get; private set; }
        public void FecharCopiarModalExec() 
        {
            dlgCopiar.Close();
        }

        public RelayCommand AbreEnviaProgramacao { get; private set; }
        /// <summary>
        /// Defaults the send scope to the selected trunk before showing the dialog. The window goes
        /// into dlgProgPadrao, the same field the default and undo dialogs use, which is how
        /// EnviaProgramacaoExec closes it. ShowDialog blocks until the window closes.
        /// </summary>
        public void AbreEnviaProgramacaoExec()
        {
            opcaoEnviaTroncoEscolhido = true;
            textoTroncoSelecionado = "Da a linha " + (IndiceTronco +1).ToString();
            textoConfirmaModal = "Escolha o modo de envio";

            dlgProgPadrao = new ModernWindow()
            {
                Style = (System.Windows.Style)System.Windows.Application.Current.Resources["BlankWindow"],
                Title = "Envio de Programações de Linha",
                Content = new PEnviarProgramacoesTronco(),
                Height = 300,
                Width = 420,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            dlgProgPadrao.ShowDialog();
        }

        public RelayCommand AbrirCopiarModal { get; private set; }
        public void AbrirCopiarModalExec()
        {
            // Cleared on each opening so targets entered in an earlier copy dialog are not reused.
            troncosCopiarStr = "";

            dlgCopiar = new ModernWindow()
            {
                Style = (System.Windows.Style)System.Windows.Application.Current.Resources["BlankWindow"],
                Title = "Copiar Configurações da Linha " + (TroncoEscolhido.indice + 1).ToString(),
                Content = new PCopiarProgramacoesTronco(),
                Height = 300,
                Width = 500,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            dlgCopiar.ShowDialog();


        }

        public RelayCommand ProgramacaoPadrao { get; private set; }
        /// <summary>
        /// Applies defaults (programacaoPadrao true) or undoes edits (false) for the items flagged
        /// in itensPadrao. Scope is the selected trunk when opcaoProgPadraoTronco is true,
        /// otherwise -1 for all trunks. Update runs before the dialog is closed, then a success
        /// notification names the scope.
        /// </summary>
        public void ProgramacaoPadraoExec()
        {
            MessageBoxButton b = MessageBoxButton.OK;

            // At least one of the four flags must be set; the warning text depends on whether the
            // dialog was opened to apply defaults or to undo.
            if (!itensPadrao.Contains(true))
            {
                ModernDialog.ShowMessage(programacaoPadrao ? "Selecione uma ou mais opções para aplicar padrão!" : "Selecione uma ou mais opções para desfazer programação", "Aviso", b);
                return;
            }

            if (opcaoProgPadraoTronco)
                ConfigurationManager.troncoProgramacaoCarregaPadrao(programacaoPadrao, IndiceTronco, itensPadrao);
            else
                ConfigurationManager.troncoProgramacaoCarregaPadrao(programacaoPadrao, -1, itensPadrao);

            Update();
            dlgProgPadrao.Close();
            // Blocks the UI thread for 100 ms before the notification is added.
            System.Threading.Thread.Sleep(100);

            String mensagem;
            if (opcaoProgPadraoTronco)
                mensagem = "Programações de linha [u][b]" + (IndiceTronco + 1).ToString() + "[/b][/u] " + (programacaoPadrao ? "alteradas para padrão." : "desfeitas");
            else
                mensagem = "Programação de linha de [u][b]todas[/b][/u] as linhas " + (programacaoPadrao ? "alteradas para o valor padrão." : "desfeitas");

            Utils.growlNotifications.AddNotification(new Notification()
            {
                Title = "Sucesso",
                Message = mensagem
            });
        }

        /// <summary>
        /// Comma-separated zero-based trunk indices chosen as copy targets, e.g. "1,3";
        /// CopiarConfiguracoesExec splits it and compares each piece with indice.ToString().
        /// </summary>
        private string _troncosCopiarStr;

        public string troncosCopiarStr
        {
            get { return _troncosCopiarStr; }
            set
            {
                _troncosCopiarStr = value;
                RaisePropertyChanged("troncosCopiarStr");
            }
        }

        private List<bool> _itensCopiar;

        public List<bool> itensCopiar
        {
            get { return _itensCopiar; }
            set { _itensCopiar = value; }
        }

        private List<bool> _itensPadrao;

        public List<bool> itensPadrao
        {
            get { return _itensPadrao; }
            set { _itensPadrao = value; }
        }



        public RelayCommand CopiarConfiguracoes { get; private set; }
        /// <summary>
        /// Copies the item groups flagged in itensCopiar from TroncoEscolhido to each trunk whose
        /// indice appears in troncosCopiarStr. Matching is exact text: "1,3" selects indices 1 and
        /// 3, while a piece with spaces such as " 3" matches nothing. Both guards show a warning
        /// and leave the dialog open.
        /// </summary>
        public void CopiarConfiguracoesExec()
        {
            MessageBoxButton b = MessageBoxButton.OK;

            if (!itensCopiar.Contains(true))
            {
                ModernDialog.ShowMessage("Escolha uma ou mais opção de cópia!", "Aviso", b);
                return;
            }
            if (troncosCopiarStr == null || troncosCopiarStr.Length == 0)
            {
                ModernDialog.ShowMessage("Escolha um ou mais linhas destino!", "Aviso", b);
                return;
            }

            String[] indices_troncos = troncosCopiarStr.Split(',');
            foreach (TroncoModel t in Troncos)
            {
                if (indices_troncos.Contains(t.indice.ToString()))
                {
                    ConfigurationManager.copyValuesTronco(t, TroncoEscolhido, this.itensCopiar);
                }
            }

            // Update rebuilds and renotifies before the dialog closes, so the copied values appear
            // on screen.
            Update();
            dlgCopiar.Close();
            Utils.growlNotifications.AddNotification(new Notification()
            {
                Title = "Sucesso",
                Message = "Programações selecionadas copiadas!"
            });

        }

        public RelayCommand ShowPopUp { get; private set; }

        private void ShowPopUpExecute() 
        {
            MessageBoxButton b = MessageBoxButton.OKCancel;
            MessageBoxResult r = ModernDialog.ShowMessage("This is a simple Modern UI styled message dialog. Do you like it?", "Alerta", b);

            if (r.ToString() == "OK")
            {
                MessageBox.Show("Voce clicou OK! =)", "TESTE", MessageBoxButton.OKCancel);
            }
        }

        /// <summary>
        /// Raises its own change notification, unlike the plain option lists further down.
        /// </summary>
        private List<RotaModel> _rotas;

        public List<RotaModel> Rotas
        {
            get { return _rotas; }
            set
            {
                _rotas = value;
                RaisePropertyChanged("Rotas");
            }
        }

        /// <summary>
        /// The three panel flags are recomputed from TroncoEscolhido.tipo_linha by the IndiceTronco
        /// setter and by Tronco_PropertyChanged.
        /// </summary>
        private bool _RecebidasPanelEnabled;

        public bool RecebidasPanelEnabled
        {
            get { return _RecebidasPanelEnabled; }
            set
            {
                _RecebidasPanelEnabled = value;
                RaisePropertyChanged("RecebidasPanelEnabled");
            }
        }

        private bool _OriginadasPanelEnabled;

        public bool OriginadasPanelEnabled
        {
            get { return _OriginadasPanelEnabled; }
            set
            {
                _OriginadasPanelEnabled = value;
                RaisePropertyChanged("OriginadasPanelEnabled");
            }
        }

        private bool _GeralPanelEnabled;

        public bool GeralPanelEnabled
        {
            get { return _GeralPanelEnabled; }
            set
            {
                _GeralPanelEnabled = value;
                RaisePropertyChanged("GeralPanelEnabled");
            }
        }

        /// <summary>
        /// Option lists from here on have plain setters that raise no notification; bindings see
        /// replacements only through the all-properties notifications in Update and IndiceTronco.
        /// </summary>
        private List<ComboDescObject> _troncosDisplay;

        public List<ComboDescObject> troncosDisplay
        {
            get { return _troncosDisplay; }
            set { _troncosDisplay = value; }
        }

        private List<ComboDescObject> _numeroDeDigitosLocais;

        public List<ComboDescObject> numeroDeDigitosLocais
        {
            get { return _numeroDeDigitosLocais; }
            set { _numeroDeDigitosLocais = value; }
        }

        private List<ComboDescObject> _seNaoDiscado;

        public List<ComboDescObject> seNaoDiscado
        {
            get { return _seNaoDiscado; }
            set { _seNaoDiscado = value; }
        }

        private List<ComboDescObject> _tempoTTD;

        public List<ComboDescObject> tempoTTD
        {
            get { return _tempoTTD; }
            set { _tempoTTD = value; }
        }

        private List<ComboDescObject> _sinalizacao;

        public List<ComboDescObject> sinalizacao
        {
            get { return _sinalizacao; }
            set { _sinalizacao = value; }
        }

        private List<ComboDescObject> _inicioBilhetagem;

        public List<ComboDescObject> inicioBilhetagem
        {
            get { return _inicioBilhetagem; }
            set { _inicioBilhetagem = value; }
        }

        private List<ComboDescObject> _sinalizacaoProgresso;

        public List<ComboDescObject> sinalizacaoProgresso
        {
            get { return _sinalizacaoProgresso; }
            set { _sinalizacaoProgresso = value; }
        }

        private List<ComboDescObject> _bloqueioDDC;

        public List<ComboDescObject> bloqueioDDC
        {
            get { return _bloqueioDDC; }
            set { _bloqueioDDC = value; }
        }

        private List<ComboDescObject> _atendimentoAutomatico;

        public List<ComboDescObject> atendimentoAutomatico
        {
            get { return _atendimentoAutomatico; }
            set { _atendimentoAutomatico = value; }
        }

        private List<ComboDescObject> _identificacaoChamada;

        public List<ComboDescObject> identificacaoChamada
        {
            get { return _identificacaoChamada; }
            set { _identificacaoChamada = value; }
        }

        private List<TiposDeTronco> _tiposTronco;

        public List<TiposDeTronco> TiposTronco
        {
            get { return _tiposTronco; }
            set { _tiposTronco = value; }
        }




        /// <summary>
        /// Holds the same list instance as ConfigurationManager.troncos, so edits made through
        /// TroncoEscolhido change the shared configuration directly.
        /// </summary>
        private List<TroncoModel> _troncos;

        public List<TroncoModel> Troncos
        {
            get { return _troncos; }
            set
            {
                _troncos = value;
            }
        }

        /// <summary>
        /// Candidate copy targets: all trunks except the selected one, rebuilt by the
        /// TroncoEscolhido setter.
        /// </summary>
        private List<TroncoModel> _troncosCopiar;

        public List<TroncoModel> TroncosCopiar
        {
            get { return _troncosCopiar; }
            set
            {
                _troncosCopiar = value;
                RaisePropertyChanged("TroncosCopiar");
            }
        }


        private TroncoModel _troncoEscolhido;

        /// <summary>
        /// The value must not be null, since the handler is attached unconditionally. Detaching
        /// from the previous trunk first keeps a single trunk feeding Tronco_PropertyChanged;
        /// without it, a trunk selected earlier would still recompute the panel flags. The
        /// exclusion compares with IndiceTronco, which the IndiceTronco setter stores before
        /// assigning here, so the new index is the one left out.
        /// </summary>
        public TroncoModel TroncoEscolhido
        {
            get { return _troncoEscolhido; }
            set
            {
                if (_troncoEscolhido != null)
                    _troncoEscolhido.PropertyChanged -= Tronco_PropertyChanged;
                _troncoEscolhido = value;
                _troncoEscolhido.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Tronco_PropertyChanged);
                

                // A new list is built so removing the selected trunk leaves the shared list
                // intact, and iterating over ToList lets Remove run inside the loop.
                TroncosCopiar = new List<TroncoModel>(ConfigurationManager.troncos);
                foreach (TroncoModel a in TroncosCopiar.ToList<TroncoModel>())
                {
                    if (a.indice == IndiceTronco)
                    {
                        TroncosCopiar.Remove(a);
                    }
                }
                RaisePropertyChanged("TroncoEscolhido");
            }
        }

        private bool _opcaoProgPadraoTronco;
        /// <summary>
        /// True limits default or undo to the selected trunk, false applies it to all trunks (-1);
        /// both opening methods set it to true.
        /// </summary>
        public bool opcaoProgPadraoTronco
        {
            get { return _opcaoProgPadraoTronco; }
            set { _opcaoProgPadraoTronco = value; }
        }

        
        private bool _opcaoEnviaTroncoEscolhido;
        /// <summary>
        /// True sends only the selected trunk, false sends all; AbreEnviaProgramacaoExec sets it to
        /// true on each opening.
        /// </summary>
        public bool opcaoEnviaTroncoEscolhido
        {
            get { return _opcaoEnviaTroncoEscolhido; }
            set { _opcaoEnviaTroncoEscolhido = value; }
        }


        private String _textoTroncoSelecionado;

        public String textoTroncoSelecionado
        {
            get { return _textoTroncoSelecionado; }
            set
            {
                _textoTroncoSelecionado = value;
                RaisePropertyChanged("textoTroncoSelecionado");
            }
        }


        private String _textoConfirmaModal;

        public String textoConfirmaModal
        {
            get { return _textoConfirmaModal; }
            set
            {
                _textoConfirmaModal = value;
                RaisePropertyChanged("textoConfirmaModal");
            }
        }

        private String _textoConfirmaModalOpcoes;

        public String textoConfirmaModalOpcoes
        {
            get { return _textoConfirmaModalOpcoes; }
            set
            {
                _textoConfirmaModalOpcoes = value;
                RaisePropertyChanged("textoConfirmaModalOpcoes");
            }
        }
        
        private bool _programacaoPadrao;
        /// <summary>
        /// True means apply defaults and false means undo edits; it is passed as the first argument
        /// of troncoProgramacaoCarregaPadrao and also picks the message texts.
        /// </summary>
        public bool programacaoPadrao
        {
            get { return _programacaoPadrao; }
            set { _programacaoPadrao = value; }
        }

        /// <summary>
        /// Shared by three dialogs (apply defaults, undo edits, send); whichever opened last is the
        /// one FecharProgPadraoModalExec, ProgramacaoPadraoExec and EnviaProgramacaoExec close.
        /// </summary>
        private ModernWindow dlgProgPadrao;

        public RelayCommand FecharProgPadraoModal { get; private set; }
        public void FecharProgPadraoModalExec()
        {
            dlgProgPadrao.Close();
        }

        public RelayCommand AbrirProgPadraoModal { get; private set; }
        /// <summary>
        /// Prepares the shared confirmation page for applying defaults to the selected trunk and
        /// shows it modally; AbreCancelaProgramacaoModalExec shows the same page type with
        /// programacaoPadrao false and undo texts.
        /// </summary>
        public void AbrirProgPadraoModalExec()
        {
            opcaoProgPadraoTronco = true;
            textoTroncoSelecionado = "Para a linha " + (IndiceTronco + 1).ToString();
            textoConfirmaModal = "Confirma aplicar padrão?";
            textoConfirmaModalOpcoes = "Opções aplicar padrão";
            programacaoPadrao = true;

            dlgProgPadrao = new ModernWindow()
            {
                Style = (System.Windows.Style)System.Windows.Application.Current.Resources["BlankWindow"],
                Title = "Aplicar Programação padrão Programações de Linha",
                Content = new PProgPadraoTronco(),
                Height = 300,
                Width = 500,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            dlgProgPadrao.ShowDialog();
        }

        public RelayCommand AbreCancelaProgramacaoModal { get; private set; }
        public void AbreCancelaProgramacaoModalExec()
        {
            opcaoProgPadraoTronco = true;
            textoTroncoSelecionado = "Para a linha " + (IndiceTronco + 1).ToString();
            textoConfirmaModal = "Confirma desfazer alterações?";
            textoConfirmaModalOpcoes = "Opções desfazer alterações";
            programacaoPadrao = false;

            dlgProgPadrao = new ModernWindow()
            {
                Style = (System.Windows.Style)System.Windows.Application.Current.Resources["BlankWindow"],
                Title = "Desfazer Alterações Programações de Linha",
                Content = new PProgPadraoTronco(),
                Height = 300,
                Width = 500,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            dlgProgPadrao.ShowDialog();
        }

        /// <summary>
        /// Only a change of tipo_linha on the selected trunk matters. Using the TiposTronco codes,
        /// 3 or 4 enables the received panel, 2 or 4 the originated panel, and anything except 1
        /// and 5 the general panel. E.g. tipo_linha 2 gives received false, originated true,
        /// general true; tipo_linha 5 turns all three off.
        /// </summary>
        private void Tronco_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "tipo_linha")
            {
                RecebidasPanelEnabled = (TroncoEscolhido.tipo_linha == 3 || TroncoEscolhido.tipo_linha == 4);
                OriginadasPanelEnabled = (TroncoEscolhido.tipo_linha == 2 || TroncoEscolhido.tipo_linha == 4);
                GeralPanelEnabled = (TroncoEscolhido.tipo_linha != 1 && TroncoEscolhido.tipo_linha != 5);
            }
        }


        private int _indiceTronco;

        public int IndiceTronco
        {
            get { return _indiceTronco; }
            // The value must be a valid position in both Troncos and
            // ConfigurationManager.troncosOriginal. The index is stored first so the
            // TroncoEscolhido setter excludes the right trunk from TroncosCopiar; then the panel
            // flags are computed for the new trunk, snapshots are taken and one all-properties
            // notification refreshes the view.
            set
            {
                _indiceTronco = value;
                TroncoEscolhido = Troncos[_indiceTronco];

                RecebidasPanelEnabled = (TroncoEscolhido.tipo_linha == 3 || TroncoEscolhido.tipo_linha == 4);
                OriginadasPanelEnabled = (TroncoEscolhido.tipo_linha == 2 || TroncoEscolhido.tipo_linha == 4);
                GeralPanelEnabled = (TroncoEscolhido.tipo_linha != 1 && TroncoEscolhido.tipo_linha != 5);


                //salvamento do dado antigo para que o usuário possa Restaurar das modificações feitas
                TroncoSendoEditado.original = new Dictionary<string, object>((ConfigurationManager.troncosOriginal[_indiceTronco].Clone() as TroncoModel).AsDictionary());
                // Both snapshots are copied into new dictionaries: the original from a clone of
                // the stored original trunk, the edited one from the live trunk at the moment of
                // selection.
                TroncoSendoEditado.editado = new Dictionary<string, object>(Troncos[_indiceTronco].AsDictionary());
            
                RaisePropertyChanged(String.Empty);
            }
        }

        private bool _RecebidasEnabled;

        public bool RecebidasEnabled
        {
            get { return _RecebidasEnabled; }
            set { _RecebidasEnabled = value; }
        }

        private bool _OriginadasEnabled;

        public bool OriginadasEnabled
        {
            get { return _OriginadasEnabled; }
            set { _OriginadasEnabled = value; }
        }


        private List<IdentidadeModel> _atendedoresOpcoes;

        /// <summary>
        /// Day and night attendant choices: analog extensions, DECT extensions, then groups, plus
        /// any ramal attendant of the selected trunk that Construtor inserted because it was
        /// absent.
        /// </summary>
        public List<IdentidadeModel> atendedoresOpcoes
        {
            get { return _atendedoresOpcoes; }
            set { _atendedoresOpcoes = value; }
        }

        private List<IdentidadeModel> _atendedorTransbordoOpcoes;

        public List<IdentidadeModel> atendedorTransbordoOpcoes
        {
            get { return _atendedorTransbordoOpcoes; }
            set { _atendedorTransbordoOpcoes = value; }
        }

        private List<int> _tempoTransbordoOpcoes;

        public List<int> tempoTransbordoOpcoes
        {
            get { return _tempoTransbordoOpcoes; }
            set { _tempoTransbordoOpcoes = value; }
        }

        private List<ComboDescObject> _opcoesDTMFDisa;

        public List<ComboDescObject> opcoesDTMFDisa
        {
            get { return _opcoesDTMFDisa; }
            set { _opcoesDTMFDisa = value; }
        }

        public RelayCommand EnviaProgramacao { get; private set; }
        /// <summary>
        /// Validates first with the same scope as the send, one trunk or all; on failure the dialog
        /// stays open and nothing is sent. Otherwise it shows the loading screen and runs
        /// troncoProgramacaoEnviaProgramacao on a thread-pool task; the continuation turns a
        /// faulted task into ResultadoReq.Error after storing the inner exception message in
        /// mensagemErro.
        /// </summary>
        public void EnviaProgramacaoExec()
        {
            if (opcaoEnviaTroncoEscolhido)
            {
                if (!validaCamposLocal(Troncos, IndiceTronco))
                {
                    return;
                }

                ConfigurationManager.telaLoading(true);


                // The continuation runs off the UI thread, so callback_EnviaProgramacao goes
                // through the Dispatcher before touching UI or view-model state.
                Task.Run<ResultadoReq>(() => ConfigurationManager.troncoProgramacaoEnviaProgramacao(IndiceTronco)).ContinueWith((antecedent) =>
                {
                    if (antecedent.IsFaulted)
                        ConfigurationManager.mensagemErro = antecedent.Exception.InnerException.Message;
                    callback_EnviaProgramacao(antecedent.IsFaulted ? ResultadoReq.Error : antecedent.Result);
                });

            }
            else
            {
                if (!validaCamposLocal(Troncos, -1))
                {
                    return;
                }

                ConfigurationManager.telaLoading(true);

                Task.Run<ResultadoReq>(() => ConfigurationManager.troncoProgramacaoEnviaProgramacao(-1)).ContinueWith((antecedent) =>
                {
                    if (antecedent.IsFaulted)
                        ConfigurationManager.mensagemErro = antecedent.Exception.InnerException.Message;
                    callback_EnviaProgramacao(antecedent.IsFaulted ? ResultadoReq.Error : antecedent.Result);
                });
            }

            // Closes the dialog right after starting the task, without waiting for the result; the
            // loading screen stays until the callback hides it.
            dlgProgPadrao.Close();
        }
        
        /// <summary>
        /// Hides the loading screen first. OK shows a scope-specific success notification and runs
        /// Update; Error shows mensagemErro and then clears it so a later failure does not reuse
        /// the text. Any other ResultadoReq value only hides the loading screen. Invoke is
        /// synchronous, so the task's continuation waits until this UI work ends.
        /// </summary>
        private void callback_EnviaProgramacao(ResultadoReq resultado)
        {
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                ConfigurationManager.telaLoading(false);
                switch (resultado)
                {
                    case (ResultadoReq.OK):
                        // The scope flag is read when the result arrives, so the message follows
                        // its value at that moment.
                        if (opcaoEnviaTroncoEscolhido)
                        {
                        Utils.growlNotifications.AddNotification(new Notification()
                            {
                                Title = "Sucesso",
                                Message = "Programação da Linha [u][b]" + (IndiceTronco + 1).ToString() + "[/b][/u] enviada para a central."
                            });
                        }
                        else
                        {
                            Utils.growlNotifications.AddNotification(new Notification()
                            {
                                Title = "Sucesso",
                                Message = "Programação de linha de [u][b]todas[/b][/u] as linhas enviada para a central."
                            });
                        }
                        Update();
                        break;
                    case (ResultadoReq.Error):
                        ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                        ConfigurationManager.mensagemErroClear();
                        break;
                }
            }));
        }
        public RelayCommand SalvaProgramacao { get; private set; }
        /// <summary>
        /// Validates all trunks (-1) whatever the selection, then saves synchronously on the UI
        /// thread; unlike sending there is no loading screen, background task or dialog to close.
        /// </summary>
        public void SalvaProgramacaoExec()
        {
            if (!validaCamposLocal(Troncos, -1))
            {
                return;
            }

            switch (ConfigurationManager.troncoProgramacaoSalvaProgramacao())
            {
                case (ResultadoReq.OK):
                    Utils.growlNotifications.AddNotification(new Notification()
                    {
                        Title = "Sucesso",
                        Message = "Programação de linha salva."
                    });


                    // Update rebuilds from the saved configuration and retakes the
                    // TroncoSendoEditado snapshots for the current trunk.
                    Update();
                    break;
                case (ResultadoReq.Error):
                    ModernDialog.ShowMessage(ConfigurationManager.mensagemErro, "erro", MessageBoxButton.OK);
                    ConfigurationManager.mensagemErroClear();
                    break;
            }

        }
    }
}
