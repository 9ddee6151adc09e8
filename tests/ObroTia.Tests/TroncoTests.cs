/*
 * Runs the trunk screens against the static ConfigurationManager state, and each test first resets
 * that state with Programacao.Nova. Most tests edit trunks, routes, line timings, carrier loyalty,
 * prefixes or the custom cadence. They save and read the file with Salvo, send to the central from
 * ConectaCentral and read it with NaCentral, then reload defaults. Others check validator error
 * lists, copying between trunks with copyValuesTronco, reopening a saved file with LeArquivoJSON,
 * and that a cadence read from a file does not outlive the next Nova.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ObroTia.Model;
using ObroTia.Resources;
using ObroTia.ViewModel;
using Xunit;
using static ObroTia.Tests.Programacao;

namespace ObroTia.Tests
{
    // Telas da aba Tronco: salvar guarda a edição no arquivo, a programação padrão a desfaz e o envio a leva à central.
    public class TroncoTests
    {
        /// <summary>
        /// Four flags, all set, in the same shape as the group selection given to copyValuesTronco,
        /// so the default reload covers every group.
        /// </summary>
        private static readonly List<bool> Todos = new List<bool> { true, true, true, true };

        [Fact]
        public void ProgramacaoDeLinhaSalvaEnviaUmaOuTodasEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            List<TroncoModel> troncos = ConfigurationManager.troncos;
            // The attendant is stored as a reference: ramaisAnalogicos[3] saves as tipo ramal with
            // indice 3.
            troncos[1].atendedor_diurno = ConfigurationManager.ramaisAnalogicos[3];
            troncos[1].tipo_linha = 2;
            troncos[2].tempo_transbordo = 25;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.troncoProgramacaoSalvaProgramacao());
            Assert.Equal("ramal", (string)Salvo("juntor")[1]["atendedor_diurno"]["tipo"]);
            Assert.Equal(3, (int)Salvo("juntor")[1]["atendedor_diurno"]["indice"]);
            Assert.Equal(25, (int)Salvo("juntor")[2]["tempo_transbordo"]);

            // Sending with 1 transmits trunk 1 only, so the central keeps 0 for trunk 2's
            // transbordo until the call with -1 sends every trunk.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.troncoProgramacaoEnviaProgramacao(1));
            Assert.Equal(2, (int)NaCentral(central, "juntor")[1]["tipo_linha"]);
            Assert.Equal(0, (int)NaCentral(central, "juntor")[2]["tempo_transbordo"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.troncoProgramacaoEnviaProgramacao(-1));
            Assert.Equal(25, (int)NaCentral(central, "juntor")[2]["tempo_transbordo"]);

            // -1 with all flags restores every trunk: tipo_linha returns to 4, the attendant to
            // indice 0 and transbordo to 0.
            ConfigurationManager.troncoProgramacaoCarregaPadrao(true, -1, Todos);
            Assert.Equal(4, troncos[1].tipo_linha);
            Assert.Equal(0, troncos[1].atendedor_diurno.indice);
            Assert.Equal(0, troncos[2].tempo_transbordo);
        }

        [Fact]
        public void CopiarConfiguracoesDeUmaLinhaLevaSoOsGruposEscolhidosAsLinhasDestino()
        {
            Programacao.Nova();
            List<TroncoModel> troncos = ConfigurationManager.troncos;
            TroncoModel origem = troncos[0];
            origem.atendedor_noturno = ConfigurationManager.ramaisAnalogicos[2];
            origem.tempo_transbordo = 20;
            origem.rota = 3;

            // Como CopiarConfiguracoesExec com as linhas "2,3" e só "Parâmetros gerais" marcado.
            string[] destinos = "2,3".Split(',');
            // Destinations match the trunk's indice as text, so "2,3" picks the trunks whose
            // indice is 2 or 3, which the asserts show are list positions 2 and 3.
            foreach (TroncoModel t in troncos.Where(t => destinos.Contains(t.indice.ToString())))
                ConfigurationManager.copyValuesTronco(t, origem, new List<bool> { true, false, false, false });

            // Trunk 1 stays at its defaults. Trunks 2 and 3 take the attendant and transbordo from
            // the first group, while rota stays 0 because its group flag was off.
            Assert.Equal(new[] { 0, 2, 2 }, troncos.Skip(1).Select(t => t.atendedor_noturno.indice));
            Assert.Equal(new[] { 0, 20, 20 }, troncos.Skip(1).Select(t => t.tempo_transbordo));
            Assert.Equal(new[] { 0, 0, 0 }, troncos.Skip(1).Select(t => t.rota));
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.troncoProgramacaoSalvaProgramacao());
            // The copy reaches the file only on save, and juntor[3] then carries indice 2.
            Assert.Equal(2, (int)Salvo("juntor")[3]["atendedor_noturno"]["indice"]);
        }

        [Fact]
        public void RotasSalvaDesfazEVoltaAoPadrao()
        {
            Programacao.Nova();
            ConfigurationManager.rotas[2].nome = "Operadora B";

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.rotasSalvaProgramacao());
            Assert.Equal("Operadora B", (string)Salvo("rotas")[2]["nome"]);
            ConfigurationManager.rotas[2].nome = "Outra";
            // false reloads the last saved programming and brings back Operadora B. true reloads
            // the factory value, an empty name.
            ConfigurationManager.rotasCarregaPadrao(false);
            Assert.Equal("Operadora B", ConfigurationManager.rotas[2].nome);
            ConfigurationManager.rotasCarregaPadrao(true);
            Assert.Equal("", ConfigurationManager.rotas[2].nome);
        }

        [Fact]
        public void TemporizacoesDeLinhaSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            ConfigurationManager.sistema.tempo_flash_linha = 6;
            ConfigurationManager.sistema.numero_tentativas_rechamada_numero_externo = 5;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.temporizacoesTroncoSalvaProgramacao());
            Assert.Equal(6, (int)Salvo("sistema")[0]["tempo_flash_linha"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.temporizacoesTroncoEnviaProgramacao());
            Assert.Equal(5, (int)NaCentral(central, "sistema")[0]["numero_tentativas_rechamada_numero_externo"]);

            // Both timings go back to 3 and overwrite the 6 and 5 set above.
            ConfigurationManager.temporizacoesTroncoCarregaPadrao(true);
            Assert.Equal(3, ConfigurationManager.sistema.tempo_flash_linha);
            Assert.Equal(3, ConfigurationManager.sistema.numero_tentativas_rechamada_numero_externo);
        }

        [Fact]
        public void FidelidadeDeOperadoraSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            ConfigurationManager.sistema.fidelidade_operadora = "21";
            // Table 1, cell 8 becomes 15. A cell left blank is saved as 255, as the next entry
            // shows.
            ConfigurationManager.fidelidadeOperadora[1].tabelaFormat[8].valor = "15";
            Assert.True(FidelidadeOperadoraViewModel.validaCampos(ConfigurationManager.sistema, ConfigurationManager.fidelidadeOperadora));

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.fidelidadeOperadoraSalvaProgramacao());
            Assert.Equal("21", (string)Salvo("sistema")[0]["fidelidade_operadora"]);
            Assert.Equal(15, (int)Salvo("horarios_operadora")[1]["tabela"][8]);
            Assert.Equal(255, (int)Salvo("horarios_operadora")[1]["tabela"][9]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.fidelidadeOperadoraEnviaProgramacao());
            Assert.Equal("21", (string)NaCentral(central, "sistema")[0]["fidelidade_operadora"]);
            Assert.Equal(15, (int)NaCentral(central, "horarios_operadora")[1]["tabela"][8]);

            ConfigurationManager.fidelidadeOperadoraCarregaPadrao(true);
            Assert.Equal("", ConfigurationManager.sistema.fidelidade_operadora);
            Assert.Equal("", ConfigurationManager.fidelidadeOperadora[1].tabelaFormat[8].valor);
        }

        [Fact]
        public void FidelidadeDeOperadoraRecusaCodigoQueNaoSejaDoisDigitosDe1a9()
        {
            Programacao.Nova();
            ConfigurationManager.sistema.fidelidade_operadora = "10";
            // Table index 0 is reported as Tabela 1, and its value 7 is rejected there.
            ConfigurationManager.fidelidadeOperadora[0].tabelaFormat[3].valor = "7";

            Assert.False(FidelidadeOperadoraViewModel.validaCampos(ConfigurationManager.sistema, ConfigurationManager.fidelidadeOperadora));
            // Each fault gives its own error in field order, the code first and the table second.
            Assert.Equal(2, FidelidadeOperadoraViewModel.erros.Count);
            Assert.Contains("[u][b]10[/b][/u]", FidelidadeOperadoraViewModel.erros[0]);
            Assert.Contains("[u]7[/u] da Tabela 1", FidelidadeOperadoraViewModel.erros[1]);
        }

        [Fact]
        public void TabelaDePrefixosAteOLimiteComRamaisPermitidosSalvaReabreEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            var prefixos = ConfigurationManager.tabelaPrefixos;
            // Como AdicionarPrefixoExec, até a tabela ter MAX_PREFIXOS_COUNT prefixos.
            while (prefixos.Count < ConfigurationManager.MAX_PREFIXOS_COUNT)
                prefixos.Add(new PrefixoModel
                {
                    indice = prefixos.Count, nome = "0" + prefixos.Count, expressao = "0" + prefixos.Count,
                    tipo = prefixos.Count % 2 == 0 ? "Liberado" : "Bloqueado", padrao = false,
                    ramais_diurno = new List<int> { -1 }, ramais_noturno = new List<int> { -1 }, ramais_cadeado = new List<int> { -1 }
                });
            // Como SalvarAcessoPrefixoRamaisExec com os ramais 1 e 4 escolhidos para o dia.
            prefixos[0].ramais_diurno = new List<int> { 1, 4 };

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.tabelaPrefixosSalvaProgramacao());
            JToken salvos = Salvo("prefixos");
            Assert.Equal(ConfigurationManager.MAX_PREFIXOS_COUNT, salvos.Count());
            // 029 shows that the added entries are saved in order past the five defaults.
            Assert.Equal("029", (string)salvos[29]["expressao"]);
            Assert.Equal(new[] { 1, 4 }, salvos[0]["ramais_diurno"].Select(r => (int)r));
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.tabelaPrefixosEnviaProgramacao());
            Assert.Equal("029", (string)NaCentral(central, "prefixos")[29]["expressao"]);
            Assert.Equal(new[] { 1, 4 }, NaCentral(central, "prefixos")[0]["ramais_diurno"].Select(r => (int)r));

            // Reopening the saved file must keep both the full count and the chosen extensions of
            // entry 0.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.LeArquivoJSON(Programacao.Salva().ToString()));
            Assert.Equal(ConfigurationManager.MAX_PREFIXOS_COUNT, ConfigurationManager.tabelaPrefixos.Count);
            Assert.Equal(new[] { 1, 4 }, ConfigurationManager.tabelaPrefixos[0].ramais_diurno);

            ConfigurationManager.tabelaPrefixosCarregaPadrao(true);
            // Defaults shrink the table back to five entries.
            Assert.Equal(5, ConfigurationManager.tabelaPrefixos.Count);
            Assert.Equal(new[] { -1 }, ConfigurationManager.tabelaPrefixos[0].ramais_diurno);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.tabelaPrefixosSalvaProgramacao());
            // After the shrink, the file still has an entry at position 5, with an empty
            // expression.
            Assert.Equal("", (string)Salvo("prefixos")[5]["expressao"]);
        }

        [Fact]
        public void CadenciaPersonalizadaSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            CadenciaPersonalizadaModel cadencia = ConfigurationManager.cadenciaPersonalizada;
            // Como o Construtor da tela: a expressão vem do sistema e um ciclo vazio fica para edição.
            cadencia.expression = ConfigurationManager.sistema.cadencia_desligamento_personalizada1;
            // Adding a cycle leaves two, so the model already held one cycle after the expression
            // was set. That first cycle is the one edited.
            cadencia.ciclos.Add(new CiclosCadenciaModel(cadencia, 1, 0, 0));
            cadencia.ciclos[0].tempo_ligado = 400;
            cadencia.ciclos[0].tempo_desligado = 200;
            Assert.Equal(2, cadencia.ciclos.Count);
            Assert.True(CadenciaPersonalizadaViewModel.validaCampos());
            // Copies the edited expression back into sistema, so the model and sistema agree
            // before save.
            ConfigurationManager.sistema.cadencia_desligamento_personalizada1 = cadencia.expression;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.cadenciaPersonalizadaSalvaProgramacao());
            Assert.Equal("0104000200", (string)Salvo("sistema")[0]["cadencia_desligamento_personalizada1"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.cadenciaPersonalizadaEnviaProgramacao());
            Assert.Equal("0104000200", (string)NaCentral(central, "sistema")[0]["cadencia_desligamento_personalizada1"]);

            ConfigurationManager.cadenciaPersonalizadaCarregaPadrao(true);
            Assert.Equal("", ConfigurationManager.sistema.cadencia_desligamento_personalizada1);
        }

        [Fact]
        public void CadenciaPersonalizadaRecusaCicloIncompleto()
        {
            Programacao.Nova();
            CadenciaPersonalizadaModel cadencia = ConfigurationManager.cadenciaPersonalizada;
            cadencia.expression = "0104000200";
            cadencia.ciclos.Add(new CiclosCadenciaModel(cadencia, 2, 0, 0));
            // Cycle 2 has an on time but no off time. Validation fails with a single error and
            // leaves the expression unchanged.
            cadencia.ciclos[1].tempo_ligado = 300;

            Assert.False(CadenciaPersonalizadaViewModel.validaCampos());
            Assert.Contains("Ciclo 2[/u][/b] está incompleto", CadenciaPersonalizadaViewModel.erros.Single());
            Assert.Equal("0104000200", cadencia.expression);

            // Apagar o ciclo 1 traz para o seu lugar o ciclo seguinte, mesmo sem tempo ligado.
            cadencia.ciclos[1].tempo_ligado = 0;
            // Cycle 2 gets an off time only, then both of cycle 1's times are zeroed. That removes
            // cycle 1, so index 0 then reads 0 and 300.
            cadencia.ciclos[1].tempo_desligado = 300;
            cadencia.ciclos[0].tempo_ligado = 0;
            cadencia.ciclos[0].tempo_desligado = 0;
            Assert.Equal((0, 300), (cadencia.ciclos[0].tempo_ligado, cadencia.ciclos[0].tempo_desligado));
        }

        [Fact]
        public void CadenciaLivreDeUmArquivoNaoFicaNaProgramacaoAbertaDepois()
        {
            Programacao.Nova();
            JObject arquivo = JObject.Parse(ConfigurationManager.getJSONSerializedOriginal(false));
            // A value that is not a cycle list is still accepted by LeArquivoJSON and copied as it
            // is into the cadence model.
            arquivo["programacao"]["sistema"][0]["cadencia_desligamento_personalizada1"] = "A5B";
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.LeArquivoJSON(arquivo.ToString()));
            Assert.Equal("A5B", ConfigurationManager.cadenciaPersonalizada.expression);

            // Nova has to reset the cadence model too, or the previous file's expression would
            // carry into the new programming.
            Programacao.Nova();
            Assert.Equal("", ConfigurationManager.cadenciaPersonalizada.expression);
        }
    }
}
