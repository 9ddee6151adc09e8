/*
 * Bindable model of one trunk line that also implements IdentidadeModel, whose indice and tipo
 * other models compare. The constructor fixes tipo as "juntor" and builds display from indice.
 * Every other setting raises PropertyChanged when set, even when the value is unchanged. Clone
 * returns a shallow copy, and EqualsObj compares the stored settings one by one. Cloning and then
 * calling EqualsObj therefore tells whether a copy's settings have moved away from the original's.
 */
using System;
using Newtonsoft.Json;

namespace ObroTia.Model
{
    public class TroncoModel : PropertyChangedBase, IdentidadeModel, ICloneable
    {
        /// <summary>
        /// indice, tipo and display are plain properties with no change notification; indice is
        /// written to JSON, but tipo and display are not.
        /// </summary>
        public int indice { get; set; }

        /// <summary>
        /// JsonIgnore keeps tipo out of Newtonsoft.Json reading and writing; the constructor sets
        /// it.
        /// </summary>
        [JsonIgnore]
        public string tipo { get; set; }

        /// <summary>
        /// Display text for the line, also left out of JSON.
        /// </summary>
        [JsonIgnore]
        public string display { get; set; }

        /// <summary>
        /// The three atendedor properties hold identities through the IdentidadeModel interface.
        /// EqualsObj compares them by indice and tipo rather than by reference, and Clone shares
        /// the same instances between the copy and the original.
        /// </summary>
        private IdentidadeModel _atendedor_diurno;
        public IdentidadeModel atendedor_diurno
        {
            get { return _atendedor_diurno; }
            set
            {
                _atendedor_diurno = value;
                RaisePropertyChanged("atendedor_diurno");
            }
        }

        private IdentidadeModel _atendedor_noturno;
        public IdentidadeModel atendedor_noturno
        {
            get { return _atendedor_noturno; }
            set
            {
                _atendedor_noturno = value;
                RaisePropertyChanged("atendedor_noturno");
            }
        }

        private IdentidadeModel _atendedor_transbordo;
        public IdentidadeModel atendedor_transbordo
        {
            get { return _atendedor_transbordo; }
            set
            {
                _atendedor_transbordo = value;
                RaisePropertyChanged("atendedor_transbordo");
            }
        }

        /// <summary>
        /// The int and bool settings from here on have no checks in their setters: any value is
        /// stored and announced.
        /// </summary>
        private int _tipo_linha;
        public int tipo_linha
        {
            get { return _tipo_linha; }
            set
            {
                _tipo_linha = value;
                RaisePropertyChanged("tipo_linha");
            }
        }

        private int _rota;
        public int rota
        {
            get { return _rota; }
            set
            {
                _rota = value;
                RaisePropertyChanged("rota");
            }
        }

        private int _tempo_transbordo;
        public int tempo_transbordo
        {
            get { return _tempo_transbordo; }
            set
            {
                _tempo_transbordo = value;
                RaisePropertyChanged("tempo_transbordo");
            }
        }

        private int _tipo_ida_linha;
        public int tipo_ida_linha
        {
            get { return _tipo_ida_linha; }
            set
            {
                _tipo_ida_linha = value;
                RaisePropertyChanged("tipo_ida_linha");
            }
        }

        private int _atendimento_automatico;
        public int atendimento_automatico
        {
            get { return _atendimento_automatico; }
            set
            {
                _atendimento_automatico = value;
                RaisePropertyChanged("atendimento_automatico");
            }
        }

        private int _bloqueioDDC;
        public int bloqueioDDC
        {
            get { return _bloqueioDDC; }
            set
            {
                _bloqueioDDC = value;
                RaisePropertyChanged("bloqueioDDC");
            }
        }

        private int _sinalizacao_progresso_chamada;
        public int sinalizacao_progresso_chamada
        {
            get { return _sinalizacao_progresso_chamada; }
            set
            {
                _sinalizacao_progresso_chamada = value;
                RaisePropertyChanged("sinalizacao_progresso_chamada");
            }
        }

        private int _inicioBilhetagem;
        public int inicioBilhetagem
        {
            get { return _inicioBilhetagem; }
            set
            {
                _inicioBilhetagem = value;
                RaisePropertyChanged("inicioBilhetagem");
            }
        }

        private int _sinalizacao;
        public int sinalizacao
        {
            get { return _sinalizacao; }
            set
            {
                _sinalizacao = value;
                RaisePropertyChanged("sinalizacao");
            }
        }

        private int _tempo_tom_de_disco;
        public int tempo_tom_de_disco
        {
            get { return _tempo_tom_de_disco; }
            set
            {
                _tempo_tom_de_disco = value;
                RaisePropertyChanged("tempo_tom_de_disco");
            }
        }

        private int _seNaoDiscado;
        public int seNaoDiscado
        {
            get { return _seNaoDiscado; }
            set
            {
                _seNaoDiscado = value;
                RaisePropertyChanged("seNaoDiscado");
            }
        }

        private int _numero_digitos_locais;
        public int numero_digitos_locais
        {
            get { return _numero_digitos_locais; }
            set
            {
                _numero_digitos_locais = value;
                RaisePropertyChanged("numero_digitos_locais");
            }
        }

        private int _usar_dtmf_disa;
        public int usar_dtmf_disa
        {
            get { return _usar_dtmf_disa; }
            set
            {
                _usar_dtmf_disa = value;
                RaisePropertyChanged("usar_dtmf_disa");
            }
        }

        /// <summary>
        /// The bool settings take part in EqualsObj just like the ints; a new trunk has all of them
        /// false.
        /// </summary>
        private bool _transbordo_noturno;
        public bool transbordo_noturno
        {
            get { return _transbordo_noturno; }
            set
            {
                _transbordo_noturno = value;
                RaisePropertyChanged("transbordo_noturno");
            }
        }

        private bool _ignorarPrimeiroToque;
        public bool ignorarPrimeiroToque
        {
            get { return _ignorarPrimeiroToque; }
            set
            {
                _ignorarPrimeiroToque = value;
                RaisePropertyChanged("ignorarPrimeiroToque");
            }
        }

        private bool _analisa_tabela_prefixos;
        public bool analisa_tabela_prefixos
        {
            get { return _analisa_tabela_prefixos; }
            set
            {
                _analisa_tabela_prefixos = value;
                RaisePropertyChanged("analisa_tabela_prefixos");
            }
        }

        private bool _desligar_com_deteccao_de_tom;
        public bool desligar_com_deteccao_de_tom
        {
            get { return _desligar_com_deteccao_de_tom; }
            set
            {
                _desligar_com_deteccao_de_tom = value;
                RaisePropertyChanged("desligar_com_deteccao_de_tom");
            }
        }

        /// <summary>
        /// Takes the three atendedores and the position; the other settings keep their defaults of
        /// 0 and false until set.
        /// </summary>
        public TroncoModel(Identidade atendedor_diurno, Identidade atendedor_noturno, Identidade atendedor_transbordo, int indice)
        {
            this.indice = indice;
            this.atendedor_diurno = atendedor_diurno;
            this.atendedor_noturno = atendedor_noturno;
            this.atendedor_transbordo = atendedor_transbordo;
            // Every trunk built here gets tipo "juntor".
            tipo = "juntor";
            // display counts from 1 while indice counts from 0: indice 0 gives "Linha 1", and
            // indice 3 gives "Linha 4".
            display = "Linha " + (indice + 1);
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value fields are duplicated and the three
        /// atendedor references point to the same objects. The PropertyChanged backing field is
        /// copied too, so the copy starts with the original's subscribers.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Compares every setting except indice, tipo and display, so two different lines with the
        /// same configuration count as equal. The atendedores must be non-null on both sides,
        /// because their members are read.
        /// </summary>
        public bool EqualsObj(TroncoModel obj)
        {
            // An atendedor matches only when both its indice and its tipo match, so an identity
            // with the same indice but a different tipo makes the trunks differ.
            return atendedor_diurno.indice == obj.atendedor_diurno.indice &&
                   atendedor_diurno.tipo == obj.atendedor_diurno.tipo &&
                   atendedor_noturno.indice == obj.atendedor_noturno.indice &&
                   atendedor_noturno.tipo == obj.atendedor_noturno.tipo &&
                   atendedor_transbordo.indice == obj.atendedor_transbordo.indice &&
                   atendedor_transbordo.tipo == obj.atendedor_transbordo.tipo &&
                   tipo_linha == obj.tipo_linha &&
                   rota == obj.rota &&
                   tempo_transbordo == obj.tempo_transbordo &&
                   tipo_ida_linha == obj.tipo_ida_linha &&
                   atendimento_automatico == obj.atendimento_automatico &&
                   bloqueioDDC == obj.bloqueioDDC &&
                   sinalizacao_progresso_chamada == obj.sinalizacao_progresso_chamada &&
                   inicioBilhetagem == obj.inicioBilhetagem &&
                   sinalizacao == obj.sinalizacao &&
                   tempo_tom_de_disco == obj.tempo_tom_de_disco &&
                   seNaoDiscado == obj.seNaoDiscado &&
                   numero_digitos_locais == obj.numero_digitos_locais &&
                   usar_dtmf_disa == obj.usar_dtmf_disa &&
                   transbordo_noturno == obj.transbordo_noturno &&
                   ignorarPrimeiroToque == obj.ignorarPrimeiroToque &&
                   analisa_tabela_prefixos == obj.analisa_tabela_prefixos &&
                   desligar_com_deteccao_de_tom == obj.desligar_com_deteccao_de_tom;
        }
    }
}
