/*
 * Covers the screens of the Ramal tab. Each test reloads the default Modulare programming with
 * Programacao.Nova. Most then connect a simulated central and edit ConfigurationManager's static
 * lists. Next they call the screen's Salva method and read the open file through Salvo, then its
 * Envia method and read the central's file through NaCentral. They finish with CarregaPadrao to
 * check that the defaults return. The other tests pass edited lists to a view model's static
 * validaCampos and then read its erros list.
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
    // Telas da aba Ramal: salvar guarda a edição no arquivo, a programação padrão a desfaz e o envio a leva à central.
    public class RamalTests
    {
        [Fact]
        public void ProgramacaoDeRamalSalvaEnviaEVoltaAoPadraoSoNosItensEscolhidos()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            ConfigurationManager.ramais[1].tempo_retencao = 60;
            ConfigurationManager.ramais[1].senha = "1234";

            // Salvo reads Programacao.Arquivo, the file Nova marked as open, so this checks what
            // saving wrote there.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ramalProgramacaoSalvaProgramacao());
            Assert.Equal(60, (int)Salvo("ramal")[1]["tempo_retencao"]);
            // Sending takes the extension index and writes that extension into the central's file.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ramalProgramacaoEnviaProgramacao(1));
            Assert.Equal("1234", (string)NaCentral(central, "ramal")[1]["senha"]);

            // The list flags which items return to default; only the second is set, and the test
            // expects retention time to go back to 30 while the password stays "1234".
            ConfigurationManager.ramalProgramacaoCarregaPadrao(true, 1, new List<bool> { false, true, false, false, false, false });
            Assert.Equal(30, ConfigurationManager.ramais[1].tempo_retencao);
            Assert.Equal("1234", ConfigurationManager.ramais[1].senha);
        }

        [Fact]
        public void AgendaParticularNumeraAsEntradasDeCadaRamalEMandaCadaUmaAoSeuLugar()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            List<AgendaParticularModel> agenda = ConfigurationManager.ramais[0].agendaParticular;
            // Each extension numbers its ten entries 0 to 9 locally, in both the edited and the
            // default lists. The file and the central instead keep them in one shared agenda list
            // keyed by indiceAgendaFw.
            Assert.Equal(Enumerable.Range(0, 10), agenda.Select(a => a.indice));
            Assert.Equal(Enumerable.Range(0, 10), ConfigurationManager.ramaisPadrao[0].agendaParticular.Select(a => a.indice));
            agenda[1].numero = "33334444";

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.agendaParticularSalvaProgramacao());
            JToken salva = Salvo("agenda");
            // Single also asserts that exactly one stored entry has that firmware index, and the
            // untouched entry 0 must stay blank, so entries do not overwrite each other.
            Assert.Equal("33334444", (string)salva.Single(a => (int)a["indice"] == agenda[1].indiceAgendaFw)["numero"]);
            Assert.Equal("", (string)salva.Single(a => (int)a["indice"] == agenda[0].indiceAgendaFw)["numero"]);
            // Sending for extension 0 must place each entry at its own firmware index in the
            // central's list.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.agendaParticularEnviaProgramacao(0));
            JToken naCentral = NaCentral(central, "agenda");
            Assert.Equal("33334444", (string)naCentral.Single(a => (int)a["indice"] == agenda[1].indiceAgendaFw)["numero"]);
            Assert.Equal("", (string)naCentral.Single(a => (int)a["indice"] == agenda[0].indiceAgendaFw)["numero"]);

            ConfigurationManager.agendaParticularCarregaPadrao(true, 0);
            Assert.Equal("", agenda[1].numero);
        }

        [Fact]
        public void AcessoExternoDoRamalSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            // Only a new model is built here, yet the assertions expect 3 in prefix 0's
            // ramais_diurno, so setting diurno on it changes tabelaPrefixos itself.
            new AcessoExternoModel(3, 0, false, false, false, "00", "DDI").diurno = true;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.acessoExternoRamalSalvaProgramacao());
            Assert.Contains(3, Salvo("prefixos")[0]["ramais_diurno"].Values<int>());
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.acessoExternoRamalEnviaProgramacao());
            Assert.Contains(3, NaCentral(central, "prefixos")[0]["ramais_diurno"].Values<int>());

            ConfigurationManager.acessoExternoRamalCarregaPadrao(true);
            Assert.DoesNotContain(3, ConfigurationManager.tabelaPrefixos[0].ramais_diurno);
        }

        [Fact]
        public void DespertadorSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            RamalModel ramal = ConfigurationManager.ramais[2];
            ramal.tipo_despertador = (int)DespertadorFrequencia.DIARIAMENTE;
            // The hour is parsed from this text: 7:30 PM is stored as hour 19 and minute 30, as
            // the checks below show, and DIARIAMENTE is stored as 2.
            ramal.horaFormatada = "1/1/2000 7:30:00 PM";
            ConfigurationManager.sistema.tempo_despertador = 35;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.despertadorSalvaProgramacao());
            Assert.Equal(19, (int)Salvo("ramal")[2]["hora_despertador"]);
            // System settings are stored as a one-item list, hence index 0.
            Assert.Equal(35, (int)Salvo("sistema")[0]["tempo_despertador"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.despertadorEnviaProgramacao());
            Assert.Equal(30, (int)NaCentral(central, "ramal")[2]["minuto_despertador"]);
            Assert.Equal(2, (int)NaCentral(central, "ramal")[2]["tipo_despertador"]);

            ConfigurationManager.despertadorCarregaPadrao(true);
            Assert.Equal(255, ramal.hora_despertador);
            Assert.Equal(25, ConfigurationManager.sistema.tempo_despertador);
        }

        [Fact]
        public void DespertadorRecusaHoraVaziaERepetidamenteAMeiaNoite()
        {
            Programacao.Nova();
            RamalModel ramal = ConfigurationManager.ramais[2];
            ramal.tipo_despertador = (int)DespertadorFrequencia.UMAVEZ;
            // A one-time alarm with no hour fails; midnight then passes, so a zero hour is allowed
            // for a single alarm.
            Assert.False(DespertadorViewModel.validaCampos(ConfigurationManager.ramais));

            ramal.horaFormatada = "1/1/2000 12:00:00 AM";
            Assert.True(DespertadorViewModel.validaCampos(ConfigurationManager.ramais));

            ramal.tipo_despertador = (int)DespertadorFrequencia.REPETIDAMENTE;
            ramal.horaFormatadaUltimoDisparo = "1/1/2000 8:00:00 AM";
            // A repeating alarm at midnight fails, and the single message says the hour cannot be
            // zero.
            Assert.False(DespertadorViewModel.validaCampos(ConfigurationManager.ramais));
            Assert.Contains("a hora não pode ser zero", DespertadorViewModel.erros.Single());
        }

        [Fact]
        public void GrupoDeRamaisSalvaEVoltaAoPadrao()
        {
            Programacao.Nova();
            // No central is connected; saving only writes the open file.
            ConfigurationManager.grupoRamal[1].tempo_desvio = 30;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.grupoRamaisSalvaProgramacao());
            Assert.Equal(30, (int)Salvo("grupo_ramal")[1]["tempo_desvio"]);

            ConfigurationManager.grupoRamaisCarregaPadrao(true);
            Assert.Equal(15, ConfigurationManager.grupoRamal[1].tempo_desvio);
        }

        [Fact]
        public void GrupoDeRamaisRecusaParticipanteRepetido()
        {
            Programacao.Nova();
            ConfigurationManager.grupoRamal[0].ramais[0] = ConfigurationManager.ramais[4];
            ConfigurationManager.grupoRamal[0].ramais[1] = ConfigurationManager.ramais[5];
            Assert.True(GrupoRamalViewModel.validaCampos(ConfigurationManager.grupoRamal));

            ConfigurationManager.grupoRamal[0].ramais[1] = ConfigurationManager.ramais[4];
            // Extension 4 now fills two slots of the same group, which validation refuses.
            Assert.False(GrupoRamalViewModel.validaCampos(ConfigurationManager.grupoRamal));
        }

        [Fact]
        public void GrupoChefeSecretariaSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            ConfigurationManager.grupoCS[0].chefe1 = ConfigurationManager.ramais[1];
            ConfigurationManager.grupoCS[0].secretaria1 = ConfigurationManager.ramais[2];

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.grupoCSSalvaProgramacao());
            // Boss and secretary slots are saved as identity objects with tipo and indice, not as
            // bare indices.
            Assert.Equal(1, (int)Salvo("chefe_secretaria")[0]["chefe1"]["indice"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.grupoCSEnviaProgramacao());
            Assert.Equal("ramal", (string)NaCentral(central, "chefe_secretaria")[0]["secretaria1"]["tipo"]);
            Assert.Equal(2, (int)NaCentral(central, "chefe_secretaria")[0]["secretaria1"]["indice"]);

            ConfigurationManager.grupoCSCarregaPadrao(true);
            Assert.Equal("invalido", ConfigurationManager.grupoCS[0].chefe1.tipo);
        }

        [Fact]
        public void GrupoChefeSecretariaPedeChefeESecretariaSemRepetirParticipante()
        {
            Programacao.Nova();
            List<GrupoCSModel> grupos = ConfigurationManager.grupoCS;
            grupos[0].chefe1 = ConfigurationManager.ramais[1];
            // With only chefe1 set, the group is incomplete; adding secretaria1 below makes it
            // valid.
            Assert.False(GrupoCSViewModel.validaCampos(grupos));
            Assert.Contains("no mínimo um chefe e uma secretária", GrupoCSViewModel.erros.Single());

            grupos[0].secretaria1 = ConfigurationManager.ramais[2];
            Assert.True(GrupoCSViewModel.validaCampos(grupos));

            grupos[0].secretaria2 = ConfigurationManager.ramais[1];
            // The same extension as boss and secretary in one group fails; it is reset to
            // invalidoIdentidade before the next case.
            Assert.False(GrupoCSViewModel.validaCampos(grupos));
            grupos[0].secretaria2 = ConfigurationManager.invalidoIdentidade;
            grupos[1].chefe1 = ConfigurationManager.ramais[2];
            grupos[1].secretaria1 = ConfigurationManager.ramais[3];
            // Group 1 reuses extension 2, already secretary of group 0, so validation fails
            // although each group alone is valid; the cross-group message comes first.
            Assert.False(GrupoCSViewModel.validaCampos(grupos));
            Assert.Contains("participante em outro grupo", GrupoCSViewModel.erros.First());
        }

        [Fact]
        public void CodigoParticularSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            ConfigurationManager.codigoParticular[0].ramal = ConfigurationManager.ramais[2];
            ConfigurationManager.codigoParticular[0].senha = "1234";

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.codigoParticularSalvaProgramacao());
            // The code's extension is saved as a bare index in indice_ramal, unlike the identity
            // objects of other lists; the restore sets it to 255.
            Assert.Equal(2, (int)Salvo("codigo_particular")[0]["indice_ramal"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.codigoParticularEnviaProgramacao());
            Assert.Equal("1234", (string)NaCentral(central, "codigo_particular")[0]["senha"]);
            Assert.Equal(2, (int)NaCentral(central, "codigo_particular")[0]["indice_ramal"]);

            ConfigurationManager.codigoParticularCarregaPadrao(true);
            Assert.Equal("", ConfigurationManager.codigoParticular[0].senha);
            Assert.Equal(255, ConfigurationManager.codigoParticular[0].indice_ramal);
        }

        [Fact]
        public void CodigoParticularRecusaSenhaComMenosDeQuatroDigitos()
        {
            Programacao.Nova();
            ConfigurationManager.codigoParticular[5].senha = "123";
            Assert.False(CodigoParticularViewModel.validaCampos(ConfigurationManager.codigoParticular));
            // The message names code 5 as "05" in the screen's markup; a four-digit password then
            // passes.
            Assert.Contains("[u][b]05[/b][/u] está inválida", CodigoParticularViewModel.erros.Single());

            ConfigurationManager.codigoParticular[5].senha = "1234";
            Assert.True(CodigoParticularViewModel.validaCampos(ConfigurationManager.codigoParticular));
        }

        [Fact]
        public void PlanoDeNumeracaoSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            ConfigurationManager.ramais[0].nome = "220";

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.planoNumeracaoSalvaProgramacao());
            // An extension's dial number is its nome field; the default for position 0 is "20".
            Assert.Equal("220", (string)Salvo("ramal")[0]["nome"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.planoNumeracaoEnviaProgramacao());
            Assert.Equal("220", (string)NaCentral(central, "ramal")[0]["nome"]);

            ConfigurationManager.planoNumeracaoCarregaPadrao(true);
            Assert.Equal("20", ConfigurationManager.ramais[0].nome);
        }

        [Fact]
        public void PlanoDeNumeracaoRecusaNumeroInvalidoERepetido()
        {
            Programacao.Nova();
            // Analog and DECT lists are passed separately along with the full list, and the
            // default numbering must validate.
            List<RamalModel> analogicos = ConfigurationManager.ramaisAnalogicos;
            List<RamalModel> dect = ConfigurationManager.ramaisDect.ToList();
            Assert.True(PlanoNumeracaoViewModel.validaCampos(analogicos, dect, ConfigurationManager.ramais));

            foreach (string invalido in new[] { "40", "20a" })
            {
                // "40" and "20a" are each rejected for position 0 with exactly one message.
                analogicos[0].nome = invalido;
                Assert.False(PlanoNumeracaoViewModel.validaCampos(analogicos, dect, ConfigurationManager.ramais));
                Assert.Contains("posição [u][b]0[/b][/u] está com o número inválido", PlanoNumeracaoViewModel.erros.Single());
            }

            // Validation trims the spaces in place, as the next check shows, and "31" then counts
            // as repeated, reported twice.
            analogicos[0].nome = " 31 ";
            Assert.False(PlanoNumeracaoViewModel.validaCampos(analogicos, dect, ConfigurationManager.ramais));
            Assert.Equal("31", analogicos[0].nome);
            Assert.Equal(2, PlanoNumeracaoViewModel.erros.Count(e => e.Contains("número repetido")));
        }

        [Fact]
        public void RamaisEconomicosSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            ConfigurationManager.ramais[3].tempo_ramal_economico_originada = 10;
            ConfigurationManager.ramais[3].tempo_ramal_economico_atendida = 20;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ramaisEconomicosSalvaProgramacao());
            // Originated and answered economy times are separate fields, and the default
            // originated time is 0.
            Assert.Equal(10, (int)Salvo("ramal")[3]["tempo_ramal_economico_originada"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ramaisEconomicosEnviaProgramacao());
            Assert.Equal(20, (int)NaCentral(central, "ramal")[3]["tempo_ramal_economico_atendida"]);

            ConfigurationManager.ramaisEconomicosCarregaPadrao(true);
            Assert.Equal(0, ConfigurationManager.ramais[3].tempo_ramal_economico_originada);
        }

        [Fact]
        public void RamalDeEmergenciaSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            ConfigurationManager.sistema.ramal_realiza_chamada_emergencia = ConfigurationManager.ramais[1];
            // The emergency destination can be a route as well as an extension; it is sent as an
            // identity with tipo "rota".
            ConfigurationManager.sistema.destino_chamada_emergencia = ConfigurationManager.rotas[0];
            ConfigurationManager.sistema.numero_externo_chamada_emergencia = "190";

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ramalEmergenciaSalvaProgramacao());
            Assert.Equal(1, (int)Salvo("sistema")[0]["ramal_realiza_chamada_emergencia"]["indice"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ramalEmergenciaEnviaProgramacao());
            JToken sistema = NaCentral(central, "sistema")[0];
            Assert.Equal("rota", (string)sistema["destino_chamada_emergencia"]["tipo"]);
            Assert.Equal("190", (string)sistema["numero_externo_chamada_emergencia"]);

            ConfigurationManager.ramalEmergenciaCarregaPadrao(true);
            Assert.Equal("invalido", ConfigurationManager.sistema.ramal_realiza_chamada_emergencia.tipo);
            Assert.Equal("", ConfigurationManager.sistema.numero_externo_chamada_emergencia);
        }

        [Fact]
        public void RamalDeEmergenciaNaoPodeChamarASiMesmo()
        {
            Programacao.Nova();
            ConfigurationManager.sistema.ramal_realiza_chamada_emergencia = ConfigurationManager.ramais[1];
            ConfigurationManager.sistema.destino_chamada_emergencia = ConfigurationManager.ramais[1];
            // An extension set to call itself in an emergency fails; a different extension as
            // destination passes.
            Assert.False(RamalEmergenciaViewModel.validaCampos(ConfigurationManager.sistema));

            ConfigurationManager.sistema.destino_chamada_emergencia = ConfigurationManager.ramais[2];
            Assert.True(RamalEmergenciaViewModel.validaCampos(ConfigurationManager.sistema));
        }

        [Fact]
        public void RotasEspeciaisGuardamEEnviamAMascaraDasCategorias()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            // Each special-route category is one bit of a per-period mask, category n at bit n-1:
            // category 2 by day gives 2, and category 4 by night gives 8.
            ConfigurationManager.ramais[1].categoriaAcessoRotaEspecial2.diurno = true;
            ConfigurationManager.ramais[1].categoriaAcessoRotaEspecial4.noturno = true;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.rotasEspeciaisSalvaProgramacao());
            Assert.Equal(2, (int)Salvo("ramal")[1]["categoria_rota_especial_diurno"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.rotasEspeciaisEnviaProgramacao());
            Assert.Equal(8, (int)NaCentral(central, "ramal")[1]["categoria_rota_especial_noturno"]);

            ConfigurationManager.rotasEspeciaisCarregaPadrao(true);
            Assert.False(ConfigurationManager.ramais[1].categoriaAcessoRotaEspecial2.diurno);
            // Restore clears both the flag objects and the stored mask.
            Assert.Equal(0, ConfigurationManager.ramais[1].categoria_rota_especial_diurno);
        }

        [Fact]
        public void TeclasDaTISalvaEnviaUmaTIEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            // A key's function takes an extension identity, saved as its index and sent with tipo
            // "ramal" and indice 3.
            ConfigurationManager.ti[1].teclas[2].funcao = ConfigurationManager.ramais[3];

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.teclasTISalvaProgramacao());
            Assert.Equal(3, (int)Salvo("ti")[1]["teclas"][2]["funcao"]["indice"]);
            // Send and restore both take the TI index, so only TI 1 is involved.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.teclasTIEnviaProgramacao(1));
            JToken tecla = NaCentral(central, "ti")[1]["teclas"][2]["funcao"];
            Assert.Equal("ramal", (string)tecla["tipo"]);
            Assert.Equal(3, (int)tecla["indice"]);

            ConfigurationManager.teclasTICarregaPadrao(true, 1);
            Assert.Equal("invalido", ConfigurationManager.ti[1].teclas[2].funcao.tipo);
        }
    }
}
