/*
 * When the page loads, it compares every configuration area kept in the static
 * ConfigurationManager against its saved original copy. For each area it shows or collapses one
 * indicator element. Per-extension settings are checked with RamalModel's static comparers, one
 * per settings group. List-based areas are compared entry by entry with EqualsObj and stop at the
 * first mismatch. System-wide settings are compared field by field or through the sistema object's
 * EhIgual* and AlterouAlarme helpers. Both snapshots must already be filled in
 * ConfigurationManager before this page is shown.
 */
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using ObroTia.Model;
using ObroTia.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ObroTia.Pages.Arquivo
{
  /// <summary>
  /// Interaction logic for PProgramacoesAlteradas.xaml
  /// </summary>
  public partial class PProgramacoesAlteradas : UserControl, IContent
  {
    public PProgramacoesAlteradas()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The IContent navigation callbacks are empty, so the comparison runs only in the Loaded
    /// handler below.
    /// </summary>
    public void OnFragmentNavigation(FragmentNavigationEventArgs e) { }
    public void OnNavigatedFrom(NavigationEventArgs e) { }
    public void OnNavigatedTo(NavigationEventArgs e) { }
    public void OnNavigatingFrom(NavigatingCancelEventArgs e) { }

    /// <summary>
    /// Verificar todas as programações que foram alteradas
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Local lists are filled from the shared original and current extension collections; the
      // loop pairs them by index, so position i in each must describe the same extension.
      List<RamalModel> ramaisOriginal = new List<RamalModel>(),
        ramaisAtuais = new List<RamalModel>();

      ramaisOriginal.AddRange(ConfigurationManager.ramaisOriginal);
      ramaisAtuais.AddRange(ConfigurationManager.ramais);

      // One flag per per-extension settings group; each flag turns true as soon as any extension
      // differs in that group and is never reset.
      bool progAgenda = false, progDespertador = false, progRamal = false, progPlanoNumeracao = false, progRamalEconomico = false, progRotasEspeciais = false;

      // The loop runs over the original count and reads ramaisAtuais at the same index.
      for (int i = 0; i < ramaisOriginal.Count; i++)
      {
        //Agenda
        if (RamalModel.ProgramacaoAgendaAlterada(ramaisOriginal[i], ramaisAtuais[i]))
          progAgenda = true;

        //Ramal
        if (RamalModel.ProgramacaoRamalAlterada(ramaisOriginal[i], ramaisAtuais[i]))
          progRamal = true;

        //Despertador
        if (RamalModel.ProgramacaoDespertadorAlterada(ramaisOriginal[i], ramaisAtuais[i]))
          progDespertador = true;

        //Plano de numeração
        if (RamalModel.ProgramacaoPlanoNumeracaoAlterada(ramaisOriginal[i], ramaisAtuais[i]))
          progPlanoNumeracao = true;

        //Ramal econômico
        if (RamalModel.ProgramacaoRamalEconomicoAlterada(ramaisOriginal[i], ramaisAtuais[i]))
          progRamalEconomico = true;

        //Rotas especiais
        if (RamalModel.ProgramacaoRotasEspeciaisAlterada(ramaisOriginal[i], ramaisAtuais[i]))
          progRotasEspeciais = true;

        // Once all six flags are true, no later extension can change the outcome, so the scan
        // stops early; for example, if extension 0 differs in every group, the loop ends after i =
        // 0.
        if (progAgenda && progDespertador && progRamal && progPlanoNumeracao && progRamalEconomico && progRotasEspeciais)
          break;
      }

      // Collapsed rather than Hidden, so rows for unchanged groups take no layout space.
      this.progAgenda.Visibility = progAgenda ? Visibility.Visible : Visibility.Collapsed;
      this.progRamal.Visibility = progRamal ? Visibility.Visible : Visibility.Collapsed;
      this.progDespertador.Visibility = progDespertador ? Visibility.Visible : Visibility.Collapsed;
      this.progPlanoNumeracao.Visibility = progPlanoNumeracao ? Visibility.Visible : Visibility.Collapsed;
      this.progRamalEconomico.Visibility = progRamalEconomico ? Visibility.Visible : Visibility.Collapsed;
      this.progRotasEspeciais.Visibility = progRotasEspeciais ? Visibility.Visible : Visibility.Collapsed;

      bool progGrupoRamalChanged = false;

      // Extension groups are compared by position with EqualsObj; the first differing entry is
      // enough to show the row.
      for (int i = 0; i < ConfigurationManager.grupoRamalOriginal.Count; i++)
      {
        if (!ConfigurationManager.grupoRamalOriginal[i].EqualsObj(ConfigurationManager.grupoRamal[i]))
        {
          progGrupoRamalChanged = true;
          break;
        }
      }

      progGrupoRamal.Visibility = progGrupoRamalChanged ? Visibility.Visible : Visibility.Collapsed;

      bool progGrpCSChanged = false;

      // Same positional comparison for grupoCS, bounded by the original list's count.
      for (int i = 0; i < ConfigurationManager.grupoCSOriginal.Count; i++)
      {
        if (!ConfigurationManager.grupoCSOriginal[i].EqualsObj(ConfigurationManager.grupoCS[i]))
        {
          progGrpCSChanged = true;
          break;
        }
      }

      progGrupoCS.Visibility = progGrpCSChanged ? Visibility.Visible : Visibility.Collapsed;

      bool specialCodeChanged = false;

      // From here on, several loops are bounded by the current list's count and index the original
      // list at the same position.
      for (int i = 0; i < ConfigurationManager.codigoParticular.Count; i++)
      {
        if (!ConfigurationManager.codigoParticularOriginal[i].EqualsObj(ConfigurationManager.codigoParticular[i]))
        {
          specialCodeChanged = true;
          break;
        }
      }

      progCodigoParticular.Visibility = specialCodeChanged ? Visibility.Visible : Visibility.Collapsed;

      //Agenda coletiva
      bool agendaColetivaChanged = false;

      // Collective agenda entries are compared by position; any single differing entry marks the
      // whole area as changed.
      for (int i = 0; i < ConfigurationManager.agendaGeral.Count; i++)
      {
        if (!ConfigurationManager.agendaGeralOriginal[i].EqualsObj(ConfigurationManager.agendaGeral[i]))
        {
          agendaColetivaChanged = true;
          break;
        }
      }

      progAgendaColetiva.Visibility = agendaColetivaChanged ? Visibility.Visible : Visibility.Collapsed;

      //Teclas TI
      bool teclasTIChanged = false;

      // TI key entries follow the same first-mismatch pattern.
      for (int i = 0; i < ConfigurationManager.ti.Count; i++)
      {
        if (!ConfigurationManager.tiOriginal[i].EqualsObj(ConfigurationManager.ti[i]))
        {
          teclasTIChanged = true;
          break;
        }
      }

      progTeclasTI.Visibility = teclasTIChanged ? Visibility.Visible : Visibility.Collapsed;

      //Troncos
      bool troncosChanged = false;

      // Trunks are compared entry by entry and stop at the first difference.
      for (int i = 0; i < ConfigurationManager.troncos.Count; i++)
      {
        if (!ConfigurationManager.troncosOriginal[i].EqualsObj(ConfigurationManager.troncos[i]))
        {
          troncosChanged = true;
          break;
        }
      }

      progTroncos.Visibility = troncosChanged ? Visibility.Visible : Visibility.Collapsed;

      //Rotas
      bool rotasChanged = false;

      // Routes use the same positional EqualsObj scan.
      for (int i = 0; i < ConfigurationManager.rotas.Count; i++)
      {
        if (!ConfigurationManager.rotasOriginal[i].EqualsObj(ConfigurationManager.rotas[i]))
        {
          rotasChanged = true;
          break;
        }
      }

      progRotas.Visibility = rotasChanged ? Visibility.Visible : Visibility.Collapsed;

      //Porteiros
      bool porteirosChanged = false;

      // Porteiro entries use the same positional EqualsObj scan.
      for (int i = 0; i < ConfigurationManager.porteiros.Count; i++)
      {
        if (!ConfigurationManager.porteirosOriginal[i].EqualsObj(ConfigurationManager.porteiros[i]))
        {
          porteirosChanged = true;
          break;
        }
      }

      progPorteiro.Visibility = porteirosChanged ? Visibility.Visible : Visibility.Collapsed;

      // Short aliases for the current and original system settings objects, which feed all the
      // field-level checks below.
      var sistema = ConfigurationManager.sistema;
      var sistemaOriginal = ConfigurationManager.sistemaOriginal;

      //Ramal de emergência
      bool emergenciaChanged = sistema.ramal_realiza_chamada_emergencia.indice != sistemaOriginal.ramal_realiza_chamada_emergencia.indice
        || sistema.ramal_realiza_chamada_emergencia.tipo != sistemaOriginal.ramal_realiza_chamada_emergencia.tipo
        || sistema.destino_chamada_emergencia.indice != sistemaOriginal.destino_chamada_emergencia.indice
        || sistema.destino_chamada_emergencia.tipo != sistemaOriginal.destino_chamada_emergencia.tipo
        || sistema.numero_externo_chamada_emergencia != sistemaOriginal.numero_externo_chamada_emergencia;

      // The emergency row appears if any of five fields differs: index or type of the calling
      // extension, index or type of the destination, or the external number.
      progRamalEmergencia.Visibility = emergenciaChanged ? Visibility.Visible : Visibility.Collapsed;

      //ITA
      bool itaChanged = !sistema.EhIgualITA(sistemaOriginal);

      // EhIgualITA reports equality, so its result is negated to get the changed flag.
      progITA.Visibility = itaChanged ? Visibility.Visible : Visibility.Collapsed;

      //Temporizações de tronco
      bool temporizacoesChanged = sistema.numero_tentativas_rechamada_numero_externo != sistemaOriginal.numero_tentativas_rechamada_numero_externo
        || sistema.tempo_entre_tentativas_rechamada_numero_externo != sistemaOriginal.tempo_entre_tentativas_rechamada_numero_externo
        || sistema.tempo_flash_linha != sistemaOriginal.tempo_flash_linha;

      // Trunk timing covers three fields: the retry count, the interval between retries to an
      // external number, and the line flash time.
      progTemporizacoesTronco.Visibility = temporizacoesChanged ? Visibility.Visible : Visibility.Collapsed;

      //Fidelidade de operadora
      bool fidelidadeChanged = !ConfigurationManager.fidelidadeOperadora[0].EqualsObj(ConfigurationManager.fidelidadeOperadoraOriginal[0])
        || !ConfigurationManager.fidelidadeOperadora[1].EqualsObj(ConfigurationManager.fidelidadeOperadoraOriginal[1])
        || sistema.fidelidade_operadora != sistemaOriginal.fidelidade_operadora;

      // Carrier loyalty compares the first two entries of fidelidadeOperadora with their
      // originals, plus the system-level flag, so each list needs at least two entries.
      progFidelidadeOperadora.Visibility = fidelidadeChanged ? Visibility.Visible : Visibility.Collapsed;

      //Programações diversas do sistema
      bool diversasChanged = sistema.permite_conferencia != sistemaOriginal.permite_conferencia
        || sistema.retorna_apos_transferencia != sistemaOriginal.retorna_apos_transferencia
        || sistema.permite_cpa != sistemaOriginal.permite_cpa
        || sistema.sinaliza_tom_ocupado_ramal_atendedor != sistemaOriginal.sinaliza_tom_ocupado_ramal_atendedor
        || sistema.permite_transferencia_codigo_particular != sistemaOriginal.permite_transferencia_codigo_particular
        || sistema.sinaliza_nao_atendidas != sistemaOriginal.sinaliza_nao_atendidas
        || sistema.permite_captura_geral != sistemaOriginal.permite_captura_geral;

      // Miscellaneous system options: a difference in any one of the seven flags compared above
      // shows the row.
      progProgDiversasSistema.Visibility = diversasChanged ? Visibility.Visible : Visibility.Collapsed;

      //Calendário
      bool calendarioChanged = !sistema.EhIgualCalendario(sistemaOriginal);

      // Calendar equality is delegated to EhIgualCalendario and negated.
      progCalendario.Visibility = calendarioChanged ? Visibility.Visible : Visibility.Collapsed;

      //Senha
      bool senhaChanged = sistema.tamanho_senha_ramais != sistemaOriginal.tamanho_senha_ramais;

      // Only the extension password length is compared for the password row.
      progSenha.Visibility = senhaChanged ? Visibility.Visible : Visibility.Collapsed;

      //DISA
      bool disaChanged = !sistema.EhIgualDISA(sistemaOriginal);

      // DISA equality is delegated to EhIgualDISA and negated.
      progDISA.Visibility = disaChanged ? Visibility.Visible : Visibility.Collapsed;

      //Bilhetagem
      bool bilhetagemChanged = !sistema.EhIgualBilhetagem(sistemaOriginal);

      // Billing equality is delegated to EhIgualBilhetagem and negated.
      progBilhetagem.Visibility = bilhetagemChanged ? Visibility.Visible : Visibility.Collapsed;

      //Tabela de prefixos
      bool tabelaPrefixosChanged = ConfigurationManager.tabelaPrefixos.Count != ConfigurationManager.tabelaPrefixosOriginal.Count;

      // A count difference alone marks the prefix table as changed. The entry loop runs only when
      // counts match, so every index is valid in both lists; for example, 5 current entries
      // against 4 original ones sets the flag without looping.
      if (!tabelaPrefixosChanged)
      {
        for (int i = 0; i < ConfigurationManager.tabelaPrefixos.Count; i++)
        {
          if (!ConfigurationManager.tabelaPrefixosOriginal[i].EqualsObj(ConfigurationManager.tabelaPrefixos[i]))
          {
            tabelaPrefixosChanged = true;
            break;
          }
        }
      }

      progTabelaPrefixos.Visibility = tabelaPrefixosChanged ? Visibility.Visible : Visibility.Collapsed;

      //Prefixos por ramal
      bool prefixosRamalChanged = false;
      // Per-extension prefix settings are compared only over the entries both tables share, using
      // EqualsObjRamal. With 5 current and 4 original entries, indices 0 to 3 are checked, so
      // added or removed rows alone do not set this flag.
      int prefixosComuns = Math.Min(ConfigurationManager.tabelaPrefixos.Count, ConfigurationManager.tabelaPrefixosOriginal.Count);

      for (int i = 0; i < prefixosComuns; i++)
      {
        if (!ConfigurationManager.tabelaPrefixosOriginal[i].EqualsObjRamal(ConfigurationManager.tabelaPrefixos[i]))
        {
          prefixosRamalChanged = true;
          break;
        }
      }

      progPrefixosRamal.Visibility = prefixosRamalChanged ? Visibility.Visible : Visibility.Collapsed;

      //Alarme
      bool alarmeChanged = sistema.AlterouAlarme(sistemaOriginal);

      // Unlike the EhIgual* helpers, AlterouAlarme already answers whether something changed, so
      // it is not negated.
      progAlarme.Visibility = alarmeChanged ? Visibility.Visible : Visibility.Collapsed;

      //Cadências personalizadas
      bool cadenciasChanged = ConfigurationManager.cadenciaPersonalizada.expression != sistemaOriginal.cadencia_desligamento_personalizada1;

      // The custom cadence expression held in ConfigurationManager is compared with the original
      // system's cadencia_desligamento_personalizada1 field only.
      progCadenciasPersonalizadas.Visibility = cadenciasChanged ? Visibility.Visible : Visibility.Collapsed;

    }//user control loaded  
   
  }
}
