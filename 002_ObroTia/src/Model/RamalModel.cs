/*
 * Represents one telephone extension's settings as a bindable object that can be serialized to
 * JSON, change-tracked and validated. The constructor unpacks packed integer categories into
 * separate booleans and day/night pairs that a UI can bind to. Some setters repack those booleans
 * into the integer fields that are serialized, so the two views stay in step. Static comparison
 * methods take two instances, presumably an edited copy made with Clone and a reference one, and
 * report which group of settings differs. The IDataErrorInfo indexer supplies per-field validation
 * messages for bound editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using ObroTia.Resources;
using ObroTia.ViewModel;

namespace ObroTia.Model
{
    /// <summary>
    /// Most setters store the value and then raise PropertyChanged for their own name. Several also
    /// raise "indice" or an empty name, so anything bound to those is re-evaluated. The class
    /// implements IdentidadeModel through indice and tipo, ICloneable for copying and
    /// IDataErrorInfo for validation.
    /// </summary>
    public class RamalModel : PropertyChangedBase, IdentidadeModel, ICloneable, IDataErrorInfo
    {
        private int _indiceArray;

        /// <summary>
        /// Newtonsoft's JsonIgnore keeps this position value out of the serialized settings. It
        /// exists only at run time.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int indiceArray
        {
            get { return _indiceArray; }
            set
            {
                _indiceArray = value;
                RaisePropertyChanged("indiceArray");
            }
        }

        /// <summary>
        /// Tests one bit of an integer. For b = 6 (binary 110) and pos = 1, 6 &amp; 2 = 2, so the
        /// result is true. For pos = 0, 6 &amp; 1 = 0, so it is false.
        /// </summary>
        private bool IsBitSet(int b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }

        /// <summary>
        /// Builds an extension from raw stored values. Packed integers are decoded into the boolean
        /// and day/night properties, and their setters recompute the packed fields from those
        /// booleans. Because of that, a category outside 0..3 ends up stored as 0. For example,
        /// categoria_sigame_externo = 5 matches neither 1, 2 nor 3, so both booleans are false and
        /// the stored value becomes 0.
        /// </summary>
        public RamalModel(int id, string nome, Identidade destino_hotline, Identidade destino_desvio_nao_atende, Identidade destino_desvio_ocupado, Identidade destino_desvio_sempre, int categoria_rota_especial_diurno, int categoria_rota_especial_noturno, bool hotline_com_retardo, int categoria_sigame_externo, int categoria_acesso_porteiro_diurno, int categoria_acesso_porteiro_noturno, string nomeString, int hora_ultimo_disparo, int minuto_ultimo_disparo)
        {
            this.indice = id;
            this.nome = nome;
            this.tipo = "ramal";
            this.destino_hotline = destino_hotline;
            this.destino_desvio_nao_atende = destino_desvio_nao_atende;
            this.destino_desvio_ocupado = destino_desvio_ocupado;
            this.destino_desvio_sempre = destino_desvio_sempre;
            this.categoria_rota_especial_diurno = categoria_rota_especial_diurno;
            this.categoria_rota_especial_noturno = categoria_rota_especial_noturno;
            // Bits 0 to 3 of the day and night integers feed special routes 1 to 4. For diurno = 5
            // (0101) and noturno = 2 (0010), route 1 is (true,false), route 2 is (false,true),
            // route 3 is (true,false) and route 4 is (false,false). Higher bits are ignored.
            this.categoriaAcessoRotaEspecial1 = new DiurnoNoturnoModel(IsBitSet(categoria_rota_especial_diurno,0),
                                                            IsBitSet(categoria_rota_especial_noturno, 0));
            this.categoriaAcessoRotaEspecial2 = new DiurnoNoturnoModel(IsBitSet(categoria_rota_especial_diurno, 1),
                                                            IsBitSet(categoria_rota_especial_noturno, 1));
            this.categoriaAcessoRotaEspecial3 = new DiurnoNoturnoModel(IsBitSet(categoria_rota_especial_diurno, 2),
                                                            IsBitSet(categoria_rota_especial_noturno, 2));
            this.categoriaAcessoRotaEspecial4 = new DiurnoNoturnoModel(IsBitSet(categoria_rota_especial_diurno, 3),
                                                            IsBitSet(categoria_rota_especial_noturno, 3));
            this.hotline_com_retardo = hotline_com_retardo;
            // The integer form mirrors the boolean, 1 for true and 0 for false. Setting it calls
            // hotlineImediato's setter, which writes hotline_com_retardo back to the same value.
            this.hotlineImediato = hotline_com_retardo ? 1 : 0;
            // The value 3 enables both forwarding flags, 1 enables only ramal-linha and 2 enables
            // only linha-linha. The second setter recomputes categoria_sigame_externo from both
            // flags, so the final stored value matches the input for 0 to 3.
            this.permiteDesvioRamalLinha = categoria_sigame_externo == 3 || categoria_sigame_externo == 1;
            this.permiteDesvioLinhaLinha = categoria_sigame_externo == 3 || categoria_sigame_externo == 2;
            // The same 1/2/3 packing is used here: bit value 1 is porteiro 1 and bit value 2 is
            // porteiro 2. Each setter rewrites the packed day or night integer, and after all four
            // assignments it equals the input whenever the input was 0 to 3.
            this.categoria_acesso_porteiro1_diurno = categoria_acesso_porteiro_diurno == 3 || categoria_acesso_porteiro_diurno == 1;
            this.categoria_acesso_porteiro1_noturno = categoria_acesso_porteiro_noturno == 3 || categoria_acesso_porteiro_noturno == 1;
            this.categoria_acesso_porteiro2_diurno = categoria_acesso_porteiro_diurno == 3 || categoria_acesso_porteiro_diurno == 2;
            this.categoria_acesso_porteiro2_noturno = categoria_acesso_porteiro_noturno == 3 || categoria_acesso_porteiro_noturno == 2;
            // The nome setter has already set display, so this assignment hits display's equality
            // guard and raises no second notification.
            this.display = this.nome;
            // A null name string is stored as an empty string, so later comparisons and bindings
            // never see null from the constructor.
            this.nomeString = nomeString == null ? "" : nomeString;

            this.hora_ultimo_disparo = hora_ultimo_disparo;
            this.minuto_ultimo_disparo = minuto_ultimo_disparo;
            // This string has no "AM" or "PM", so the setter skips parsing, keeps the hour and
            // minute assigned just above and rebuilds the same text. For example, 9 and 5 give
            // "09:05".
            this.horaFormatadaUltimoDisparo = hora_ultimo_disparo.ToString("00") + ":" + minuto_ultimo_disparo.ToString("00");

        }   

        private int _indice;

        /// <summary>
        /// Besides its own name, the setter raises PropertyChanged with an empty name. By the
        /// INotifyPropertyChanged convention, that tells listeners every property may have changed.
        /// </summary>
        public int indice
        {
            get { return this._indice; }
            set
            {  
                this._indice = value;
                RaisePropertyChanged("indice");
                RaisePropertyChanged(string.Empty);
            }
        }

        private bool _hotline_com_retardo;

        public bool hotline_com_retardo
        {
            get { return this._hotline_com_retardo; }
            set
            {
                this._hotline_com_retardo = value;
                RaisePropertyChanged("hotline_com_retardo");
            }
        }

        private bool _nao_perturbe;

        public bool nao_perturbe
        {
            get { return this._nao_perturbe; }
            set
            {
                this._nao_perturbe = value;
                RaisePropertyChanged("nao_perturbe");
            }
        }

        private bool _permite_acoplamento_direto;

        public bool permite_acoplamento_direto
        {
            get { return this._permite_acoplamento_direto; }
            set
            {
                this._permite_acoplamento_direto = value;
                RaisePropertyChanged("permite_acoplamento_direto");
            }
        }

        private bool _permite_atender_externa_diurno;

        public bool permite_atender_externa_diurno
        {
            get { return this._permite_atender_externa_diurno; }
            set { this._permite_atender_externa_diurno = value;
                RaisePropertyChanged("permite_atender_externa_diurno");
            }
        }

        private bool _permite_atender_externa_noturno;

        public bool permite_atender_externa_noturno
        {
            get { return this._permite_atender_externa_noturno; }
            set
            {
                this._permite_atender_externa_noturno = value;
                RaisePropertyChanged("permite_atender_externa_noturno");
            }
        }

        private bool _semi_restrito_diurno;

        public bool semi_restrito_diurno
        {
            get { return this._semi_restrito_diurno; }
            set
            {
                this._semi_restrito_diurno = value;
                RaisePropertyChanged("semi_restrito_diurno");
            }
        }

        private bool _semi_restrito_noturno;

        public bool semi_restrito_noturno
        {
            get { return this._semi_restrito_noturno; }
            set
            {
                this._semi_restrito_noturno = value;
                RaisePropertyChanged("semi_restrito_noturno");
            }
        }

        private bool _pode_intercalar_diurno;

        public bool pode_intercalar_diurno
        {
            get { return this._pode_intercalar_diurno; }
            set
            {
                this._pode_intercalar_diurno = value;
                RaisePropertyChanged("pode_intercalar_diurno");
            }
        }

        private bool _pode_intercalar_noturno;

        public bool pode_intercalar_noturno
        {
            get { return this._pode_intercalar_noturno; }
            set
            {
                this._pode_intercalar_noturno = value;
                RaisePropertyChanged("pode_intercalar_noturno");
            }
        }

        private bool _pode_ser_intercalado_diurno;

        public bool pode_ser_intercalado_diurno
        {
            get { return this._pode_ser_intercalado_diurno; }
            set
            {
                this._pode_ser_intercalado_diurno = value;
                RaisePropertyChanged("pode_ser_intercalado_diurno");
            }
        }

        private bool _pode_ser_intercalado_noturno;

        public bool pode_ser_intercalado_noturno
        {
            get { return this._pode_ser_intercalado_noturno; }
            set
            {
                this._pode_ser_intercalado_noturno = value;
                RaisePropertyChanged("pode_ser_intercalado_noturno");
            }
        }

        private bool _ramal_telemarketing;

        public bool ramal_telemarketing
        {
            get { return this._ramal_telemarketing; }
            set
            {
                this._ramal_telemarketing = value;
                RaisePropertyChanged("ramal_telemarketing");
            }
        }

        private bool _toque_diferenciado_diurno;

        public bool toque_diferenciado_diurno
        {
            get { return this._toque_diferenciado_diurno; }
            set
            {
                this._toque_diferenciado_diurno = value;
                RaisePropertyChanged("toque_diferenciado_diurno");
            }
        }

        private bool _toque_diferenciado_noturno;

        public bool toque_diferenciado_noturno
        {
            get { return this._toque_diferenciado_noturno; }
            set
            {
                this._toque_diferenciado_noturno = value;
                RaisePropertyChanged("toque_diferenciado_noturno");
            }
        }

        private bool _recebe_entrante_direta;

        public bool recebe_entrante_direta
        {
            get { return this._recebe_entrante_direta; }
            set
            {
                this._recebe_entrante_direta = value;
                RaisePropertyChanged("recebe_entrante_direta");
            }
        }

        private bool _recebe_toque_geral;

        public bool recebe_toque_geral
        {
            get { return this._recebe_toque_geral; }
            set
            {
                this._recebe_toque_geral = value;
                RaisePropertyChanged("recebe_toque_geral");
            }
        }

        private int _atenuacao_bina;

        public int atenuacao_bina
        {
            get { return this._atenuacao_bina; }
            set
            {
                this._atenuacao_bina = value;
                RaisePropertyChanged("atenuacao_bina");
            }
        }

        private bool _permite_acionamento_externo_diurno;

        public bool permite_acionamento_externo_diurno
        {
            get { return this._permite_acionamento_externo_diurno; }
            set
            {
                this._permite_acionamento_externo_diurno = value;
                RaisePropertyChanged("permite_acionamento_externo_diurno");
            }
        }

        private bool _permite_acionamento_externo_noturno;

        public bool permite_acionamento_externo_noturno
        {
            get { return this._permite_acionamento_externo_noturno; }
            set
            {
                this._permite_acionamento_externo_noturno = value;
                RaisePropertyChanged("permite_acionamento_externo_noturno");
            }
        }

        private bool _recebe_bina_diurno;

        public bool recebe_bina_diurno
        {
            get { return this._recebe_bina_diurno; }
            set
            {
                this._recebe_bina_diurno = value;
                RaisePropertyChanged("recebe_bina_diurno");
            }
        }

        private bool _recebe_bina_noturno;

        public bool recebe_bina_noturno
        {
            get { return this._recebe_bina_noturno; }
            set
            {
                this._recebe_bina_noturno = value;
                RaisePropertyChanged("recebe_bina_noturno");
            }
        }

        private bool _permite_acesso_agenda_restrita;

        public bool permite_acesso_agenda_restrita
        {
            get { return this._permite_acesso_agenda_restrita; }
            set
            {
                this._permite_acesso_agenda_restrita = value;
                RaisePropertyChanged("permite_acesso_agenda_restrita");
            }
        }

        private bool _ramal_com_protecao_de_dados;

        public bool ramal_com_protecao_de_dados
        {
            get { return this._ramal_com_protecao_de_dados; }
            set
            {
                this._ramal_com_protecao_de_dados = value;
                RaisePropertyChanged("ramal_com_protecao_de_dados");
            }
        }

        private int _tempo_retencao;

        public int tempo_retencao
        {
            get { return this._tempo_retencao; }
            set
            {
                this._tempo_retencao = value;
                RaisePropertyChanged("tempo_retencao");
            }
        }

        private int _tempo_rechamada_automatica;

        public int tempo_rechamada_automatica
        {
            get { return this._tempo_rechamada_automatica; }
            set
            {
                this._tempo_rechamada_automatica = value;
                RaisePropertyChanged("tempo_rechamada_automatica");
            }
        }

        private int _tempo_rechamada_automatica_linha;

        public int tempo_rechamada_automatica_linha
        {
            get { return this._tempo_rechamada_automatica_linha; }
            set
            {
                this._tempo_rechamada_automatica_linha = value;
                RaisePropertyChanged("tempo_rechamada_automatica_linha");
            }
        }

        private int _numero_toques_desvio_nao_atende;

        public int numero_toques_desvio_nao_atende
        {
            get { return this._numero_toques_desvio_nao_atende; }
            set
            {
                this._numero_toques_desvio_nao_atende = value;
                RaisePropertyChanged("numero_toques_desvio_nao_atende");
            }
        }

        /// <summary>
        /// These raw day and night integers are kept as passed in. The four
        /// categoriaAcessoRotaEspecial objects are derived from them only in the constructor, and
        /// nothing here recomputes the integers when those objects change.
        /// </summary>
        public int categoria_rota_especial_diurno { get; set; }
        public int categoria_rota_especial_noturno { get; set; }

        private int _rota_automatica_diurno;

        public int rota_automatica_diurno
        {
            get { return this._rota_automatica_diurno; }
            set
            {
                this._rota_automatica_diurno = value;
                RaisePropertyChanged("rota_automatica_diurno");
            }
        }

        private int _rota_automatica_noturno;

        public int rota_automatica_noturno
        {
            get { return this._rota_automatica_noturno; }
            set
            {
                this._rota_automatica_noturno = value;
                RaisePropertyChanged("rota_automatica_noturno");
                // Changing the night route also re-notifies the day route, so a binding on the day
                // value refreshes as well.
                RaisePropertyChanged("rota_automatica_diurno");
            }
        }

        private int _tempo_ramal_economico_originada;

        public int tempo_ramal_economico_originada
        {
            get { return this._tempo_ramal_economico_originada; }
            set
            {
                this._tempo_ramal_economico_originada = value;
                RaisePropertyChanged("tempo_ramal_economico_originada");
                // Raising "indice" here re-notifies anything bound to the extension's index when
                // an economy-extension time changes.
                RaisePropertyChanged("indice");
            }
        }

        private int _tempo_ramal_economico_atendida;

        public int tempo_ramal_economico_atendida
        {
            get { return this._tempo_ramal_economico_atendida; }
            set
            {
                this._tempo_ramal_economico_atendida = value;
                RaisePropertyChanged("tempo_ramal_economico_atendida");
                RaisePropertyChanged("indice");
            }
        }

        private int _categoria_sigame_externo;

        /// <summary>
        /// The packed form of the two forwarding booleans, where 0 is neither, 1 is ramal-linha, 2
        /// is linha-linha and 3 is both. It is serialized while the booleans are not. Writing it
        /// directly does not update the booleans.
        /// </summary>
        public int categoria_sigame_externo
        {
            get { return this._categoria_sigame_externo; }
            set
            {
                this._categoria_sigame_externo = value;
                RaisePropertyChanged("categoria_sigame_externo");
            }
        }

        private bool _permiteDesvioRamalLinha;

        [Newtonsoft.Json.JsonIgnore]
        public bool permiteDesvioRamalLinha
        {
            get { return this._permiteDesvioRamalLinha; }
            set
            {
                this._permiteDesvioRamalLinha = value;
                // Repacks from both backing fields. For example, linha-linha true and ramal-linha
                // false gives 2, and setting ramal-linha to true then gives 3.
                this.categoria_sigame_externo = _permiteDesvioLinhaLinha && _permiteDesvioRamalLinha ? 3 :
                    (_permiteDesvioLinhaLinha ? 2 : ( _permiteDesvioRamalLinha ? 1 : 0));
                RaisePropertyChanged("permiteDesvioRamalLinha");
            }
        }

        private bool _permiteDesvioLinhaLinha;
        [Newtonsoft.Json.JsonIgnore]
        public bool permiteDesvioLinhaLinha
        {
            get { return this._permiteDesvioLinhaLinha; }
            set
            {
                this._permiteDesvioLinhaLinha = value;
                this.categoria_sigame_externo = _permiteDesvioLinhaLinha && _permiteDesvioRamalLinha ? 3 :
                    (_permiteDesvioLinhaLinha ? 2 : (_permiteDesvioRamalLinha ? 1 : 0));
                RaisePropertyChanged("permiteDesvioLinhaLinha");
            }
        }

        /// <summary>
        /// Alarm hour and minute as plain integers, set mainly through the horaFormatada setter.
        /// They raise no notifications of their own.
        /// </summary>
        public int hora_despertador { get; set; }

        public int minuto_despertador { get; set; }

        private int _tipo_despertador;

        /// <summary>
        /// Alarm type code. The value 4 alone turns on tipoDespertadorEhRepetidamente. Setting the
        /// flag does not change this code.
        /// </summary>
        public int tipo_despertador
        {
            get { return this._tipo_despertador; }
            set
            {
                _tipo_despertador = value;
                RaisePropertyChanged("tipo_despertador");
                RaisePropertyChanged("indice");
                this.tipoDespertadorEhRepetidamente = _tipo_despertador == 4;
            }
        }

        private string _horaFormatada;
        [Newtonsoft.Json.JsonIgnore]
        public string horaFormatada
        {
            // Reading returns the normalized "HH:mm" text built by the setter, not the text that
            // was assigned.
            get {  return this._horaFormatada; }
            set {
                this._horaFormatada = value;
                // A null value clears the alarm with hour and minute set to 255, which the final
                // line formats as "255:255". A non-null value with neither "AM" nor "PM" is not
                // parsed, so the previous hour and minute are kept and re-formatted.
                if (_horaFormatada != null)
                {
                    if (_horaFormatada.Contains("AM"))
                    {
                        // The second space-separated token is read as hours and minutes separated
                        // by colons. Any seconds part after a further colon is ignored. The text
                        // must contain a space, and that token must parse as a short, or an
                        // exception is thrown.
                        var temp = _horaFormatada.Split(' ');
                        temp = temp[1].Split(':');
                        // In 12-hour AM form, 12 means midnight, so "12:15 AM" gives 0:15 and
                        // "7:30 AM" gives 7:30.
                        hora_despertador = temp[0] == "12" ? (short)0 : short.Parse(temp[0]);
                        minuto_despertador = short.Parse(temp[1]);

                    }
                    else if (_horaFormatada.Contains("PM"))
                    {
                        var temp = _horaFormatada.Split(' ');
                        temp = temp[1].Split(':');
                        // In PM form, 12 stays 12 (noon) and other hours add 12. So "12:05 PM"
                        // gives 12:05 and "7:30 PM" gives 19:30.
                        hora_despertador = temp[0] == "12" ? short.Parse(temp[0])
                            : (short)(short.Parse(temp[0]) + 12);
                        minuto_despertador = short.Parse(temp[1]);
                    }
                }
                else
                {
                    hora_despertador = 255;
                    minuto_despertador = 255;
                }
                // The assigned text is replaced by the 24-hour form with two-digit padding. For
                // example, "7:30 PM" is stored and read back as "19:30".
                this._horaFormatada = hora_despertador.ToString("00") + ":" + minuto_despertador.ToString("00");
                RaisePropertyChanged("horaFormatada");
                RaisePropertyChanged("indice");
            }
        }
        public int hora_ultimo_disparo { get; set; }

        public int minuto_ultimo_disparo { get; set; }
        private string _horaFormatadaUltimoDisparo;
        [Newtonsoft.Json.JsonIgnore]
        public string horaFormatadaUltimoDisparo
        {
            get { return this._horaFormatadaUltimoDisparo; }
            set
            {
                this._horaFormatadaUltimoDisparo = value;
                // Parses like horaFormatada, but a null value resets the last trigger time to
                // 00:00 instead of 255:255.
                if (_horaFormatadaUltimoDisparo != null)
                {
                    if (_horaFormatadaUltimoDisparo.Contains("AM"))
                    {
                        var temp = _horaFormatadaUltimoDisparo.Split(' ');
                        temp = temp[1].Split(':');
                        hora_ultimo_disparo = temp[0] == "12" ? (short)0 : short.Parse(temp[0]);
                        minuto_ultimo_disparo = short.Parse(temp[1]);

                    }
                    else if (_horaFormatadaUltimoDisparo.Contains("PM"))
                    {
                        var temp = _horaFormatadaUltimoDisparo.Split(' ');
                        temp = temp[1].Split(':');
                        hora_ultimo_disparo = temp[0] == "12" ? short.Parse(temp[0])
                            : (short)(short.Parse(temp[0]) + 12);
                        minuto_ultimo_disparo = short.Parse(temp[1]);
                    }
                }
                else
                {
                    hora_ultimo_disparo = 0;
                    minuto_ultimo_disparo = 0;
                }
                this._horaFormatadaUltimoDisparo = hora_ultimo_disparo.ToString("00") + ":" + minuto_ultimo_disparo.ToString("00");
                RaisePropertyChanged("horaFormatadaUltimoDisparo");
                RaisePropertyChanged("indice");
            }
        }

        private bool _tipoDespertadorEhRepetidamente;

        /// <summary>
        /// A derived flag, true only when tipo_despertador is 4. It is kept as its own notifying
        /// property, so views can bind to it.
        /// </summary>
        public bool tipoDespertadorEhRepetidamente
        {
            get { return this._tipoDespertadorEhRepetidamente; }
            set
            {
                this._tipoDespertadorEhRepetidamente = value;
                RaisePropertyChanged("tipoDespertadorEhRepetidamente");
            }
        }

        private int _tempo_flash;

        public int tempo_flash
        {
            get { return this._tempo_flash; }
            set { this._tempo_flash = value;
            RaisePropertyChanged("tempo_flash");
            }
        }

        private bool _categoria_acesso_porteiro1_diurno;
        [Newtonsoft.Json.JsonIgnore]
        public bool categoria_acesso_porteiro1_diurno
        {
            get { return this._categoria_acesso_porteiro1_diurno; }
            set
            {
                this._categoria_acesso_porteiro1_diurno = value;
                RaisePropertyChanged("categoria_acesso_porteiro1_diurno");
                // Repacks the day porteiro booleans into categoria_acesso_porteiro_diurno, where
                // porteiro 1 gives 1, porteiro 2 gives 2 and both give 3. The packed integer is
                // what is serialized and compared by ProgramacaoRamalAlterada.
                this.categoria_acesso_porteiro_diurno = _categoria_acesso_porteiro1_diurno && _categoria_acesso_porteiro2_diurno ? 3 :
                    (_categoria_acesso_porteiro2_diurno ? 2 : (_categoria_acesso_porteiro1_diurno ? 1 : 0));

            }
        }

        private bool _categoria_acesso_porteiro1_noturno;

        [Newtonsoft.Json.JsonIgnore]
        public bool categoria_acesso_porteiro1_noturno
        {
            get { return this._categoria_acesso_porteiro1_noturno; }
            set
            {
                this._categoria_acesso_porteiro1_noturno = value;
                RaisePropertyChanged("categoria_acesso_porteiro1_noturno");
                // Same repacking for the night porteiro booleans.
                this.categoria_acesso_porteiro_noturno = _categoria_acesso_porteiro1_noturno && _categoria_acesso_porteiro2_noturno ? 3 :
                    (_categoria_acesso_porteiro2_noturno ? 2 : (_categoria_acesso_porteiro1_noturno ? 1 : 0));
            }
        }

        private bool _categoria_acesso_porteiro2_diurno;

        [Newtonsoft.Json.JsonIgnore]
        public bool categoria_acesso_porteiro2_diurno
        {
            get { return this._categoria_acesso_porteiro2_diurno; }
            set
            {
                this._categoria_acesso_porteiro2_diurno = value;
                RaisePropertyChanged("categoria_acesso_porteiro2_diurno");
                this.categoria_acesso_porteiro_diurno = _categoria_acesso_porteiro1_diurno && _categoria_acesso_porteiro2_diurno ? 3 :
                    (_categoria_acesso_porteiro2_diurno ? 2 : (_categoria_acesso_porteiro1_diurno ? 1 : 0));
            }
        }

        private bool _categoria_acesso_porteiro2_noturno;

        [Newtonsoft.Json.JsonIgnore]
        public bool categoria_acesso_porteiro2_noturno
        {
            get { return this._categoria_acesso_porteiro2_noturno; }
            set
            {
                this._categoria_acesso_porteiro2_noturno = value;
                RaisePropertyChanged("categoria_acesso_porteiro2_noturno");
                this.categoria_acesso_porteiro_noturno = _categoria_acesso_porteiro1_noturno && _categoria_acesso_porteiro2_noturno ? 3 :
                    (_categoria_acesso_porteiro2_noturno ? 2 : (_categoria_acesso_porteiro1_noturno ? 1 : 0));
            }
        }
        /// <summary>
        /// Packed porteiro categories are plain auto-properties without notification. They are
        /// written by the four boolean setters above.
        /// </summary>
        public int categoria_acesso_porteiro_diurno { get; set; }

        public int categoria_acesso_porteiro_noturno { get; set; }

        private string _nome;

        public string nome
        {
            get { return this._nome; }
            set
            {
                // Assigning the same name is ignored. A new name also copies into display and
                // re-notifies "indice".
                if (_nome != value)
                {
                    this._nome = value;
                    this.display = this.nome;
                    RaisePropertyChanged("nome");
                    RaisePropertyChanged("indice");
                }
            }
        }
        private string _senha;

        public string senha
        {
            get { return this._senha; }
            set
            {
                this._senha = value;
                RaisePropertyChanged("senha");
            }
        }

        private string _numero_externo_desvio_sempre;

        public string numero_externo_desvio_sempre
        {
            get { return this._numero_externo_desvio_sempre; }
            set
            {
                this._numero_externo_desvio_sempre = value;
                RaisePropertyChanged("numero_externo_desvio_sempre");
            }
        }

        private string _nomeString;
        /// <summary>
        /// Unlike nome, this setter has no equality guard and notifies on every assignment.
        /// </summary>
        public string nomeString
        {
            get { return _nomeString; }
            set
            {
                _nomeString = value;
                RaisePropertyChanged("nomeString");
                RaisePropertyChanged("indice");
            }
        }
       
        private string _tipo;
        [Newtonsoft.Json.JsonIgnore]
        public string tipo
        {
            get { return this._tipo; }
            set
            {
                this._tipo = value;
                RaisePropertyChanged("tipo");
                // Like indice, this raises an empty-name notification, so all bindings on the
                // object refresh.
                RaisePropertyChanged(string.Empty);
            }
        }

        private string _tipo_ramal;
        [Newtonsoft.Json.JsonIgnore]
        public string tipo_ramal
        {
            get { return this._tipo_ramal; }
            set {
                this._tipo_ramal = value;
                RaisePropertyChanged("tipo_ramal");
            }
        }

        /// <summary>
        /// The private address book entries. It is a public field excluded from JSON and starts
        /// empty. ProgramacaoAgendaAlterada compares it by position.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public List<AgendaParticularModel> agendaParticular = new List<AgendaParticularModel>();
        [Newtonsoft.Json.JsonIgnore]
        public int posicao { get; set; }

        private IdentidadeModel _destino_desvio_ocupado;

        /// <summary>
        /// Forwarding and hotline targets are compared elsewhere by their indice and tipo pair, not
        /// by reference. Validation also checks them against porteiro and alarm extensions.
        /// </summary>
        public IdentidadeModel destino_desvio_ocupado
        {
            get { return this._destino_desvio_ocupado; }
            set {
                this._destino_desvio_ocupado = value;
                RaisePropertyChanged("destino_desvio_ocupado");
            }
        }

        private IdentidadeModel _destino_desvio_nao_atende;

        public IdentidadeModel destino_desvio_nao_atende
        {
            get { return this._destino_desvio_nao_atende; }
            set { this._destino_desvio_nao_atende = value;
                RaisePropertyChanged("destino_desvio_nao_atende");
            }
        }

        private IdentidadeModel _destino_hotline;

        public IdentidadeModel destino_hotline
        {
            get { return this._destino_hotline; }
            set {
                this._destino_hotline = value;
                RaisePropertyChanged("destino_hotline");
            }
        }

        private int _hotlineImediato;
        [Newtonsoft.Json.JsonIgnore]
        public int hotlineImediato
        {
            get { return this._hotlineImediato; }
            set
            {
                this._hotlineImediato = value;
                RaisePropertyChanged("hotlineImediato");
                // Only 1 maps to true. Any other integer, such as 2, sets hotline_com_retardo to
                // false.
                this.hotline_com_retardo = _hotlineImediato == 1;
            }
        }

        private IdentidadeModel _destino_desvio_sempre;

        public IdentidadeModel destino_desvio_sempre
        {
            get { return this._destino_desvio_sempre; }
            set 
            { 
                this._destino_desvio_sempre = value;
                RaisePropertyChanged("destino_desvio_sempre");
            }
        }

        /// <summary>
        /// Day and night permission pairs for special routes 1 to 4, built from the bits in the
        /// constructor. They are excluded from JSON and compared with Equals by the
        /// change-detection methods.
        /// </summary>
        private DiurnoNoturnoModel _categoriaAcessoRotaEspecial1;
        [Newtonsoft.Json.JsonIgnore]
        public DiurnoNoturnoModel categoriaAcessoRotaEspecial1
        {
            get { return _categoriaAcessoRotaEspecial1; }
            set
            {
                this._categoriaAcessoRotaEspecial1 = value;
                RaisePropertyChanged("categoriaAcessoRotaEspecial1");
            }
        }

        private DiurnoNoturnoModel _categoriaAcessoRotaEspecial2;
        [Newtonsoft.Json.JsonIgnore]
        public DiurnoNoturnoModel categoriaAcessoRotaEspecial2
        {
            get { return _categoriaAcessoRotaEspecial2; }
            set
            {
                this._categoriaAcessoRotaEspecial2 = value;
                RaisePropertyChanged("categoriaAcessoRotaEspecial2");
            }
        }
        private DiurnoNoturnoModel _categoriaAcessoRotaEspecial3;
        [Newtonsoft.Json.JsonIgnore]
        public DiurnoNoturnoModel categoriaAcessoRotaEspecial3
        {
            get { return _categoriaAcessoRotaEspecial3; }
            set
            {
                this._categoriaAcessoRotaEspecial3 = value;
                RaisePropertyChanged("categoriaAcessoRotaEspecial3");
            }
        }
        private DiurnoNoturnoModel _categoriaAcessoRotaEspecial4;
        [Newtonsoft.Json.JsonIgnore]
        public DiurnoNoturnoModel categoriaAcessoRotaEspecial4
        {
            get { return _categoriaAcessoRotaEspecial4; }
            set
            {
                this._categoriaAcessoRotaEspecial4 = value;
                RaisePropertyChanged("categoriaAcessoRotaEspecial4");
            }
        }

        private string _display;
        [Newtonsoft.Json.JsonIgnore]
        public string display
        {
            get { return this._display; }
            set
            {
                // Repeated assignment of an equal string raises no event.
                if (this._display != value)
                {
                    this._display = value;
                    RaisePropertyChanged("display");
                }
            }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The clone shares reference members with the
        /// source, including the agendaParticular list, the four route objects and the destination
        /// objects, while value-type fields such as bools and ints are copied.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// True when any extension setting compared here differs between the two instances.
        /// Destinations are compared by indice and tipo, so all four destination objects must be
        /// non-null in both instances. nome, nomeString and the alarm are not compared here; the
        /// methods below cover them.
        /// </summary>
        public static bool ProgramacaoRamalAlterada(RamalModel obj1, RamalModel obj2)
        {
            return (obj1.permite_acesso_agenda_restrita != obj2.permite_acesso_agenda_restrita 
                || obj1.semi_restrito_noturno != obj2.semi_restrito_noturno
                || obj1.semi_restrito_diurno != obj2.semi_restrito_diurno
                || obj1.permite_acionamento_externo_diurno != obj2.permite_acionamento_externo_diurno
                || obj1.permite_acionamento_externo_noturno != obj2.permite_acionamento_externo_noturno
                || obj1.categoria_acesso_porteiro_diurno != obj2.categoria_acesso_porteiro_diurno
                || obj1.categoria_acesso_porteiro_noturno != obj2.categoria_acesso_porteiro_noturno
                || !obj1.categoriaAcessoRotaEspecial1.Equals(obj2.categoriaAcessoRotaEspecial1)
                || !obj1.categoriaAcessoRotaEspecial2.Equals(obj2.categoriaAcessoRotaEspecial2)
                || !obj1.categoriaAcessoRotaEspecial3.Equals(obj2.categoriaAcessoRotaEspecial3)
                || !obj1.categoriaAcessoRotaEspecial4.Equals(obj2.categoriaAcessoRotaEspecial4)
                || obj1.permite_acoplamento_direto != obj2.permite_acoplamento_direto
                || obj1.numero_externo_desvio_sempre != obj2.numero_externo_desvio_sempre
                || obj1.destino_desvio_nao_atende.indice != obj2.destino_desvio_nao_atende.indice
                || obj1.destino_desvio_nao_atende.tipo != obj2.destino_desvio_nao_atende.tipo
                || obj1.destino_desvio_ocupado.indice != obj2.destino_desvio_ocupado.indice
                || obj1.destino_desvio_ocupado.tipo != obj2.destino_desvio_ocupado.tipo
                || obj1.destino_desvio_sempre.indice != obj2.destino_desvio_sempre.indice
                || obj1.destino_desvio_sempre.tipo != obj2.destino_desvio_sempre.tipo
                || obj1.pode_intercalar_noturno != obj2.pode_intercalar_noturno
                || obj1.pode_intercalar_diurno != obj2.pode_intercalar_diurno
                || obj1.pode_ser_intercalado_noturno != obj2.pode_ser_intercalado_noturno
                || obj1.pode_ser_intercalado_diurno != obj2.pode_ser_intercalado_diurno
                || obj1.destino_hotline.indice != obj2.destino_hotline.indice
                || obj1.destino_hotline.tipo != obj2.destino_hotline.tipo
                || obj1.hotlineImediato != obj2.hotlineImediato
                || obj1.recebe_bina_noturno != obj2.recebe_bina_noturno
                || obj1.recebe_bina_diurno != obj2.recebe_bina_diurno
                || obj1.nao_perturbe != obj2.nao_perturbe
                || obj1.numero_toques_desvio_nao_atende != obj2.numero_toques_desvio_nao_atende
                || obj1.permiteDesvioLinhaLinha != obj2.permiteDesvioLinhaLinha
                || obj1.permiteDesvioRamalLinha != obj2.permiteDesvioRamalLinha
                || obj1.ramal_com_protecao_de_dados != obj2.ramal_com_protecao_de_dados
                || obj1.ramal_telemarketing != obj2.ramal_telemarketing
                || obj1.permite_atender_externa_noturno != obj2.permite_atender_externa_noturno
                || obj1.permite_atender_externa_diurno != obj2.permite_atender_externa_diurno
                || obj1.recebe_entrante_direta != obj2.recebe_entrante_direta
                || obj1.recebe_toque_geral != obj2.recebe_toque_geral
                || obj1.atenuacao_bina != obj2.atenuacao_bina
                || obj1.rota_automatica_diurno != obj2.rota_automatica_diurno
                || obj1.rota_automatica_noturno != obj2.rota_automatica_noturno
                || obj1.senha != obj2.senha
                || obj1.tempo_flash != obj2.tempo_flash
                || obj1.tempo_rechamada_automatica_linha != obj2.tempo_rechamada_automatica_linha
                || obj1.tempo_rechamada_automatica != obj2.tempo_rechamada_automatica
                || obj1.tempo_retencao != obj2.tempo_retencao
                || obj1.tempo_ramal_economico_originada != obj2.tempo_ramal_economico_originada
                || obj1.tempo_ramal_economico_atendida != obj2.tempo_ramal_economico_atendida
                || obj1.toque_diferenciado_diurno != obj2.toque_diferenciado_diurno
                || obj1.toque_diferenciado_noturno != obj2.toque_diferenciado_noturno);
        }
        /// <summary>
        /// Compares the private address book entry by entry with EqualObj and stops at the first
        /// difference. It walks obj1's list by index, so obj2's list must have at least as many
        /// entries. Entries past obj1's count are not compared, and an empty obj1 list returns
        /// false.
        /// </summary>
        public static bool ProgramacaoAgendaAlterada(RamalModel obj1, RamalModel obj2)
        {
            var agendaAlterada = false;
            for (var i = 0; i < obj1.agendaParticular.Count; i++)
            {
                if (!obj1.agendaParticular[i].EqualObj(obj2.agendaParticular[i]))
                {
                    agendaAlterada = true;
                    break;
                }
            }
            return agendaAlterada;
        }

        /// <summary>
        /// Besides this extension's alarm type and time, it also compares the system-wide alarm
        /// duration between ConfigurationManager.sistema and sistemaOriginal. A change there makes
        /// this return true for every extension.
        /// </summary>
        public static bool ProgramacaoDespertadorAlterada(RamalModel obj1, RamalModel obj2)
        {
            return (obj1.tipo_despertador != obj2.tipo_despertador || obj1.hora_despertador != obj2.hora_despertador
                  || obj1.minuto_despertador != obj2.minuto_despertador
                  || ConfigurationManager.sistema.tempo_despertador != ConfigurationManager.sistemaOriginal.tempo_despertador);
        }

        /// <summary>
        /// Numbering plan changes are detected from the extension number and its name string only.
        /// </summary>
        public static bool ProgramacaoPlanoNumeracaoAlterada(RamalModel obj1, RamalModel obj2)
        {
            return (obj1.nome != obj2.nome || obj1.nomeString != obj2.nomeString);
        }

        /// <summary>
        /// Covers only the two economy-extension times, which are also part of
        /// ProgramacaoRamalAlterada.
        /// </summary>
        public static bool ProgramacaoRamalEconomicoAlterada(RamalModel obj1, RamalModel obj2)
        {
            return (obj1.tempo_ramal_economico_originada != obj2.tempo_ramal_economico_originada || obj1.tempo_ramal_economico_atendida != obj2.tempo_ramal_economico_atendida);
        }

        /// <summary>
        /// Uses the same four route comparisons found in ProgramacaoRamalAlterada, so it reports a
        /// subset of that method's result.
        /// </summary>
        public static bool ProgramacaoRotasEspeciaisAlterada(RamalModel obj1, RamalModel obj2)
        {
            return (!obj1.categoriaAcessoRotaEspecial1.Equals(obj2.categoriaAcessoRotaEspecial1)
                || !obj1.categoriaAcessoRotaEspecial2.Equals(obj2.categoriaAcessoRotaEspecial2)
                || !obj1.categoriaAcessoRotaEspecial3.Equals(obj2.categoriaAcessoRotaEspecial3)
                || !obj1.categoriaAcessoRotaEspecial4.Equals(obj2.categoriaAcessoRotaEspecial4));
        }

        /// <summary>
        /// Two identities match when both tipo and indice are equal. Here tipo is "ramal" after
        /// construction. The id argument must be non-null.
        /// </summary>
        public bool ehIgualIdentidade(IdentidadeModel id)
        {
            return (this.tipo == id.tipo && this.indice == id.indice);
        }

        /// <summary>
        /// There is no object-level error, only per-field messages from the indexer below.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get { return null; }
        }
        /// <summary>
        /// Returns a message for an invalid field or null when it is valid. Field names not listed
        /// in the switch are always valid.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (columnName != null)
                {
                    switch (columnName)
                    {
                        case "nome":
                            // The number must start with 2 or 3 and be followed by at least one
                            // more digit. For example, "201" and "35" pass, while "2", "401" and
                            // "2a1" fail. nome must be non-null, because Regex.IsMatch throws on
                            // null input.
                            System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex("^[2-3]{1}[0-9]+$");
                            if (!rg.IsMatch(nome))
                                return "Número inválido!";
                            break;
                        case "senha":
                            // An empty or null password is accepted. Otherwise it must be at least
                            // the configured length: with a length of 4, "12" fails and "12345"
                            // passes.
                            if (!string.IsNullOrEmpty(senha) && senha.Length < ConfigurationManager.sistema.tamanho_senha_ramais)
                                return "Deve ter " + ConfigurationManager.sistema.tamanho_senha_ramais.ToString() + " caracteres!";
                            break;
                        case "destino_hotline":
                            // The porteiro check runs first, so a target that counts as both
                            // porteiro and alarm reports "Ramal é porteiro!".
                            if (ConfigurationManager.ramalEhPorteiro(this.destino_hotline))
                            {
                                return "Ramal é porteiro!";
                            }
                            else if (ConfigurationManager.ramalEhAlarme(this.destino_hotline))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                        case "destino_desvio_nao_atende":
                            if (ConfigurationManager.ramalEhPorteiro(this.destino_desvio_nao_atende))
                            {
                                return "Ramal é porteiro!";
                            }
                            else if (ConfigurationManager.ramalEhAlarme(this.destino_desvio_nao_atende))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                        case "destino_desvio_ocupado":
                            if (ConfigurationManager.ramalEhPorteiro(this.destino_desvio_ocupado))
                            {
                                return "Ramal é porteiro!";
                            }
                            else if (ConfigurationManager.ramalEhAlarme(this.destino_desvio_ocupado))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                        case "destino_desvio_sempre":
                            if (ConfigurationManager.ramalEhPorteiro(this.destino_desvio_sempre))
                            {
                                return "Ramal é porteiro!";
                            }
                            else if (ConfigurationManager.ramalEhAlarme(this.destino_desvio_sempre))
                            {
                                return "Ramal é alarme!";
                            }
                            break;
                    }
                }
                
                // Reached for valid fields, unlisted fields and a null column name, and null means
                // the field has no error.
                return null;
            }
        }
    }
}
