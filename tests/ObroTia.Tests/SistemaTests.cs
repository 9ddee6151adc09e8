/*
 * Runs the system and accessory screens against the static state in ConfigurationManager, and
 * every test first resets that state with Programacao.Nova. A typical test edits the models and
 * passes the screen's validaCampos. It then calls the screen's SalvaProgramacao method and reads
 * the saved file with Salvo, calls EnviaProgramacao and reads what the central from ConectaCentral
 * holds with NaCentral, and finally calls CarregaPadrao(true) to see the defaults return. Other
 * tests reopen a saved or edited file with LeArquivoJSON, check the exact error lists and field
 * messages the validators produce, drive the calendar clock timer, and cut a WAV file with the
 * audio converter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using NAudio.Wave;
using Newtonsoft.Json.Linq;
using ObroTia.Model;
using ObroTia.Resources;
using ObroTia.ViewModel;
using Xunit;
using static ObroTia.Tests.Programacao;

namespace ObroTia.Tests
{
    // Telas das abas Sistema e Acessório: salvar guarda a edição no arquivo, a programação padrão a desfaz e o envio a leva à central.
    public class SistemaTests
    {
        /// <summary>
        /// Shorthand for the one shared system model. It is static state, so each test relies on
        /// Nova to clear what the previous test left in it.
        /// </summary>
        private static SistemaModel Sistema => ConfigurationManager.sistema;

        [Fact]
        public void ProgramacoesDiversasSalvaEnviaEVoltaAoPadraoComTomFalso()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            Sistema.permite_conferencia = true;
            Sistema.numero_toques_rechamada = 8;
            Sistema.gera_tom_falso = true;

            // Save must write both flags set above into the first sistema entry, so a field the
            // save step drops fails here, before sending is tried.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.progDiversasSalvaProgramacao());
            Assert.True((bool)Salvo("sistema")[0]["gera_tom_falso"]);
            Assert.True((bool)Salvo("sistema")[0]["permite_conferencia"]);
            // The send is checked on different fields from the save, so both paths are covered:
            // ring count and fake tone at the central.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.progDiversasSistemaEnviaProgramacao());
            Assert.Equal(8, (int)NaCentral(central, "sistema")[0]["numero_toques_rechamada"]);
            Assert.True((bool)NaCentral(central, "sistema")[0]["gera_tom_falso"]);

            // true loads factory values, so the three edits above are undone: rechamada goes back
            // to 5 and both flags go off.
            ConfigurationManager.progDiversasSistemaCarregaPadrao(true);
            Assert.False(Sistema.gera_tom_falso);
            Assert.False(Sistema.permite_conferencia);
            Assert.Equal(5, Sistema.numero_toques_rechamada);
        }

        [Fact]
        public void CalendarioComFeriadosENoturnoAutomaticoSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            CalendarioModel calendario = ConfigurationManager.informacoes.calendario;
            // The two-digit year 24 is expected at the central as 07/09/2024, with day and month
            // zero-padded.
            calendario.dia = 7; calendario.mes = 9; calendario.ano = 24;
            ConfigurationManager.feriados[0].dataFormatada = "25/12";
            // Typed time is stored as minutes of the day: 18:30 gives 18 * 60 + 30 = 1110, which
            // is the value checked in the file and at the central.
            ConfigurationManager.noturno_automatico[0].horaFormatada = "18:30";
            Sistema.categoria_noturno_automatico = 1;
            Sistema.turno = 1;
            // Validation has to pass first, so the save below works on data the screen would
            // accept.
            Assert.True(CalendarioViewModel.validaCampos(calendario, ConfigurationManager.feriados, ConfigurationManager.noturno_automatico));

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.progCalendarioSalvaProgramacao());
            // The holiday text 25/12 is split into separate dia and mes fields in the saved file.
            Assert.Equal(new[] { 25, 12 }, new[] { (int)Salvo("feriado")[0]["dia"], (int)Salvo("feriado")[0]["mes"] });
            Assert.Equal(18 * 60 + 30, (int)Salvo("noturno_automatico")[0]["minuto_do_dia"]);
            Assert.Equal(1, (int)Salvo("sistema")[0]["categoria_noturno_automatico"]);
            Assert.Equal(1, (int)Salvo("sistema")[0]["turno"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.progCalendarioEnviaProgramacao());
            Assert.Equal(25, (int)NaCentral(central, "feriado")[0]["dia"]);
            Assert.Equal(1110, (int)NaCentral(central, "noturno_automatico")[0]["minuto_do_dia"]);
            Assert.Equal("07/09/2024", (string)Programacao.Central(central)["informacoes"]["calendario"]["data"]);

            ConfigurationManager.progCalendarioCarregaPadrao(true);
            Assert.Equal(0, ConfigurationManager.feriados[0].dia);
            // An unused night entry goes back to 65535 rather than 0, while holidays return to day
            // 0.
            Assert.Equal(65535, ConfigurationManager.noturno_automatico[0].minuto_do_dia);
            Assert.Equal(0, Sistema.categoria_noturno_automatico);
            Assert.Equal(0, Sistema.turno);
        }

        // O relógio da tela conta cada segundo a partir da hora lida, sem pular para o segundo do computador.
        [Fact]
        public void RelogioDoCalendarioContaAPartirDaHoraDaProgramacao()
        {
            Programacao.Nova();
            CalendarioModel calendario = ConfigurationManager.informacoes.calendario;
            calendario.horaInt = 10; calendario.minuto = 20;
            // Keeps the second in 0..57, so one tick later it is at most 58 and the minute never
            // rolls over. For example, at computer second 40 it becomes (40 + 30) % 58 = 12, and
            // the expected text is 10:20:13. The 30 s shift keeps it apart from the real clock, so
            // a timer that copied the computer's second would fail.
            calendario.segundo = (DateTime.Now.Second + 30) % 58;
            string esperado = "10:20:" + (calendario.segundo + 1).ToString("00");
            // Null marks that no tick has happened yet, and the loop below polls until the timer
            // writes the first text.
            calendario.horaFormatada = null;

            ConfigurationManager.inicializaTimerCalendario();
            // Waits at most 60 × 50 ms = 3 s for the first tick before it asserts.
            for (int espera = 0; espera < 60 && calendario.horaFormatada == null; espera++)
                System.Threading.Thread.Sleep(50);
            // Stops the static timer so it stops ticking once the test is over.
            ConfigurationManager._timer.Stop();

            Assert.Equal(esperado, calendario.horaFormatada);
        }

        [Fact]
        public void CalendarioRecusaFeriadoInvalidoOuRepetidoEHorarioNoturnoRepetido()
        {
            Programacao.Nova();
            // Month 13 makes this date invalid. Positions 1 and 2 repeat 01/05, and night entries
            // 0 and 3 repeat 22:00.
            ConfigurationManager.feriados[0].dataFormatada = "31/13";
            ConfigurationManager.feriados[1].dataFormatada = "01/05";
            ConfigurationManager.feriados[2].dataFormatada = "01/05";
            ConfigurationManager.noturno_automatico[0].horaFormatada = "22:00";
            ConfigurationManager.noturno_automatico[3].horaFormatada = "22:00";

            Assert.False(CalendarioViewModel.validaCampos(ConfigurationManager.informacoes.calendario, ConfigurationManager.feriados, ConfigurationManager.noturno_automatico));
            // Errors come out in order: the invalid holiday first, then one message for each copy
            // of a repeated holiday, then one for each repeated night time. Two equal entries
            // therefore give two identical messages.
            Assert.Equal(new[] { "Feriado 31/13 inválido", "O Feriado [u][b]01/05[/b][/u] está repetido.", "O Feriado [u][b]01/05[/b][/u] está repetido.",
                "O Horário de Noturno Automático [u][b]22:00[/b][/u] está repetido.", "O Horário de Noturno Automático [u][b]22:00[/b][/u] está repetido." },
                CalendarioViewModel.erros);
        }

        [Fact]
        public void SenhaGeralSalvaEnviaEOTamanhoVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            // senhaGeral and senhaGeralConfirma are the input pair, and after save the stored
            // senha_geral is expected to equal them.
            Sistema.senhaGeral = "123";
            Sistema.senhaGeralConfirma = "123";
            Assert.True(SenhaViewModel.validaCampos());

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.SenhaSalvaProgramacao());
            Assert.Equal("123", (string)Salvo("sistema")[0]["senha_geral"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.SenhaEnviaProgramacao());
            Assert.Equal("123", (string)NaCentral(central, "sistema")[0]["senha_geral"]);

            // A size other than the default, so that CarregaPadrao(true) can be seen bringing it
            // back to 4.
            Sistema.tamanho_senha_ramais = 3;
            ConfigurationManager.SenhaCarregaPadrao(true);
            Assert.Equal(4, Sistema.tamanho_senha_ramais);
        }

        [Fact]
        public void SenhaRecusadaNaoFicaProgramadaEMudarOTamanhoApagaAsSenhasDosRamais()
        {
            Programacao.Nova();
            Sistema.senhaGeral = "12";
            Sistema.senhaGeralConfirma = "13";
            Assert.False(SenhaViewModel.validaCampos());
            // Both faults are reported in one pass, length first and then the mismatch. The length
            // rule asks for 3 here.
            Assert.Equal(new[] { "Tamanho da Senha Geral deve ser 3!", "Senhas não conferem." }, SenhaViewModel.erros);
            // Rejected input does not reach senha_geral, which stays empty.
            Assert.Equal("", Sistema.senha_geral);

            // Emptying the input lets the password save below succeed.
            Sistema.senhaGeral = "";
            ConfigurationManager.ramais[1].senha = "1234";
            // Puts the extension password into the file first, so the later assert shows that the
            // size change erases a saved value and not only one held in memory.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ramalProgramacaoSalvaProgramacao());
            Sistema.tamanho_senha_ramais = 3;
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.SenhaSalvaProgramacao());
            Assert.Equal(3, (int)Salvo("sistema")[0]["tamanho_senha_ramais"]);
            // Changing the size to 3 clears the four-digit extension password in the file and in
            // ramais alike.
            Assert.Equal("", (string)Salvo("ramal")[1]["senha"]);
            Assert.Equal("", ConfigurationManager.ramais[1].senha);
        }

        [Fact]
        public void DISASalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            Sistema.mensagem_atendimento_diurna = 3;
            Sistema.tempo_apos_mensagem_atendimento = 5;
            Sistema.mensagemDISAintegral = 2;
            Sistema.habilita_menu_atendimento = true;

            // Save and send each carry all four DISA fields. The asserts check two in the file and
            // the other two at the central.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.DISASalvaProgramacao());
            Assert.Equal(3, (int)Salvo("sistema")[0]["mensagem_atendimento_diurna"]);
            Assert.True((bool)Salvo("sistema")[0]["habilita_menu_atendimento"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.DISAEnviaProgramacao());
            Assert.Equal(5, (int)NaCentral(central, "sistema")[0]["tempo_apos_mensagem_atendimento"]);
            Assert.Equal(2, (int)NaCentral(central, "sistema")[0]["mensagemDISAintegral"]);

            ConfigurationManager.DISACarregaPadrao(true);
            Assert.Equal(0, Sistema.mensagem_atendimento_diurna);
            Assert.False(Sistema.habilita_menu_atendimento);
        }

        [Fact]
        public void BilhetagemSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            Sistema.bilheta_originadas = true;
            Sistema.envia_categoria_bina = true;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.BilhetagemSalvaProgramacao());
            Assert.True((bool)Salvo("sistema")[0]["bilheta_originadas"]);
            // Each flag is checked on one path only: bilheta_originadas in the file and
            // envia_categoria_bina at the central.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.BilhetagemEnviaProgramacao());
            Assert.True((bool)NaCentral(central, "sistema")[0]["envia_categoria_bina"]);

            ConfigurationManager.BilhetagemCarregaPadrao(true);
            Assert.False(Sistema.bilheta_originadas);
            Assert.False(Sistema.envia_categoria_bina);
        }

        [Fact]
        public void PorteiroSalvaReabreNaPosicaoEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            PorteiroModel porteiro = ConfigurationManager.porteiros[0];
            // Type 1 is the kind the file stores with the porteiro/callazo driver on its fxs
            // position, which is 5 here.
            porteiro.tipo_porteiro = 1;
            porteiro.posicaoFisica = 5;
            porteiro.destino_atendedor_interno = ConfigurationManager.ramaisAnalogicos[1];
            porteiro.tempo_atendimento = 45;
            Assert.True(PorteirosViewModel.validaCampos(ConfigurationManager.porteiros, 5, -1));

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.porteiroSalvaProgramacao());
            Assert.Equal(45, (int)Salvo("porteiro")[0]["tempo_atendimento"]);
            // The destination is saved as a reference by index, so ramaisAnalogicos[1] gives
            // indice 1.
            Assert.Equal(1, (int)Salvo("porteiro")[0]["destino_atendedor_interno"]["indice"]);
            Assert.Equal("porteiro/callazo", (string)Salvo("fxs")[5]["driver"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.porteirosEnviaProgramacao());
            Assert.Equal(45, (int)NaCentral(central, "porteiro")[0]["tempo_atendimento"]);
            // At the central, fxs position 5 now points to a porteiro object instead of an
            // extension.
            Assert.Equal("porteiro", (string)NaCentral(central, "fxs")[5]["objeto"]["tipo"]);

            // Reopening the saved file must rebuild the position and type from the fxs entry,
            // since they are not read back from elsewhere in the asserts.
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.LeArquivoJSON(Programacao.Salva().ToString()));
            Assert.Equal(5, ConfigurationManager.porteiros[0].posicaoFisica);
            Assert.Equal(1, ConfigurationManager.porteiros[0].tipo_porteiro);

            // Passar a genérico leva o porteiro à última posição, com o driver que a leitura entende como genérico.
            ConfigurationManager.porteiros[0].tipo_porteiro = 2;
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.porteirosEnviaProgramacao());
            Assert.Equal("porteiro/interface", (string)NaCentral(central, "fxs")[11]["driver"]);
            // The same send hands position 5 back to an ordinary extension.
            Assert.Equal("ramal", (string)NaCentral(central, "fxs")[5]["objeto"]["tipo"]);

            ConfigurationManager.porteiroCarregaPadrao(true);
            Assert.Equal(30, ConfigurationManager.porteiros[0].tempo_atendimento);
            // Defaults release both positions the porteiro used during the test, not only its
            // current one.
            Assert.Equal("ramal", ConfigurationManager.fxs[5].objeto.tipo);
            Assert.Equal("ramal", ConfigurationManager.fxs[11].objeto.tipo);
        }

        [Fact]
        public void PorteirosRecusamAMesmaPosicaoOuPosicaoInvalida()
        {
            Programacao.Nova();
            List<PorteiroModel> porteiros = ConfigurationManager.porteiros;
            porteiros[0].tipo_porteiro = 1;
            porteiros[0].posicaoFisica = 6;
            porteiros[1].tipo_porteiro = 1;
            porteiros[1].posicaoFisica = 6;

            Assert.False(PorteirosViewModel.validaCampos(porteiros, 6, -1));
            // The shared position is reported once, and the second porteiro, numbered from 1, also
            // gets its own invalid-position message.
            Assert.Equal(new[] { "Os porteiros não podem ter a mesma posição física!", "O porteiro [b][u]2[/u][/b] está com a posição inválida!" },
                PorteirosViewModel.erros);
        }

        [Fact]
        public void ArquivoComPorteiroForaDaListaAbreEAindaAchaOAlarme()
        {
            Programacao.Nova();
            // Starts from the serialized default programming and edits its fxs entries, so loading
            // goes through LeArquivoJSON as for an opened file.
            JObject arquivo = JObject.Parse(ConfigurationManager.getJSONSerializedOriginal(false));
            JToken fxs = arquivo["programacao"]["fxs"];
            fxs[4]["objeto"] = new JObject { ["tipo"] = "porteiro", ["indice"] = 0 };
            fxs[4]["driver"] = "porteiro/callazo";
            // Index 7 has no porteiro in the list. The file must still load, and the alarm on
            // position 6 after it must still be found.
            fxs[5]["objeto"] = new JObject { ["tipo"] = "porteiro", ["indice"] = 7 };
            fxs[6]["objeto"] = new JObject { ["tipo"] = "alarme", ["indice"] = 0 };
            // Position 0 points to porteiro 1. After loading, the test expects porteiros[1] to
            // report position 0 and fxs[0] to keep the porteiro type.
            fxs[0]["objeto"] = new JObject { ["tipo"] = "porteiro", ["indice"] = 1 };
            fxs[0]["driver"] = "porteiro/callazo";

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.LeArquivoJSON(arquivo.ToString()));
            Assert.Equal(4, ConfigurationManager.porteiros[0].posicaoFisica);
            Assert.Equal(1, ConfigurationManager.porteiros[0].tipo_porteiro);
            Assert.Equal(6, Sistema.posicaoFisicaAlarme1);
            Assert.Equal(0, ConfigurationManager.porteiros[1].posicaoFisica);
            Assert.Equal("porteiro", ConfigurationManager.fxs[0].objeto.tipo);
        }

        [Fact]
        public void AlarmeSalvaReabreNaPosicaoEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            // Alarm zone 1 on position 7 makes the save mark fxs[7] as alarme and makes the send
            // give it the alarme/fxs driver.
            Sistema.posicaoFisicaAlarme1 = 7;
            Sistema.senha_zona_alarme1 = "4321";
            Sistema.numero_externo_alarme1 = "33334444";
            Assert.True(AlarmeViewModel.validaCampos(Sistema));

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.alarmeSalvaProgramacao());
            Assert.Equal("4321", (string)Salvo("sistema")[0]["senha_zona_alarme1"]);
            Assert.Equal("alarme", (string)Salvo("fxs")[7]["objeto"]["tipo"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.alarmeEnviaProgramacao());
            Assert.Equal("33334444", (string)NaCentral(central, "sistema")[0]["numero_externo_alarme1"]);
            Assert.Equal("alarme/fxs", (string)NaCentral(central, "fxs")[7]["driver"]);

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.LeArquivoJSON(Programacao.Salva().ToString()));
            Assert.Equal(7, Sistema.posicaoFisicaAlarme1);
            // Defaults set the zone password to 1111 and the alarm position to -1.
            ConfigurationManager.alarmeCarregaPadrao(true);
            Assert.Equal("1111", Sistema.senha_zona_alarme1);
            Assert.Equal(-1, Sistema.posicaoFisicaAlarme1);
        }

        [Fact]
        public void AlarmeRecusaSenhaDaZona2IgualAGeral()
        {
            Programacao.Nova();
            // Per the test's intent, 0000 matches the general password of the default programming,
            // so the zone check rejects it.
            Sistema.senha_zona_alarme2 = "0000";

            Assert.False(AlarmeViewModel.validaCampos(Sistema));
            Assert.Equal("A Senhas das Zonas e Geral têm que ser diferentes!", AlarmeViewModel.erros.Single());
            // The model's IDataErrorInfo indexer gives the per-field text: the clashing field gets
            // a message and zone 1 gets null.
            IDataErrorInfo tela = Sistema;
            Assert.Equal("As senhas têm que ser diferentes", tela["senha_zona_alarme2"]);
            Assert.Null(tela["senha_zona_alarme1"]);
            Sistema.senha_zona_alarme2 = "22";
            // A two-character value changes the message to the length rule.
            Assert.Equal("Senha deve ter 4 caracteres", tela["senha_zona_alarme2"]);

            // As senhas das zonas podem ficar vazias, as duas.
            Sistema.senha_zona_alarme1 = "";
            Sistema.senha_zona_alarme2 = "";
            Assert.True(AlarmeViewModel.validaCampos(Sistema));
        }

        [Fact]
        public void ITASalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            Sistema.tipo_atuacao_externa_automatica = 1;
            // ramaisAnalogicos[2] is saved as a reference with indice 2.
            Sistema.destino_botao_emergencia = ConfigurationManager.ramaisAnalogicos[2];
            // 07:30 becomes 7 * 60 + 30 = 450 minutes of the day.
            ConfigurationManager.atuacao_externa_automatica[0].horaFormatada = "07:30";
            Assert.True(ITAViewModel.validaCampos(Sistema));

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ITASalvaProgramacao());
            Assert.Equal(2, (int)Salvo("sistema")[0]["destino_botao_emergencia"]["indice"]);
            Assert.Equal(450, (int)Salvo("atuacao_externa_automatica")[0]["minuto_do_dia"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.ITAEnviaProgramacao());
            Assert.Equal(1, (int)NaCentral(central, "sistema")[0]["tipo_atuacao_externa_automatica"]);
            Assert.Equal(450, (int)NaCentral(central, "atuacao_externa_automatica")[0]["minuto_do_dia"]);

            ConfigurationManager.ITACarregaPadrao(true);
            Assert.Equal(0, Sistema.tipo_atuacao_externa_automatica);
            // The default destination is a reference of type invalido, not null.
            Assert.Equal("invalido", Sistema.destino_botao_emergencia.tipo);
            Assert.Equal(65535, ConfigurationManager.atuacao_externa_automatica[0].minuto_do_dia);
        }

        [Fact]
        public void ITARecusaPorteiroOuZonaDeAlarmeComoDestinoDeEmergencia()
        {
            Programacao.Nova();
            // Alarm zone 1 on position 3 collides with extension 3 as the emergency destination.
            Sistema.posicaoFisicaAlarme1 = 3;
            Sistema.destino_botao_emergencia = ConfigurationManager.ramais[3];
            Assert.False(ITAViewModel.validaCampos(Sistema));
            Assert.Contains("destino de emergência por ser zona de alarme", ITAViewModel.erros.Single());

            // With both the alarm and a porteiro on position 3, only one error is listed, and it
            // names the porteiro.
            ConfigurationManager.porteiros[0].tipo_porteiro = 1;
            ConfigurationManager.porteiros[0].posicaoFisica = 3;
            Assert.False(ITAViewModel.validaCampos(Sistema));
            Assert.Contains("destino de emergência por ser porteiro", ITAViewModel.erros.Single());
        }

        [Fact]
        public void AgendaGeralSalvaEnviaEVoltaAoPadrao()
        {
            Programacao.Nova();
            string central = Programacao.ConectaCentral();
            AgendaGeralModel contato = ConfigurationManager.agendaGeral[2];
            contato.nome = "Suporte";
            contato.numero = "08001234";
            contato.categoria = true;

            Assert.Equal(ResultadoReq.OK, ConfigurationManager.agendaGeralSalvaProgramacao());
            // The saved entry is found by indiceAgendaFw, not by its place in agendaGeral.
            // categoria is written as restrito, and a general contact has dono -1.
            JToken salvo = Salvo("agenda").Single(a => (int)a["indice"] == contato.indiceAgendaFw);
            Assert.Equal("08001234", (string)salvo["numero"]);
            Assert.True((bool)salvo["restrito"]);
            Assert.Equal(-1, (int)salvo["dono"]);
            Assert.Equal(ResultadoReq.OK, ConfigurationManager.agendaGeralEnviaProgramacao());
            Assert.Equal("Suporte", (string)NaCentral(central, "agenda").Single(a => (int)a["indice"] == contato.indiceAgendaFw)["nome"]);

            ConfigurationManager.agendaGeralCarregaPadrao(true);
            // The held instance itself is reset, so defaults act on the existing objects and do
            // not replace the list.
            Assert.Equal("", contato.numero);
            Assert.False(contato.categoria);
        }

        [Fact]
        public void ConversorDeAudioCortaOWavNoTrechoPedido()
        {
            // GetTempFileName creates both files, and the writer below overwrites the input.
            string entrada = Path.GetTempFileName(), saida = Path.GetTempFileName();
            WaveFormat formato = new WaveFormat(8000, 16, 1);
            using (WaveFileWriter wav = new WaveFileWriter(entrada, formato))
                for (short i = 0; i < 3 * 8000; i++)
                    wav.WriteSample(i / 8000 / 4f);

            // Tira 1 s do início e 0,5 s do fim.
            ConversorAudioViewModel.TrimWavFile(entrada, saida, TimeSpan.FromSeconds(1), TimeSpan.FromMilliseconds(500));

            using (WaveFileReader cortado = new WaveFileReader(saida))
            {
                // Trimming keeps the format and leaves 3 − 1 − 0.5 = 1.5 s. The first frame comes
                // from second 1, so it reads 0.25 to three decimals.
                Assert.Equal(formato, cortado.WaveFormat);
                Assert.Equal(TimeSpan.FromMilliseconds(1500), cortado.TotalTime);
                float[] amostras = cortado.ReadNextSampleFrame();
                Assert.Equal(0.25f, amostras[0], 3);
            }
        }
    }
}
