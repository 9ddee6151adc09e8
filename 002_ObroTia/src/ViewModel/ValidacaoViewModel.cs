/*
 * Checks the loaded programming held in ConfigurationManager, section by section, using each
 * section's static validaCampos. The static validaModulos gives a single pass or fail answer and
 * stops at the first failing section. Setting atualiza runs every section instead. It collects one
 * ValidacaoModel for each failing section, holding that section's error list and a navigation
 * label, and publishes the result through ListaErros and hasErrors for binding. Both paths build
 * the same combined extension list, analog extensions first and then DECT. Because the validators
 * are static, neither path needs an instance of those view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using ObroTia.Model;
using ObroTia.Resources;

namespace ObroTia.ViewModel
{
    public class ValidacaoViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for ListaErros. Each revalidation replaces it with a new collection
        /// instead of clearing it.
        /// </summary>
        private ObservableCollection<ValidacaoModel> _ListaErros;
        /// <summary>
        /// True after a revalidation that found at least one failing section or hit an exception.
        /// It keeps its last value until the next run.
        /// </summary>
        private bool _hasErrors;
        /// <summary>
        /// The atualiza setter never assigns this field, so the getter keeps returning the field's
        /// default, null.
        /// </summary>
        private string _atualiza;

        public ValidacaoViewModel()
        {
            Logger.Log("Construindo VM");
        }

        /// <summary>
        /// Returns true only if every section passes. The checks run in the order below, and the
        /// first failure returns false, so later sections are not checked at all. An exception from
        /// a validator, or from the porteiros indexing, is logged and reported as false. The caller
        /// cannot tell it apart from an ordinary validation failure.
        /// </summary>
        public static bool validaModulos()
        {
            // Analog extensions are added before DECT ones, so every validator that receives
            // allRamais_ sees them in that order. The list is rebuilt on each call.
            List<RamalModel> allRamais_ = new List<RamalModel>();
            allRamais_.AddRange(ConfigurationManager.ramaisAnalogicos);
            allRamais_.AddRange(ConfigurationManager.ramaisDect);

            try
            {
                if (!ProgramacaoRamalViewModel.validaCampos(allRamais_, -1))
                {
                    return false;
                }
                if (!GrupoRamalViewModel.validaCampos(ConfigurationManager.grupoRamal))
                {
                    return false;
                }
                
                if (!GrupoCSViewModel.validaCampos(ConfigurationManager.grupoCS))
                {
                    return false;
                }
                
                if (!CodigoParticularViewModel.validaCampos(ConfigurationManager.codigoParticular))
                {
                    return false;
                }

                // PlanoNumeracao gets three lists: the analog list itself, a new list built from
                // the DECT collection by ToList, and the combined list.
                if (!PlanoNumeracaoViewModel.validaCampos(ConfigurationManager.ramaisAnalogicos, ConfigurationManager.ramaisDect.ToList(), allRamais_))
                {
                    return false;
                }

                if (!RamalEmergenciaViewModel.validaCampos(ConfigurationManager.sistema))
                {
                    return false;
                }

                if (!ProgramacaoTroncoViewModel.validaCampos(ConfigurationManager.troncos, -1))
                {
                    return false;
                }

                if (!FidelidadeOperadoraViewModel.validaCampos(ConfigurationManager.sistema, ConfigurationManager.fidelidadeOperadora))
                {
                    return false;
                }

                if (!CalendarioViewModel.validaCampos(ConfigurationManager.informacoes.calendario, ConfigurationManager.feriados, ConfigurationManager.noturno_automatico))
                {
                    return false;
                }

                if (!SenhaViewModel.validaCampos())
                {
                    return false;
                }

                if (!AlarmeViewModel.validaCampos(ConfigurationManager.sistema))
                {
                    return false;
                }

                if (!AcessoExternoRamalViewModel.validaCampos(ConfigurationManager.tabelaPrefixos.ToList(), allRamais_))
                {
                    return false;
                }

                if (!TITeclasViewModel.validaCampos(ConfigurationManager.ti, -1))
                {
                    return false;
                }

                // Reads porteiros[0] and porteiros[1] directly, so porteiros must hold at least
                // two entries. With fewer, the indexing throws, the catch below turns it into
                // false, and the remaining checks are skipped.
                if (!PorteirosViewModel.validaCampos(ConfigurationManager.porteiros, ConfigurationManager.porteiros[0].posicaoFisica, ConfigurationManager.porteiros[1].posicaoFisica))
                {
                    return false;
                }

                if (!ITAViewModel.validaCampos(ConfigurationManager.sistema))
                {
                    return false;
                }

                if (!DespertadorViewModel.validaCampos(ConfigurationManager.ramais))
                {
                    return false;
                }

                if (!CadenciaPersonalizadaViewModel.validaCampos())
				{
					return false;
				}
			}
            catch (Exception ex)
            {
                // Only this log keeps the exception details; the return value is a plain false.
                Logger.Log(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// The setter raises PropertyChanged so bindings switch to the new collection. Items added
        /// to that collection afterwards are reported by ObservableCollection's own change events.
        /// </summary>
        public ObservableCollection<ValidacaoModel> ListaErros
        {
            get { return _ListaErros; }
            set
            {
                _ListaErros = value;
                RaisePropertyChanged("ListaErros");
            }
        }

        public bool hasErrors
        {
            get { return _hasErrors; }
            set
            {
                _hasErrors = value;
                RaisePropertyChanged("hasErrors");
            }
        }

        /// <summary>
        /// Assigning any value, including null or the same string, triggers a full revalidation;
        /// the value itself is only a trigger. Unlike validaModulos, every section runs even after
        /// one fails, and the order differs. Example: if only Alarme and Senha fail, ListaErros
        /// ends as [Alarme, Senha] and hasErrors becomes true. If none fail, the list is empty and
        /// hasErrors becomes false.
        /// </summary>
        public string atualiza
        {
            get { return _atualiza; }
            set
            {
                List<RamalModel> allRamais_ = new List<RamalModel>();
                allRamais_.AddRange(ConfigurationManager.ramaisAnalogicos);
                allRamais_.AddRange(ConfigurationManager.ramaisDect);

                // The new collection is published through the setter before any check runs. Bound
                // views therefore see it empty first and then receive each failing section as it
                // is added.
                ListaErros = new ObservableCollection<ValidacaoModel>();

                try
                {
	                if (!AcessoExternoRamalViewModel.validaCampos(ConfigurationManager.tabelaPrefixos.ToList(), allRamais_))
	                {
	                    // Each entry pairs a label written in the
	                    // [url=page#subpage|_top]text[/url] form with the failing validator's
	                    // static erros list, read right after its validaCampos returned false.
	                    // Entries appear in ListaErros in the order of these checks.
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/PAcessoExterno.xaml|_top]Acesso Externo Ramal[/url]", AcessoExternoRamalViewModel.erros));
	                }
	                if (!AlarmeViewModel.validaCampos(ConfigurationManager.sistema))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Acessorio/Acessorio.xaml#/Pages/Acessorio/PAlarme.xaml|_top]Alarme[/url]", AlarmeViewModel.erros));
	                }
	                if (!SenhaViewModel.validaCampos())
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Sistema/Sistema.xaml#/Pages/Sistema/PSenha.xaml|_top]Senha[/url]", SenhaViewModel.erros));
	                }
	                if (!CalendarioViewModel.validaCampos(ConfigurationManager.informacoes.calendario, ConfigurationManager.feriados, ConfigurationManager.noturno_automatico))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Sistema/Sistema.xaml#/Pages/Sistema/PCalendario.xaml|_top]Calendário[/url]", CalendarioViewModel.erros));
	                }
	                if (!FidelidadeOperadoraViewModel.validaCampos(ConfigurationManager.sistema, ConfigurationManager.fidelidadeOperadora))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Tronco/Tronco.xaml#/Pages/Tronco/PFidelidadeOperadora.xaml|_top]Fidelidade de Operadoras[/url]", FidelidadeOperadoraViewModel.erros));
	                }
					// Troncos and TI keys are validated with the same -1 argument that
					// validaModulos passes.
					if (!ProgramacaoTroncoViewModel.validaCampos(ConfigurationManager.troncos, -1))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Tronco/Tronco.xaml#/Pages/Tronco/PProgramacaoLinha.xaml|_top]Linhas/Troncos[/url]", ProgramacaoTroncoViewModel.erros));
					}
					if (!RamalEmergenciaViewModel.validaCampos(ConfigurationManager.sistema))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/PRamalEmergencia.xaml|_top]Ramal Emergência[/url]", RamalEmergenciaViewModel.erros));
	                }
					if (!PlanoNumeracaoViewModel.validaCampos(ConfigurationManager.ramaisAnalogicos, ConfigurationManager.ramaisDect.ToList(), allRamais_))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/PPlanoNumeracao.xaml|_top]Plano de numeração[/url]", PlanoNumeracaoViewModel.erros));
	                }
					if (!CodigoParticularViewModel.validaCampos(ConfigurationManager.codigoParticular))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/CodigoParticular.xaml|_top]Código Particular[/url]", CodigoParticularViewModel.erros));
	                }
					if (!GrupoCSViewModel.validaCampos(ConfigurationManager.grupoCS))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/GrupoCS.xaml|_top]Grupo Chefe Secretária[/url]", GrupoCSViewModel.erros));
	                }
					if (!GrupoRamalViewModel.validaCampos(ConfigurationManager.grupoRamal))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/PGrupoRamal.xaml|_top]Grupo de Ramal[/url]", GrupoRamalViewModel.erros));
	                }
					// Extension programming receives the combined analog-then-DECT list built at
					// the top of the setter.
					if (!ProgramacaoRamalViewModel.validaCampos(allRamais_, -1))
					{
						ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/Programacao.xaml|_top]Programação de ramal[/url]", ProgramacaoRamalViewModel.erros));
					}
					if (!TITeclasViewModel.validaCampos(ConfigurationManager.ti, -1))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/PTITeclas.xaml|_top]Teclas TI[/url]", TITeclasViewModel.erros));
	                }
					// Needs at least two porteiros entries, as in validaModulos. An out-of-range
					// index here jumps to the catch and skips the ITA, Despertador and Cadência
					// checks that follow.
					if (!PorteirosViewModel.validaCampos(ConfigurationManager.porteiros, ConfigurationManager.porteiros[0].posicaoFisica, ConfigurationManager.porteiros[1].posicaoFisica))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Acessorio/Acessorio.xaml#/Pages/Acessorio/PPorteiros.xaml|_top]Porteiros[/url]", PorteirosViewModel.erros));
	                }
					if (!ITAViewModel.validaCampos(ConfigurationManager.sistema))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Acessorio/Acessorio.xaml#/Pages/Acessorio/PITA.xaml|_top]Atuação Externa (ITA)[/url]", ITAViewModel.erros));
	                }

					if (!DespertadorViewModel.validaCampos(ConfigurationManager.ramais))
	                {
	                    ListaErros.Add(new ValidacaoModel("[url=/Pages/Ramal/Ramal.xaml#/Pages/Ramal/Despertador.xaml|_top]Despertador[/url]", DespertadorViewModel.erros));
	                }
					// This is the last check; an entry for it appears after all the others.
					if (!CadenciaPersonalizadaViewModel.validaCampos())
					{
						ListaErros.Add(new ValidacaoModel("[url=/Pages/Tronco/Tronco.xaml#/Pages/Tronco/PCadenciaPersonalizada.xaml|_top]Cadência personalizada[/url]", CadenciaPersonalizadaViewModel.erros));
					}
				}
                catch (Exception ex)
                {
                    // An exception stops the remaining checks but keeps the entries already added.
                    // It then appends one "Validação" entry carrying only ex.Message.
                    Logger.Log(ex.ToString());
                    ListaErros.Add(new ValidacaoModel("Validação", new List<string> { ex.Message }));
                }
                

                // Computed after the catch, so it also counts the exception entry. hasErrors is
                // false only when the list has no entries.
                hasErrors = ListaErros.Count > 0;
            }
        }
    }
}
