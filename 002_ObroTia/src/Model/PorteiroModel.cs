/*
 * Models one porteiro and ties it to a physical analogue port in ConfigurationManager.fxs.
 * Choosing tipo_porteiro sets the UI flags and, for type 2, moves the porteiro to the last fxs
 * port. Setting posicaoFisica frees the previously held port and claims the new one by writing
 * objeto and driver there. Answering times, external route and number and the internal destination
 * are plain notifying properties that reach JSON, while type, position and the flags are
 * JsonIgnore. The indexer rejects a destination that ConfigurationManager reports as porteiro or
 * alarme.
 */
#region

using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;
using ObroTia.Resources;

#endregion

namespace ObroTia.Model
{
    public class PorteiroModel : PropertyChangedBase, IdentidadeModel, ICloneable, IDataErrorInfo
    {

        /// <summary>
        /// Plain auto-property with no notification; it is also the indice written into the
        /// Identidade("porteiro", indice) that posicaoFisica places in fxs.
        /// </summary>
        public int indice { get; set; }

        private string _tipo;
        [JsonIgnore]
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                RaisePropertyChanged("tipo");
            }
        }

        ///artificio para fazer aparecer o nome.
        [JsonIgnore]
        public string display { get; set; }

        private int _tempo_atendimento;
        public int tempo_atendimento
        {
            get { return _tempo_atendimento; }
            set
            {
                _tempo_atendimento = value;
                RaisePropertyChanged("tempo_atendimento");
            }
        }

        private int _atendedor_ativo;
        public int atendedor_ativo
        {
            get { return _atendedor_ativo; }
            set
            {
                _atendedor_ativo = value;
                RaisePropertyChanged("atendedor_ativo");
            }
        }

        private int _tempo_acionamento_porteiro;
        public int tempo_acionamento_porteiro
        {
            get { return _tempo_acionamento_porteiro; }
            set
            {
                _tempo_acionamento_porteiro = value;
                RaisePropertyChanged("tempo_acionamento_porteiro");
            }
        }

        private int _rota_atendedor_externo;
        public int rota_atendedor_externo
        {
            get { return _rota_atendedor_externo; }
            set
            {
                _rota_atendedor_externo = value;
                RaisePropertyChanged("rota_atendedor_externo");
            }
        }

        private string _numero_externo_atendedor;
        public string numero_externo_atendedor
        {
            get { return _numero_externo_atendedor; }
            set
            {
                _numero_externo_atendedor = value;
                RaisePropertyChanged("numero_externo_atendedor");
            }
        }

        private IdentidadeModel _destino_atendedor_interno;
        public IdentidadeModel destino_atendedor_interno
        {
            get { return _destino_atendedor_interno; }
            set
            {
                _destino_atendedor_interno = value;
                RaisePropertyChanged("destino_atendedor_interno");
            }
        }

        private int _tipo_porteiro;
        [JsonIgnore]
        public int tipo_porteiro
        {
            get { return _tipo_porteiro; }
            set
            {
                // Values other than 0, 1 and 2 leave both flags as they were. The switch runs
                // before _tipo_porteiro is stored, so the posicaoFisica setter called from case 2
                // still sees the previous type when it decides how to free the old port and which
                // driver to write.
                switch (value)
                {
                    case 0: // porteiro eletrônico tipo interface 
                        porteiroInterface = true;
                        porteiroHabilitado = false;
                        break;
                    case 1: // porteiro eletrônico tipo callazo
                        porteiroInterface = true;
                        porteiroHabilitado = true;
                        break;
                    case 2: // porteiro generico
                        // O indice a seguir chava sempre ao ultimo fxs suportado pelo equipamento, 
                        // logo nao é necessario chamar o metodo getMaximoFxsSuportado() que poderia gerar 
                        // exception em caso de nulo, pois a configuracao pode nao estar carregada ainda
                        posicaoFisica = ConfigurationManager.fxs.Last().indice;
                        // o driver foi escrito com o tipo anterior: o genérico é lido de volta como "porteiro/interface"
                        ConfigurationManager.fxs[posicaoFisica].driver = "porteiro/interface";
                        porteiroHabilitado = true;
                        porteiroInterface = false;
                        break;
                }
                // Recomputed on every type change: true only when
                // ConfigurationManager.IsModulare() reports true and porteiroInterface is false,
                // i.e. after case 2 or after an unknown value that left porteiroInterface false.
                IsCN14WarningVisible = ConfigurationManager.IsModulare() && !porteiroInterface;
                _tipo_porteiro = value;
                RaisePropertyChanged("tipo_porteiro");
            }
        }

        [JsonIgnore]
        public bool numExternoEnabled
        {
            get { return _numExternoEnabled; }
            set
            {
                _numExternoEnabled = value;
                RaisePropertyChanged("numExternoEnabled");
            }
        }

        [JsonIgnore]
        public bool porteiroInterface
        {
            get { return _porteiroInterface; }
            set
            {
                _porteiroInterface = value;
                RaisePropertyChanged("porteiroInterface");
            }
        }

        [JsonIgnore]
        public bool IsCN14WarningVisible
        {
            get { return _IsCN14WarningVisible; }
            set
            {
                _IsCN14WarningVisible = value;
                RaisePropertyChanged("IsCN14WarningVisible");
            }
        }

        [JsonIgnore]
        public bool porteiroHabilitado
        {
            get { return _porteiroHabilitado; }
            set
            {
                _porteiroHabilitado = value;
                RaisePropertyChanged("porteiroHabilitado");
            }
        }

        private int _posicaoFisica;
        [JsonIgnore]
        public int posicaoFisica
        {
            get { return _posicaoFisica; }
            set
            {
                // The old port is freed only when the position really changes and one was held (>
                // -1). Example: tipo 1 at port 3 moved to 5 turns fxs[3] back into
                // Identidade("ramal", 3) with driver "ramal/analogico", then fxs[5] becomes
                // Identidade("porteiro", indice) with "porteiro/callazo". With tipo 2 and an old
                // port other than 11, the old port is marked "invalido" instead.
                if (value != _posicaoFisica && posicaoFisica > -1)
                    if (posicaoFisica == 11 || tipo_porteiro != 2)
                    {
                        // resetando o ramal analogico anteriormente selecionado
                        ConfigurationManager.fxs[posicaoFisica].objeto = new Identidade("ramal", posicaoFisica);
                        ConfigurationManager.fxs[posicaoFisica].driver = "ramal/analogico";
                        ConfigurationManager.getAllRamaisAnalogico();
                    }
                    else
                    {
                        // resetando o ramal analogico anteriormente selecionado
                        ConfigurationManager.fxs[posicaoFisica].objeto = new Identidade("invalido", 0);
                        ConfigurationManager.fxs[posicaoFisica].driver = "invalido";
                        ConfigurationManager.getAllRamaisAnalogico();
                    }

                _posicaoFisica = value;
                RaisePropertyChanged("posicaoFisica");
                // -1 means no port: the old one has been freed above and nothing new is claimed.
                // Setting the same port again skips the freeing but still rewrites the claim.
                if (_posicaoFisica == -1)
                    return;

                // atribuindo o endereco do fxs na configuracao
                ConfigurationManager.fxs[_posicaoFisica].objeto = new Identidade("porteiro", indice);
                ConfigurationManager.fxs[_posicaoFisica].driver = "porteiro/" + (tipo_porteiro == 1 ? "callazo" : "interface");
                ConfigurationManager.getAllRamaisAnalogico();

                // executando notificacao generica, para atualizar os outros ramais analogicos em outros porteiros.
                RaisePropertyChanged(string.Empty);
            }
        }

        private bool _numExternoEnabled;
        private bool _porteiroInterface;
        private bool _porteiroHabilitado;
        private bool _IsCN14WarningVisible;

        public PorteiroModel(Identidade destino_atendedor_interno, int tipo_porteiro, int posicaoFisica, int indice)
        {
            this.indice = indice;
            this.destino_atendedor_interno = destino_atendedor_interno;
            this.tipo_porteiro = tipo_porteiro;
            // Writes the backing field, so no fxs port is touched; because it runs after
            // tipo_porteiro, the object starts with posicaoFisica -1 even if type 2 had chosen a
            // port.
            this._posicaoFisica = -1;
            tipo = "porteiro";
            // indice 0 gives display "Porteiro 1".
            display = "Porteiro " + (indice + 1);
        }

        /// <summary>
        /// Shallow copy: the clone shares destino_atendedor_interno with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Compares the destination by indice and tipo, not by reference, plus type, times,
        /// position, route and external number; indice and atendedor_ativo are left out. obj and
        /// both destinations must be non-null.
        /// </summary>
        public bool EqualsObj(PorteiroModel obj)
        {
            return destino_atendedor_interno.indice == obj.destino_atendedor_interno.indice &&
                   destino_atendedor_interno.tipo == obj.destino_atendedor_interno.tipo &&
                   tipo_porteiro == obj.tipo_porteiro &&
                   tempo_acionamento_porteiro == obj.tempo_acionamento_porteiro &&
                   tempo_atendimento == obj.tempo_atendimento &&
                   posicaoFisica == obj.posicaoFisica &&
                   rota_atendedor_externo == obj.rota_atendedor_externo &&
                   numero_externo_atendedor == obj.numero_externo_atendedor;
        }

        #region IDataErrorInfo
        string IDataErrorInfo.Error
        {
            get { return null; }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                // Only the destination is validated; the porteiro check runs first, so a
                // destination that is both reports the porteiro message.
                if (columnName != null && columnName == "destino_atendedor_interno")
                {
                    if (ConfigurationManager.ramalEhPorteiro(destino_atendedor_interno))
                        return "Ramal é porteiro!";
                    if (ConfigurationManager.ramalEhAlarme(destino_atendedor_interno))
                        return "Ramal é alarme!";
                }
                return null;
            }
        }
        #endregion IDataErrorInfo
    }
}
