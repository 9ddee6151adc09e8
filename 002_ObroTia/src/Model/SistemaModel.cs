/*
 * Holds one set of system-wide exchange settings as bindable properties. Each public setter stores
 * its value and raises a change notification, and some setters also derive other state: route
 * flags, a minute value parsed from text, or entries in the shared ConfigurationManager.fxs port
 * table. Properties marked [JsonIgnore] are screen-only helpers, and the rest are what
 * Newtonsoft.Json serializes. The AlterouX, EhIgualX and EqualsObj methods compare this instance
 * with another, and EhIgualITA and EhIgualCalendario also compare ConfigurationManager lists with
 * their "Original" copies. The IDataErrorInfo indexer gives the screen one error message per bound
 * property, or null when the value is accepted.
 */
using Newtonsoft.Json;
using ObroTia.Resources;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;

namespace ObroTia.Model
{
    /// <summary>
    /// Change notifications come from PropertyChangedBase through RaisePropertyChanged, and
    /// IDataErrorInfo lets WPF bindings ask for an error message by property name. Because several
    /// setters notify other properties or write into ConfigurationManager, assigning a property
    /// here can change shared state, not just this object.
    /// </summary>
    public class SistemaModel : PropertyChangedBase, IDataErrorInfo 
    {
        //ITC
        private string _numero_externo_chamada_emergencia;
        /// <summary>
        /// Backing store for the extension that places the emergency call, compared by indice and
        /// tipo in AlterouRamalEmergencia and EqualsObj.
        /// </summary>
        private IdentidadeModel _ramal_realiza_chamada_emergencia;
        private IdentidadeModel _destino_chamada_emergencia;
        /// <summary>
        /// Screen-only flag that is true when the emergency call destination has tipo "rota". The
        /// destino_chamada_emergencia setter recomputes it, but nothing recomputes it from this
        /// setter, so assigning it directly can leave it out of step with the destination.
        /// </summary>
        [JsonIgnore]
        public bool ramal_emergencia_destinoEhRota
        {
            get { return this._ramal_emergencia_destinoEhRota; }
            set
            {
                this._ramal_emergencia_destinoEhRota = value;
                RaisePropertyChanged("ramal_emergencia_destinoEhRota");
            }
        }
        private bool _ramal_emergencia_destinoEhRota;
        //ITA
        private int _tipo_atuacao_externa_automatica;        
        private IdentidadeModel _destino_botao_emergencia;        
        private string _numero_externo_botao_emergencia;
        /// <summary>
        /// Screen-only flag that is true when the emergency button destination has tipo "rota". The
        /// destino_botao_emergencia setter keeps it current, and it is never serialized.
        /// </summary>
        [JsonIgnore]
        public bool emergenciaExternaDestinoEhRota
        {
            get { return this._emergenciaExternaDestinoEhRota; }
            set
            {
                this._emergenciaExternaDestinoEhRota = value;
                RaisePropertyChanged("emergenciaExternaDestinoEhRota");
            }
        }
        private bool _emergenciaExternaDestinoEhRota;
        //SIP

        private int _numero_toques_rechamada;
        private int _numero_tentativas_rechamada_numero_externo;
        private int _tempo_entre_tentativas_rechamada_numero_externo;
        private int _tempo_flash_linha;
        private bool _permite_conferencia;
        private bool _retorna_apos_transferencia;
        private bool _permite_cpa;
        private bool _sinaliza_tom_ocupado_ramal_atendedor;
        private bool _sinaliza_nao_atendidas;
        private bool _permite_transferencia_codigo_particular;
        private bool _permite_captura_geral;
        private int _tempo_atuacao_externa;        
        private bool _gera_tom_falso;
        // Calendario e senhas
        private int _categoria_noturno_automatico;        
        private int _minuto_util_sabado;
        private string _cadencia_desligamento_personalizada1;
        private int _acao_burla_entrante;
        /// <summary>
        /// Text form of the Saturday working minute. Setting it parses the text through
        /// Utils.HoraFormatadaParaMinutosDoDia and writes the result through the minuto_util_sabado
        /// setter, so both properties raise notifications. The reverse is not done: setting
        /// minuto_util_sabado directly leaves this text unchanged.
        /// </summary>
        [JsonIgnore]
        public string minutoUtilSabadoFormatado
        {
            get { return this._minutoUtilSabadoFormatado; }
            set
            {
                this._minutoUtilSabadoFormatado = value;
                // The text is stored before it is converted, so the getter returns exactly what
                // was typed even when the converted minute value differs in form.
                if (this._minutoUtilSabadoFormatado != null){
                    this.minuto_util_sabado = Utils.HoraFormatadaParaMinutosDoDia(this._minutoUtilSabadoFormatado);
                }
                else {
                    // A null text stores the fixed value 65535 instead of calling the parser, so
                    // null never reaches Utils.
                    this.minuto_util_sabado = 65535;
                }
                
                RaisePropertyChanged("minutoUtilSabadoFormatado");
            }
        }
        /// <summary>
        /// Kept apart from _minuto_util_sabado because only the integer is compared in
        /// EhIgualCalendario and serialized, while this text exists for the screen.
        /// </summary>
        private string _minutoUtilSabadoFormatado;        
        private int _tamanho_senha_ramais;
        // DISA
        private int _mensagem_atendimento_diurna;
        private bool _espera_apos_mensagem_noturna;
        private bool _espera_apos_mensagem_diurna;
        private int _mensagem_atendimento_noturna;
        private int _tempo_apos_mensagem_atendimento;
        private int _mensagemDISAintegral;
        private bool _habilita_menu_atendimento;

        // Bilheta
        private bool _bilheta_originadas;
        private bool _bilheta_atendidas;
        private bool _bilheta_nao_atendidas;
        private bool _bilheta_identificadas;        
        private bool _bloqueia_buffer_cheio;        
        /// <summary>
        /// Billing flags. All six fields in this group are compared together by EhIgualBilhetagem.
        /// </summary>
        private bool _envia_categoria_bina;

        // Senhas
        private string _senha_geral;
        /// <summary>
        /// Editable copy of the general password for the screen, marked [JsonIgnore] and kept
        /// separate from the serialized senha_geral. Each assignment also sets senhaGeralPreenchida
        /// by counting the characters.
        /// </summary>
        [JsonIgnore]
        public string senhaGeral
        {
            get { return this._senhaGeral; }
            set
            {
                this._senhaGeral = value;
                RaisePropertyChanged("senhaGeral");
                // The filled flag is exact-length: "123" gives true, while "12" and "1234" give
                // false. The validator instead accepts any length of 3 or more, so "1234" shows no
                // error but leaves this flag false.
                this.senhaGeralPreenchida = this._senhaGeral.Count() == 3;
            }
        }
        private string _senhaGeral;

        /// <summary>
        /// Confirmation entry for the general password. The indexer compares it character for
        /// character with senhaGeral under the "senhaGeralConfirma" key.
        /// </summary>
        [JsonIgnore]
        public string senhaGeralConfirma
        {
            get { return this._senhaGeralConfirma; }
            set
            {
                this._senhaGeralConfirma = value;
                RaisePropertyChanged("senhaGeralConfirma");
            }
        }
        private string _senhaGeralConfirma;


        /// <summary>
        /// Derived flag written only by the senhaGeral setter, true when that text has exactly
        /// three characters.
        /// </summary>
        [JsonIgnore]
        public bool senhaGeralPreenchida
        {
            get { return this._senhaGeralPreenchida; }
            set
            {
                this._senhaGeralPreenchida = value;
                RaisePropertyChanged("senhaGeralPreenchida");
            }
        }
        private bool _senhaGeralPreenchida;

        /// <summary>
        /// Carrier text whose format is checked by the indexer: empty, or exactly two digits from 1
        /// to 9. It is not part of EqualsObj.
        /// </summary>
        private string _fidelidade_operadora;

        // Identidades
        public int indice { get; set; }

        //Alarme
        private int _posicaoFisicaAlarme1;
        /// <summary>
        /// Physical FXS port used by alarm 1, with -1 meaning no port. The setter releases the
        /// previous port back to an analogue extension and then claims the new one as alarm 0,
        /// editing the shared ConfigurationManager.fxs entries and calling getAllRamaisAnalogico
        /// after each change. Example: moving from 3 to 5 turns fxs[3] into ramal 3 with driver
        /// "ramal/analogico" and fxs[5] into alarme 0 with driver "alarme/fxs". Setting -1 from 3
        /// only restores port 3.
        /// </summary>
        [JsonIgnore]
        public int posicaoFisicaAlarme1
        {
            get { return this._posicaoFisicaAlarme1; }
            set
            {
                // The old port is released only when the value really changes. Assigning the same
                // value skips the release but still runs the claim step below, which rewrites the
                // same fxs entry again.
                if (value != this._posicaoFisicaAlarme1)
                {
                    // This still reads the old position through the getter, because the backing
                    // field is not assigned until after this block.
                    if (this.posicaoFisicaAlarme1 > -1)
                    {
                        // The restored extension takes the port position as its index, so port 3
                        // becomes extension identity ("ramal", 3).
                        ConfigurationManager.fxs[this.posicaoFisicaAlarme1].objeto = new Identidade("ramal", this.posicaoFisicaAlarme1);
                        ConfigurationManager.fxs[this.posicaoFisicaAlarme1].driver = "ramal/analogico";
                        ConfigurationManager.getAllRamaisAnalogico();
                    }
                }

                // The field is updated only after the old port is restored. Moving this earlier
                // would make the restore step rewrite the new port instead of the old one.
                this._posicaoFisicaAlarme1 = value;
                RaisePropertyChanged("posicaoFisicaAlarme1");

                // Only -1 skips the claim step, so -1 is the marker for "alarm not on a port".
                if (this._posicaoFisicaAlarme1 != -1)
                {
                    // Alarm 1 always uses alarm identity index 0, and alarm 2 uses index 1.
                    ConfigurationManager.fxs[this._posicaoFisicaAlarme1].objeto = new Identidade("alarme", 0);
                    ConfigurationManager.fxs[this._posicaoFisicaAlarme1].driver = "alarme/fxs";
                    ConfigurationManager.getAllRamaisAnalogico();
                }
            }
        }
        private int _posicaoFisicaAlarme2;
        /// <summary>
        /// Same port swap as posicaoFisicaAlarme1, but the claimed port becomes alarme 1. Nothing
        /// here checks whether the other alarm already uses that port, so the later assignment wins
        /// in ConfigurationManager.fxs.
        /// </summary>
        [JsonIgnore]
        public int posicaoFisicaAlarme2
        {
            get { return this._posicaoFisicaAlarme2; }
            set
            {
                if (value != this._posicaoFisicaAlarme2)
                {
                    if (this.posicaoFisicaAlarme2 > -1)
                    {
                        ConfigurationManager.fxs[this.posicaoFisicaAlarme2].objeto = new Identidade("ramal", this.posicaoFisicaAlarme2);
                        ConfigurationManager.fxs[this.posicaoFisicaAlarme2].driver = "ramal/analogico";
                        ConfigurationManager.getAllRamaisAnalogico();
                    }
                }

                this._posicaoFisicaAlarme2 = value;
                RaisePropertyChanged("posicaoFisicaAlarme2");

                if (this._posicaoFisicaAlarme2 != -1)
                {               
                    // Index 1 marks the port as the second alarm, which distinguishes it from the
                    // alarm 1 port written as alarme 0.
                    ConfigurationManager.fxs[this._posicaoFisicaAlarme2].objeto = new Identidade("alarme", 1);
                    ConfigurationManager.fxs[this._posicaoFisicaAlarme2].driver = "alarme/fxs";
                    ConfigurationManager.getAllRamaisAnalogico();
                }
            }
        }
        private IdentidadeModel _destino_alarme1;
        /// <summary>
        /// Destination called by alarm 1. The setter recomputes destino_alarme1_ehRota from the new
        /// value's tipo before notifying, so "rota" gives true and any other tipo gives false.
        /// </summary>
        public IdentidadeModel destino_alarme1
        {
            get { return this._destino_alarme1; }
            set
            {
                this._destino_alarme1 = value;
                this.destino_alarme1_ehRota = this._destino_alarme1.tipo == "rota";
                RaisePropertyChanged("destino_alarme1");
            }
        }
        private IdentidadeModel _destino_alarme2;
        /// <summary>
        /// Destination called by alarm 2, with the same route-flag rule as destino_alarme1, feeding
        /// destino_alarme2_ehRota.
        /// </summary>
        public IdentidadeModel destino_alarme2
        {
            get { return this._destino_alarme2; }
            set
            {
                this._destino_alarme2 = value;
                this.destino_alarme2_ehRota = this._destino_alarme2.tipo == "rota";
                RaisePropertyChanged("destino_alarme2");
            }
        }
        /// <summary>
        /// Screen-only flag written by the destino_alarme1 setter. It has no link back to the
        /// destination when assigned directly.
        /// </summary>
        [JsonIgnore]
        public bool destino_alarme1_ehRota
        {
            get { return _destino_alarme1_ehRota; }
            set
            {
                _destino_alarme1_ehRota = value;
                RaisePropertyChanged("destino_alarme1_ehRota");
            }
        }
        private bool _destino_alarme1_ehRota;
        /// <summary>
        /// Screen-only flag written by the destino_alarme2 setter, true when that destination's
        /// tipo is "rota".
        /// </summary>
        [JsonIgnore]
        public bool destino_alarme2_ehRota
        {
            get { return _destino_alarme2_ehRota; }
            set
            {
                _destino_alarme2_ehRota = value;
                RaisePropertyChanged("destino_alarme2_ehRota");
            }
        }
        private bool _destino_alarme2_ehRota;        
        private string _numero_externo_alarme1;        
        private string _numero_externo_alarme2;        
        private bool _habilita_sirene_alarme;
        private int _numero_tentativas_chamada_alarme;
        private int _tempo_atendimento_alarme1;
        private int _tempo_atendimento_alarme2;
        /// <summary>
        /// The three alarm password fields are validated together in the indexer: each must have at
        /// least 4 characters and differ from the other two.
        /// </summary>
        private string _senha_zona_alarme1;        
        private int _tempo_acionamento_zona_alarme1;
        private string _senha_zona_alarme2;                
        private int _tempo_acionamento_zona_alarme2;
        private string _senha_alarme_geral;
        private int _tempo_acionamento_alarme_geral;
        private int _tempo_despertador;
        private int _turno;

        // GUI
        // ITC
        public string numero_externo_chamada_emergencia
        {
            get { return this._numero_externo_chamada_emergencia; }
            set
            {
                this._numero_externo_chamada_emergencia = value;
                RaisePropertyChanged("numero_externo_chamada_emergencia");
            }
        }
        public IdentidadeModel ramal_realiza_chamada_emergencia
        {
            get { return this._ramal_realiza_chamada_emergencia; }
            set
            {
                this._ramal_realiza_chamada_emergencia = value;
                RaisePropertyChanged("ramal_realiza_chamada_emergencia");
            }
        }
        /// <summary>
        /// Every assignment recomputes ramal_emergencia_destinoEhRota from the new destination's
        /// tipo, after this property's own notification.
        /// </summary>
        public IdentidadeModel destino_chamada_emergencia
        {
            get { return this._destino_chamada_emergencia; }
            set
            {
                this._destino_chamada_emergencia = value;
                RaisePropertyChanged("destino_chamada_emergencia");
                // Reads the value back through the getter, so the flag always reflects the value
                // just stored.
                this.ramal_emergencia_destinoEhRota = this.destino_chamada_emergencia.tipo == "rota";               
            }
        }

        //ITA        
        public int tipo_atuacao_externa_automatica
        {
            get { return this._tipo_atuacao_externa_automatica; }
            set
            {
                this._tipo_atuacao_externa_automatica = value;
                RaisePropertyChanged("tipo_atuacao_externa_automatica");
            }
        }        
        /// <summary>
        /// Every assignment recomputes emergenciaExternaDestinoEhRota from the new destination's
        /// tipo, so "rota" gives true and other tipos give false.
        /// </summary>
        public IdentidadeModel destino_botao_emergencia
        {
            get { return this._destino_botao_emergencia; }
            set
            {
                this._destino_botao_emergencia = value;
                RaisePropertyChanged("destino_botao_emergencia");
                this.emergenciaExternaDestinoEhRota = this.destino_botao_emergencia.tipo == "rota";               
            }
        }
        public string numero_externo_botao_emergencia
        {
            get { return this._numero_externo_botao_emergencia; }
            set
            {
                this._numero_externo_botao_emergencia = value;
                RaisePropertyChanged("numero_externo_botao_emergencia");
            }
        }

        //SIP_SERVICE
       
        public int numero_toques_rechamada
        {
            get { return this._numero_toques_rechamada; }
            set
            {
                this._numero_toques_rechamada = value;
                RaisePropertyChanged("numero_toques_rechamada");
            }
        }
        public int numero_tentativas_rechamada_numero_externo
        {
            get { return this._numero_tentativas_rechamada_numero_externo; }
            set
            {
                this._numero_tentativas_rechamada_numero_externo = value;
                RaisePropertyChanged("numero_tentativas_rechamada_numero_externo");
            }
        }
        public int tempo_entre_tentativas_rechamada_numero_externo
        {
            get { return this._tempo_entre_tentativas_rechamada_numero_externo; }
            set
            {
                this._tempo_entre_tentativas_rechamada_numero_externo = value;
                RaisePropertyChanged("tempo_entre_tentativas_rechamada_numero_externo");
            }
        }
        public int tempo_flash_linha
        {
            get { return this._tempo_flash_linha; }
            set
            {
                this._tempo_flash_linha = value;
                RaisePropertyChanged("tempo_flash_linha");
            }
        }
        public bool permite_conferencia
        {
            get { return this._permite_conferencia; }
            set
            {
                this._permite_conferencia = value;
                RaisePropertyChanged("permite_conferencia");
            }
        }
        public bool retorna_apos_transferencia
        {
            get { return this._retorna_apos_transferencia; }
            set
            {
                this._retorna_apos_transferencia = value;
                RaisePropertyChanged("retorna_apos_transferencia");
            }
        }
        public bool permite_cpa
        {
            get { return this._permite_cpa; }
            set
            {
                this._permite_cpa = value;
                RaisePropertyChanged("permite_cpa");
            }
        }
        public bool sinaliza_tom_ocupado_ramal_atendedor
        {
            get { return this._sinaliza_tom_ocupado_ramal_atendedor; }
            set
            {
                this._sinaliza_tom_ocupado_ramal_atendedor = value;
                RaisePropertyChanged("sinaliza_tom_ocupado_ramal_atendedor");
            }
        }
        public bool sinaliza_nao_atendidas
        {
            get { return this._sinaliza_nao_atendidas; }
            set
            {
                this._sinaliza_nao_atendidas = value;
                RaisePropertyChanged("sinaliza_nao_atendidas");
            }
        }
        public bool permite_transferencia_codigo_particular
        {
            get { return this._permite_transferencia_codigo_particular; }
            set
            {
                this._permite_transferencia_codigo_particular = value;
                RaisePropertyChanged("permite_transferencia_codigo_particular");
            }
        }
        public bool permite_captura_geral
        {
            get { return this._permite_captura_geral; }
            set
            {
                this._permite_captura_geral = value;
                RaisePropertyChanged("permite_captura_geral");
            }
        }
        public int tempo_atuacao_externa
        {
            get { return this._tempo_atuacao_externa; }
            set
            {
                this._tempo_atuacao_externa = value;
                RaisePropertyChanged("tempo_atuacao_externa");
            }
        }        
        public bool gera_tom_falso
        {
            get { return this._gera_tom_falso; }
            set
            {
                this._gera_tom_falso = value;
                RaisePropertyChanged("gera_tom_falso");
            }
        }
        // Calendario e senhas
        public int categoria_noturno_automatico
        {
            get { return this._categoria_noturno_automatico; }
            set
            {
                this._categoria_noturno_automatico = value;
                RaisePropertyChanged("categoria_noturno_automatico");
            }
        }
        /// <summary>
        /// Integer Saturday minute, the value that is serialized and compared in EhIgualCalendario.
        /// It is normally written from minutoUtilSabadoFormatado, but a direct set does not update
        /// that text.
        /// </summary>
        public int minuto_util_sabado
        {
            get { return this._minuto_util_sabado; }
            set
            {
                this._minuto_util_sabado = value;
                RaisePropertyChanged("minuto_util_sabado");
            }
        }
        public string cadencia_desligamento_personalizada1
        {
            get { return this._cadencia_desligamento_personalizada1; }
            set
            {
                this._cadencia_desligamento_personalizada1 = value;
                RaisePropertyChanged("cadencia_desligamento_personalizada1");
            }
        }
        public int acao_burla_entrante {
            get { return this._acao_burla_entrante; }
            set
            {
                this._acao_burla_entrante = value;
                RaisePropertyChanged("acao_burla_entrante");
            }
        }
        public int tamanho_senha_ramais {
            get { return this._tamanho_senha_ramais; }
            set
            {
                this._tamanho_senha_ramais = value;
                RaisePropertyChanged("tamanho_senha_ramais");
            }
        }

        //DISA
        public int mensagem_atendimento_diurna
        {
            get { return this._mensagem_atendimento_diurna; }
            set
            {
                this._mensagem_atendimento_diurna = value;
                RaisePropertyChanged("mensagem_atendimento_diurna");
            }
        }
        public bool espera_apos_mensagem_noturna
        {
            get { return this._espera_apos_mensagem_noturna; }
            set
            {
                this._espera_apos_mensagem_noturna = value;
                RaisePropertyChanged("espera_apos_mensagem_noturna");
            }
        }
        public bool espera_apos_mensagem_diurna
        {
            get { return this._espera_apos_mensagem_diurna; }
            set
            {
                this._espera_apos_mensagem_diurna = value;
                RaisePropertyChanged("espera_apos_mensagem_diurna");
            }
        }
        public int mensagem_atendimento_noturna
        {
            get { return this._mensagem_atendimento_noturna; }
            set
            {
                this._mensagem_atendimento_noturna = value;
                RaisePropertyChanged("mensagem_atendimento_noturna");
            }
        }
        public int tempo_apos_mensagem_atendimento
        {
            get { return this._tempo_apos_mensagem_atendimento; }
            set
            {
                this._tempo_apos_mensagem_atendimento = value;
                RaisePropertyChanged("tempo_apos_mensagem_atendimento");
            }
        }
        public int mensagemDISAintegral
        {
            get { return this._mensagemDISAintegral; }
            set
            {
                this._mensagemDISAintegral = value;
                RaisePropertyChanged("mensagemDISAintegral");
            }
        }
        public bool habilita_menu_atendimento
        {
            get { return this._habilita_menu_atendimento; }
            set
            {
                this._habilita_menu_atendimento = value;
                RaisePropertyChanged("habilita_menu_atendimento");
            }
        }

        // Bilheta
        public bool bilheta_originadas
        {
            get { return this._bilheta_originadas; }
            set
            {
                this._bilheta_originadas = value;
                RaisePropertyChanged("bilheta_originadas");
            }
        }
        public bool bilheta_atendidas
        {
            get { return this._bilheta_atendidas; }
            set
            {
                this._bilheta_atendidas = value;
                RaisePropertyChanged("bilheta_atendidas");
            }
        }
        public bool bilheta_nao_atendidas
        {
            get { return this._bilheta_nao_atendidas; }
            set
            {
                this._bilheta_nao_atendidas = value;
                RaisePropertyChanged("bilheta_nao_atendidas");
            }
        }
        public bool bilheta_identificadas
        {
            get { return this._bilheta_identificadas; }
            set
            {
                this._bilheta_identificadas = value;
                RaisePropertyChanged("bilheta_identificadas");
            }
        }
        public bool bloqueia_buffer_cheio
        {
            get { return this._bloqueia_buffer_cheio; }
            set
            {
                this._bloqueia_buffer_cheio = value;
                RaisePropertyChanged("bloqueia_buffer_cheio");
            }
        }
        public bool envia_categoria_bina
        {
            get { return this._envia_categoria_bina; }
            set
            {
                this._envia_categoria_bina = value;
                RaisePropertyChanged("envia_categoria_bina");
            }
        }     
        // Senhas
        public string senha_geral
        {
            get { return this._senha_geral; }
            set
            {
                this._senha_geral = value;
                RaisePropertyChanged("senha_geral");

            }
        }
        public string fidelidade_operadora
        {
            get { return this._fidelidade_operadora; }
            set
            {
                this._fidelidade_operadora = value;
                RaisePropertyChanged("fidelidade_operadora");
            }
        }

        //Alarme
        public string numero_externo_alarme1
        {
            get { return this._numero_externo_alarme1; }
            set
            {
                this._numero_externo_alarme1 = value;
                RaisePropertyChanged("numero_externo_alarme1");
            }
        }        
        public string numero_externo_alarme2
        {
            get { return this._numero_externo_alarme2; }
            set
            {
                this._numero_externo_alarme2 = value;
                RaisePropertyChanged("numero_externo_alarme2");
            }
        }       
        public bool habilita_sirene_alarme
        {
            get { return this._habilita_sirene_alarme; }
            set
            {
                this._habilita_sirene_alarme = value;
                RaisePropertyChanged("habilita_sirene_alarme");
            }
        }
        public int numero_tentativas_chamada_alarme
        {
            get { return this._numero_tentativas_chamada_alarme; }
            set
            {
                this._numero_tentativas_chamada_alarme = value;
                RaisePropertyChanged("numero_tentativas_chamada_alarme");
            }
        }
        public int tempo_atendimento_alarme1
        {
            get { return this._tempo_atendimento_alarme1; }
            set
            {
                this._tempo_atendimento_alarme1 = value;
                RaisePropertyChanged("tempo_atendimento_alarme1");
            }
        }
        public int tempo_atendimento_alarme2
        {
            get { return this._tempo_atendimento_alarme2; }
            set
            {
                this._tempo_atendimento_alarme2 = value;
                RaisePropertyChanged("tempo_atendimento_alarme2");
            }
        }
        /// <summary>
        /// Besides its own notification, this setter raises notifications for the other two alarm
        /// passwords. WPF then asks the indexer again for all three, so the "must differ" errors
        /// stay current on every field. Example: with zone 1 and zone 2 both "1234", changing zone
        /// 1 to "5678" also clears the error on zone 2.
        /// </summary>
        public string senha_zona_alarme1
        {
            get { return this._senha_zona_alarme1; }
            set
            {
                this._senha_zona_alarme1 = value;
                RaisePropertyChanged("senha_zona_alarme1");
                RaisePropertyChanged("senha_zona_alarme2");
                RaisePropertyChanged("senha_alarme_geral");
            }
        }
        public int tempo_acionamento_zona_alarme1
        {
            get { return this._tempo_acionamento_zona_alarme1; }
            set
            {
                this._tempo_acionamento_zona_alarme1 = value;
                RaisePropertyChanged("tempo_acionamento_zona_alarme1");
            }
        }
        /// <summary>
        /// Notifies all three alarm password properties for the same reason as senha_zona_alarme1,
        /// because each one's validity depends on the others.
        /// </summary>
        public string senha_zona_alarme2
        {
            get { return this._senha_zona_alarme2; }
            set
            {
                this._senha_zona_alarme2 = value;
                RaisePropertyChanged("senha_zona_alarme2");
                RaisePropertyChanged("senha_zona_alarme1");
                RaisePropertyChanged("senha_alarme_geral");
            }
        }
        public int tempo_acionamento_zona_alarme2
        {
            get { return this._tempo_acionamento_zona_alarme2; }
            set
            {
                this._tempo_acionamento_zona_alarme2 = value;
                RaisePropertyChanged("tempo_acionamento_zona_alarme2");
            }
        }
        /// <summary>
        /// Notifies all three alarm password properties, so a change to the general alarm password
        /// re-validates both zone passwords as well.
        /// </summary>
        public string senha_alarme_geral
        {
            get { return this._senha_alarme_geral; }
            set
            {
                this._senha_alarme_geral = value;
                RaisePropertyChanged("senha_alarme_geral");
                RaisePropertyChanged("senha_zona_alarme2");
                RaisePropertyChanged("senha_zona_alarme1");
            }
        }
        public int tempo_acionamento_alarme_geral
        {
            get { return this._tempo_acionamento_alarme_geral; }
            set
            {
                this._tempo_acionamento_alarme_geral = value;
                RaisePropertyChanged("tempo_acionamento_alarme_geral");
            }
        }
        public int tempo_despertador {
            get { return this._tempo_despertador; }
            set
            {
                this._tempo_despertador = value;
                RaisePropertyChanged("tempo_despertador");
            }
        }       
        public int turno {
            get { return this._turno; }
            set
            {
                this._turno = value;
                RaisePropertyChanged("turno");
            }
        }

        /// <summary>
        /// Builds the model from identities and a minute-of-day value. The identity properties are
        /// assigned through their setters so that every route flag is computed. The minute value is
        /// first turned into text for the screen and then stored again as the integer. indice
        /// starts at 0, and both alarm positions start at -1, meaning not on any port.
        /// </summary>
        public SistemaModel(Identidade ramal_realiza_chamada_emergencia, Identidade destino_chamada_emergencia, Identidade destino_botao_emergencia, int minuto_util_sabado, Identidade destino_alarme1, Identidade destino_alarme2)
        {
            this.indice = 0;
            this.ramal_realiza_chamada_emergencia = ramal_realiza_chamada_emergencia;
            this.destino_chamada_emergencia = destino_chamada_emergencia;
            this.destino_botao_emergencia = destino_botao_emergencia;
            this.destino_alarme1 = destino_alarme1;
            this.destino_alarme2 = destino_alarme2;
            // The formatted-text setter converts the text back and writes minuto_util_sabado as a
            // side effect, so the exact integer is stored again on the next line.
            this.minutoUtilSabadoFormatado = Utils.MinutosDiaParaHoraFormatada(minuto_util_sabado);
            // Reassigning the argument keeps the stored minute equal to the value passed in, even
            // if the text round trip through Utils yields a different number.
            this.minuto_util_sabado = minuto_util_sabado;
            // The backing fields are written directly so that construction does not run the
            // position setters, which would edit ConfigurationManager.fxs and call
            // getAllRamaisAnalogico.
            _posicaoFisicaAlarme1 = -1;
            _posicaoFisicaAlarme2 = -1;
        }

        /// <summary>
        /// Returns true when any emergency-call setting differs from obj: the calling extension's
        /// indice or tipo, the destination's indice or tipo, or the external number. The
        /// conjunction checks for full equality and "is false" negates it. Example: identical
        /// identities but numbers "100" and "200" give true. Strings use ==, so two nulls count as
        /// equal.
        /// </summary>
        public bool AlterouRamalEmergencia(SistemaModel obj) {
            return (this.ramal_realiza_chamada_emergencia.indice == obj.ramal_realiza_chamada_emergencia.indice && 
                this.ramal_realiza_chamada_emergencia.tipo == obj.ramal_realiza_chamada_emergencia.tipo &&
                this.destino_chamada_emergencia.indice == obj.destino_chamada_emergencia.indice && 
                this.destino_chamada_emergencia.tipo == obj.destino_chamada_emergencia.tipo && 
                this.numero_externo_chamada_emergencia == obj.numero_externo_chamada_emergencia
            ) is false;
        }

        /// <summary>
        /// Returns true when any alarm setting differs from obj: both destinations by indice and
        /// tipo, the external numbers, siren, attempt count, answer times, the three passwords and
        /// the three activation times. The physical port positions are not part of this check.
        /// </summary>
        public bool AlterouAlarme(SistemaModel obj)
        {
            return (this.destino_alarme1.indice == obj.destino_alarme1.indice &&
                this.destino_alarme1.tipo == obj.destino_alarme1.tipo &&
                this.destino_alarme2.indice == obj.destino_alarme2.indice &&
                this.destino_alarme2.tipo == obj.destino_alarme2.tipo &&
                this.numero_externo_alarme1 == obj.numero_externo_alarme1 &&
                this.numero_externo_alarme2 == obj.numero_externo_alarme2 &&
                this.habilita_sirene_alarme == obj.habilita_sirene_alarme &&
                this.numero_tentativas_chamada_alarme == obj.numero_tentativas_chamada_alarme &&
                this.tempo_atendimento_alarme1 == obj.tempo_atendimento_alarme1 &&
                this.tempo_atendimento_alarme2 == obj.tempo_atendimento_alarme2 &&
                this.senha_zona_alarme1 == obj.senha_zona_alarme1 &&
                this.senha_zona_alarme2 == obj.senha_zona_alarme2 &&
                this.senha_alarme_geral == obj.senha_alarme_geral &&
                this.tempo_acionamento_zona_alarme1 == obj.tempo_acionamento_zona_alarme1 &&
                this.tempo_acionamento_zona_alarme2 == obj.tempo_acionamento_zona_alarme2 &&
                this.tempo_acionamento_alarme_geral == obj.tempo_acionamento_alarme_geral
            ) is false;
        }

        /// <summary>
        /// Full comparison with obj, run as a chain of groups that stops changing the result at the
        /// first mismatch. The groups are: emergency call, ITA, external redial, call features,
        /// calendar plus extension password size, DISA, billing, alarm, and the alarm clock time.
        /// senha_geral, fidelidade_operadora, indice and the alarm ports are not compared. The ITA
        /// and calendar groups also read ConfigurationManager lists, so the result can be false
        /// even when obj is this same instance.
        /// </summary>
        public bool EqualsObj(SistemaModel obj)
        {
            bool comparacao = false;
            // Eh igual em Identidades
            comparacao = (this.ramal_realiza_chamada_emergencia.indice == obj.ramal_realiza_chamada_emergencia.indice &&
                this.ramal_realiza_chamada_emergencia.tipo == obj.ramal_realiza_chamada_emergencia.tipo &&
                this.destino_chamada_emergencia.indice == obj.destino_chamada_emergencia.indice &&
                this.destino_chamada_emergencia.tipo == obj.destino_chamada_emergencia.tipo &&
                this.numero_externo_chamada_emergencia == obj.numero_externo_chamada_emergencia
            );
            if (comparacao) {
                // Besides field checks, EhIgualITA compares the current
                // ConfigurationManager.atuacao_externa_automatica list with its original copy.
                comparacao = this.EhIgualITA(obj);
            }
            if (comparacao) {                
                comparacao = (this.numero_tentativas_rechamada_numero_externo == obj.numero_tentativas_rechamada_numero_externo &&
                   this.tempo_entre_tentativas_rechamada_numero_externo == obj.tempo_entre_tentativas_rechamada_numero_externo &&
                   this.tempo_flash_linha == obj.tempo_flash_linha
                );
            }
            if (comparacao) {
                comparacao = (this.permite_conferencia == obj.permite_conferencia &&
                  this.retorna_apos_transferencia == obj.retorna_apos_transferencia &&
                  this.permite_cpa == obj.permite_cpa &&
                  this.sinaliza_tom_ocupado_ramal_atendedor == obj.sinaliza_tom_ocupado_ramal_atendedor &&
                  this.permite_transferencia_codigo_particular == obj.permite_transferencia_codigo_particular &&
                  this.sinaliza_nao_atendidas == obj.sinaliza_nao_atendidas &&
                  this.numero_toques_rechamada == obj.numero_toques_rechamada &&
                  this.tempo_atuacao_externa == obj.tempo_atuacao_externa &&
                  this.gera_tom_falso == obj.gera_tom_falso &&
                  this.cadencia_desligamento_personalizada1 == obj.cadencia_desligamento_personalizada1 &&
                  this.permite_captura_geral == obj.permite_captura_geral &&
                  this.acao_burla_entrante == obj.acao_burla_entrante
               );
            }
            if (comparacao) {
                // The calendar group also compares the shared night and holiday lists, and the
                // extension password size is folded into the same step.
                comparacao = this.EhIgualCalendario(obj) && this.tamanho_senha_ramais == obj.tamanho_senha_ramais;
            }
            if (comparacao) {
                comparacao = this.EhIgualDISA(obj);
            }
            if (comparacao) {
                comparacao = this.EhIgualBilhetagem(obj);
            }
            if (comparacao)
            {
                // Reuses the alarm diff negated, so alarm equality means exactly the fields listed
                // in AlterouAlarme.
                comparacao = !AlterouAlarme(obj);
            }
            if (comparacao) {
                // The alarm clock time is checked last and only when every earlier group matched.
                comparacao = this.tempo_despertador == obj.tempo_despertador;
            }
            return comparacao;
        }

        /// <summary>
        /// True when all six billing flags match obj. These are all the billing fields declared in
        /// the Bilheta section.
        /// </summary>
        public bool EhIgualBilhetagem(SistemaModel obj) {
            return (
                this.bilheta_originadas == obj.bilheta_originadas &&
                this.bilheta_atendidas == obj.bilheta_atendidas &&
                this.bilheta_nao_atendidas == obj.bilheta_nao_atendidas &&
                this.bilheta_identificadas == obj.bilheta_identificadas &&
                this.bloqueia_buffer_cheio == obj.bloqueia_buffer_cheio &&
                this.envia_categoria_bina == obj.envia_categoria_bina
            ); 
        }

        /// <summary>
        /// True when the DISA messages, the wait after each message, the integral DISA message and
        /// the menu flag all match obj.
        /// </summary>
        public bool EhIgualDISA(SistemaModel obj) {
            return (
                this.mensagem_atendimento_diurna == obj.mensagem_atendimento_diurna &&
                this.mensagem_atendimento_noturna == obj.mensagem_atendimento_noturna &&
                this.mensagemDISAintegral == obj.mensagemDISAintegral &&
                this.tempo_apos_mensagem_atendimento == obj.tempo_apos_mensagem_atendimento &&
                this.espera_apos_mensagem_diurna == obj.espera_apos_mensagem_diurna &&
                this.espera_apos_mensagem_noturna == obj.espera_apos_mensagem_noturna &&
                this.habilita_menu_atendimento == obj.habilita_menu_atendimento
            );
        }

        /// <summary>
        /// Compares the emergency button destination (indice and tipo), the automatic external
        /// action type and the button's external number with obj. If these match, it then checks
        /// the shared schedule list against its original copy by index. That list loop does not
        /// look at obj at all.
        /// </summary>
        public bool EhIgualITA(SistemaModel obj) {
            bool comparacao = (this.destino_botao_emergencia.indice == obj.destino_botao_emergencia.indice &&
               this.destino_botao_emergencia.tipo == obj.destino_botao_emergencia.tipo &&
               this.tipo_atuacao_externa_automatica == obj.tipo_atuacao_externa_automatica &&
               this.numero_externo_botao_emergencia == obj.numero_externo_botao_emergencia
            );
            if (comparacao)
            {
                // The loop runs over the current list's Count and indexes the original list by the
                // same position, so the original list must have at least as many entries. Extra
                // entries in the original list are ignored.
                for (int contador = 0; contador < ConfigurationManager.atuacao_externa_automatica.Count; contador++)
                {
                    // Only minuto_do_dia is compared. Example: entry 2 holding 540 now and 480
                    // originally makes the whole ITA group unequal.
                    if (ConfigurationManager.atuacao_externa_automatica[contador].minuto_do_dia != ConfigurationManager.atuacao_externa_automaticaOriginal[contador].minuto_do_dia)
                    {
                        comparacao = false;
                        break;
                    }
                }
            }
            return comparacao;
        }

        /// <summary>
        /// Checks the night category and shift against obj, then the shared night schedule against
        /// its original copy, then the Saturday minute against obj, then the shared holiday list
        /// against its original copy. Each step runs only if the previous ones matched.
        /// </summary>
        public bool EhIgualCalendario(SistemaModel obj) {
            bool comparacao = (
                this.categoria_noturno_automatico == obj.categoria_noturno_automatico &&
                this.turno == obj.turno
            );
            if (comparacao)
            {
                // Same index-by-index scheme as the ITA schedule: the loop is sized by the current
                // list, and a single differing minuto_do_dia ends it with false.
                for (int contador = 0; contador < ConfigurationManager.noturno_automatico.Count; contador++)
                {
                    if (ConfigurationManager.noturno_automatico[contador].minuto_do_dia != ConfigurationManager.noturno_automaticoOriginal[contador].minuto_do_dia)
                    {
                        comparacao = false;
                        break;
                    }
                }
            }
            if (comparacao)
            {
                // Compares the integer minute, not the formatted text, so two texts that convert
                // to the same minute count as equal.
                comparacao = this.minuto_util_sabado == obj.minuto_util_sabado;
                if (comparacao)
                {
                    for (int contador = 0; contador < ConfigurationManager.feriados.Count; contador++)
                    {
                        // A holiday matches only when both month and day are equal at the same
                        // index. A holiday moved to a different slot counts as a change even if
                        // the set of dates is the same.
                        if (ConfigurationManager.feriados[contador].mes != ConfigurationManager.feriadosOriginal[contador].mes ||
                            ConfigurationManager.feriados[contador].dia != ConfigurationManager.feriadosOriginal[contador].dia)
                        {
                            comparacao = false;
                            break;
                        }
                    }
                }
            }
            return comparacao;
        }

        #region Validacao da tela
        /// <summary>
        /// No object-level error is ever reported. All messages come from the per-property indexer.
        /// </summary>
        string IDataErrorInfo.Error {
            get => null;
        }

        /// <summary>
        /// WPF calls this with a bound property name. It returns an error text for that property or
        /// null when the value is accepted, and for passwords the result can depend on the other
        /// password fields as well.
        /// </summary>
        string IDataErrorInfo.this[string columnName] {
            get {
                if (columnName != null)
                {
                    Regex fidelidadeRegexp = null;
                    switch (columnName)
                    {
                        case "fidelidade_operadora":
                            // The pattern accepts the empty string or exactly two digits, each
                            // from 1 to 9. "21" passes, while "20" (contains 0), "2" and "123"
                            // fail.
                            fidelidadeRegexp = new Regex("^([1-9]{2})?$");
                            if (!fidelidadeRegexp.IsMatch(this.fidelidade_operadora))
                            {
                                return "Valor inválido!";
                            }
                            break;
                        // valida Senhas dos alarmes
                        case "senha_zona_alarme1":
                            // Only a minimum length is enforced, so "12345" passes this step. Only
                            // "123" and shorter strings get the 4-character message.
                            if (this.senha_zona_alarme1.Length < 4)
                            {
                                return "Senha deve ter 4 caracteres";
                            }
                            // Zone 1 must differ from both other passwords. Example: zone 1 and
                            // zone 2 both "1111" makes this field and the zone 2 field show the
                            // difference message.
                            if (this.senha_zona_alarme1 == this.senha_zona_alarme2 || this.senha_zona_alarme1 == this.senha_alarme_geral)
                            {
                                return "As senhas têm que ser diferentes";
                            }
                            break;
                        case "senha_zona_alarme2":
                            if (this.senha_zona_alarme2.Length < 4)
                            {
                                return "Senha deve ter 4 caracteres";
                            }
                            // Zone 2 must differ from zone 1 and from the general alarm password.
                            if (this.senha_zona_alarme1 == this.senha_zona_alarme2 || this.senha_zona_alarme2 == this.senha_alarme_geral)
                            {
                                return "As senhas têm que ser diferentes";
                            }
                            break;
                        case "senha_alarme_geral":
                            if (this.senha_alarme_geral.Length < 4)
                            {
                                return "Senha deve ter 4 caracteres";
                            }
                            // The general alarm password must differ from both zone passwords,
                            // which completes the three-way distinct rule.
                            if (this.senha_alarme_geral == this.senha_zona_alarme2 || this.senha_zona_alarme1 == this.senha_alarme_geral)
                            {
                                return "As senhas têm que ser diferentes";
                            }
                            break;
                        case "senhaGeral":
                        case "senhaGeralConfirma":
                            // When both general password fields are empty, neither field shows an
                            // error. This lets the password be left unset.
                            if (String.IsNullOrEmpty(this.senhaGeral) && String.IsNullOrEmpty(this.senhaGeralConfirma))
                            { 
                                return null;
                            }
                            // The confirmation field reports only a mismatch. Example: senhaGeral
                            // "123" with confirmation "124" gives "Senhas não conferem", and equal
                            // texts give no error.
                            if (columnName== "senhaGeralConfirma")
                            {
                                if (this.senhaGeral != this.senhaGeralConfirma)
                                {
                                    return "Senhas não conferem";
                                }
                                return null;
                            }
                            // Three or more characters are accepted, so "1234" passes here even
                            // though senhaGeralPreenchida is then false.
                            if ( columnName == "senhaGeral" && this.senhaGeral != null && this.senhaGeral.Length >= 3)
                            {
                                return null;
                            }
                            // An empty senhaGeral can only reach this point when the confirmation
                            // is non-empty. The mismatch is then reported on the confirmation
                            // field, not here.
                            if ( columnName == "senhaGeral" && this.senhaGeral != null && this.senhaGeral.Length == 0)
                            {
                                return null;
                            }
                            // Example: senhaGeral "12" gives "Tamanho minimo 3 caracteres",
                            // whatever the confirmation holds.
                            if (columnName == "senhaGeral" && this.senhaGeral != null && this.senhaGeral.Length < 3)
                            {
                                return "Tamanho minimo 3 caracteres";
                            }

                            // A null senhaGeral with a non-empty confirmation falls through to
                            // here and ends with no error on this field.
                            break;
                        case "ramal_realiza_chamada_emergencia":
                            // The porteiro check runs first, so an identity that
                            // ConfigurationManager reports as both porteiro and alarm shows the
                            // porteiro message.
                            if (ConfigurationManager.ramalEhPorteiro(this.ramal_realiza_chamada_emergencia))
                            {
                                return "Ramal é porteiro!";
                            }
                            if (ConfigurationManager.ramalEhAlarme(this.ramal_realiza_chamada_emergencia))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                        case "destino_chamada_emergencia":
                            // The emergency call destination is rejected under the same two
                            // ConfigurationManager checks as the calling extension.
                            if (ConfigurationManager.ramalEhPorteiro(this.destino_chamada_emergencia))
                            {
                                return "Ramal é porteiro!";
                            }
                            if (ConfigurationManager.ramalEhAlarme(this.destino_chamada_emergencia))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                        case "destino_alarme1":
                            // Alarm destinations use the same porteiro-then-alarm checks, so an
                            // alarm cannot be set to call a port that ConfigurationManager reports
                            // as porteiro or alarm.
                            if (ConfigurationManager.ramalEhPorteiro(this.destino_alarme1))
                            {
                                return "Ramal é porteiro!";
                            }
                            if (ConfigurationManager.ramalEhAlarme(this.destino_alarme1))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                        case "destino_alarme2":
                            if (ConfigurationManager.ramalEhPorteiro(this.destino_alarme2))
                            {
                                return "Ramal é porteiro!";
                            }
                            if (ConfigurationManager.ramalEhAlarme(this.destino_alarme2))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                        case "destino_botao_emergencia":
                            // The emergency button destination is checked the same way as the
                            // other destinations.
                            if (ConfigurationManager.ramalEhPorteiro(this.destino_botao_emergencia))
                            {
                                return "Ramal é porteiro!";
                            }
                            if (ConfigurationManager.ramalEhAlarme(this.destino_botao_emergencia))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                    }
                }
                // Property names without a case here, a null name, and every case that passes its
                // checks all end with no error.
                return null;
            }
        }
        #endregion
    }
}
