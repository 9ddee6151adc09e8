/*
 * Builds the tooltip texts that describe each board slot of the central: three extension slots,
 * four line slots and two accessory slots. Update reads the installed-board data from
 * ConfigurationManager.informacoes. For each slot it combines the slot's status with details taken
 * from the analog extensions, trunks and routes held by ConfigurationManager. All three kinds of
 * slot go through UpdatePlaca, which turns an unavailable or not-installed status into a fixed
 * message and otherwise puts a bold slot title before the details. Update runs on construction and
 * again each time atualizaValores is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using ObroTia.Pages.CentralComposite;
using System.Windows;
using System.Windows.Controls;
using FirstFloor.ModernUI.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using FirstFloor.ModernUI.Windows.Converters;
using FirstFloor.ModernUI.Windows.Navigation;

using ObroTia.Resources;
using ObroTia.GrowlNotifications;
using ObroTia.Model;

namespace ObroTia.ViewModel
{
    public class PlacasInstaladasViewModel : ViewModelBase
    {
        /// <summary>
        /// Trunk type labels indexed by TroncoModel.tipo_linha; each label's position is the code
        /// it stands for, so 0 is "Inválido", 3 "Entrante" and 5 "Enlace".
        /// </summary>
        List<string> tipos_tronco;

        public PlacasInstaladasViewModel()
        {
            Logger.Log("Construindo VM");
            tipos_tronco = new List<string>();

            tipos_tronco.Add("Inválido");
            tipos_tronco.Add("Bloqueado");
            tipos_tronco.Add("Saída");
            tipos_tronco.Add("Entrante");
            tipos_tronco.Add("Bidirecional");
            tipos_tronco.Add("Enlace");

            Update();
        }

        /// <summary>
        /// Checks the status in order: null or "indisponivel" gives the not-available text, either
        /// not-installed spelling gives the not-installed text, and any other status shows the
        /// title plus the given details.
        /// </summary>
        private string UpdatePlaca(string nome, string valor, string atributos)
        {
            if (valor == null || valor.Equals("indisponivel"))
            {
                return "[b]Não disponível para este modelo de central[/b]";
            }

            if (valor.Equals("nao_instalada") || valor.Equals("nao_instalado"))
            {
                return "[b]Placa não instalada[/b]";
            }
            // The [b] and [u] tags are the same markup used in the notification messages; the
            // newline puts the details under the title.
            return string.Format("[b][u]Placa {0}:[/u][/b]\n{1}", nome, atributos);
        }

        /// <summary>
        /// Each extension card covers four consecutive entries of
        /// ConfigurationManager.ramaisAnalogicos: card 0 covers entries 0 to 3, card 1 covers 4 to
        /// 7 and card 2 covers 8 to 11.
        /// </summary>
        private string UpdatePlacaRamal(string valor, int indice_placa)
        {
            string atributos;
            try
            {
                int i = indice_placa * 4;
                List<RamalModel> ramais_lista = ConfigurationManager.ramaisAnalogicos.GetRange(i, 4);
                List<string> ramais_str = new List<string>();
                foreach (RamalModel r in ramais_lista)
                {
                    // Entries are numbered by their index in the whole list, not by their position
                    // on the card, so card 1 gives "4: nome / 5: nome / 6: nome / 7: nome".
                    ramais_str.Add(String.Format("{0}: {1}", i++, r.nome));
                }
                atributos = String.Join(" / ", ramais_str);
            }
            catch (ArgumentException)
            {
                // GetRange throws ArgumentOutOfRangeException, a subclass of ArgumentException,
                // when the list has fewer than i+4 entries. For example, with 6 extensions card 1
                // needs entries 4 to 7, so the details are left empty and only the status is
                // shown.
                atributos = "";
            }
            // Slots are shown 1-based, so index 0 is labelled "Ramal Slot 1".
            return UpdatePlaca(String.Format("Ramal Slot {0}", indice_placa + 1), valor, atributos);
        }

        private string UpdatePlacaTronco(string valor, int indice_placa)
        {
            // Assigning these bound properties raises their change notifications on every call,
            // once for each line slot.
            troncos = ConfigurationManager.troncos;
            rotas = ConfigurationManager.rotas;

            string atributos;
            // Each line slot uses the trunk with the same index, so slot index 2 uses troncos[2].
            // A slot with no matching trunk gets empty details.
            if (indice_placa < troncos.Count)
            {
                TroncoModel t = troncos[indice_placa];
                atributos = "Tipo: " + tipos_tronco[t.tipo_linha];

                // The route line is added only when the trunk's route index exists in rotas;
                // otherwise only the type is shown.
                if (t.rota < rotas.Count)
                {
                    atributos += "\n" + rotas[t.rota].display;
                }
            }
            else
            {
                atributos = "";
            }

            return UpdatePlaca(String.Format("Linha Slot {0}", indice_placa + 1), valor, atributos);
        }

        /// <summary>
        /// Passes the accessory's type as the status, so a null placa gives the not-available text
        /// and a type of "nao_instalada" gives the not-installed text. Any other type shows the
        /// upper-cased type and the version.
        /// </summary>
        private string UpdatePlacaAcessorio(PlacaAcessorio placa, int indice_placa)
        {
            string atributos;
            string tipo;
            if (placa == null)
            {
                atributos = "";
                tipo = null;
            }
            else
            {
                atributos = String.Format("Tipo: {0}\nVersão: {1}", placa.tipo.ToUpper(), placa.versao);
                tipo = placa.tipo;
            }
            return UpdatePlaca(String.Format("Acessório Slot {0}", indice_placa + 1), tipo, atributos);
        }


        public void Update()
        {
            // Takes the current installed-board data. Each slot's status field is paired below
            // with its 0-based slot index.
            placasInstaladas = ConfigurationManager.informacoes.placas;

            toolTipRamal1 = UpdatePlacaRamal(placasInstaladas.ramal1, 0);
            toolTipRamal2 = UpdatePlacaRamal(placasInstaladas.ramal2, 1);
            toolTipRamal3 = UpdatePlacaRamal(placasInstaladas.ramal3, 2);

            toolTipTronco1 = UpdatePlacaTronco(placasInstaladas.linha1, 0);
            toolTipTronco2 = UpdatePlacaTronco(placasInstaladas.linha2, 1);
            toolTipTronco3 = UpdatePlacaTronco(placasInstaladas.linha3, 2);
            toolTipTronco4 = UpdatePlacaTronco(placasInstaladas.linha4, 3);

            toolTipAcessorio1 = UpdatePlacaAcessorio(placasInstaladas.acessorio1, 0);
            toolTipAcessorio2 = UpdatePlacaAcessorio(placasInstaladas.acessorio2, 1);
        }

        #region propiedades
        List<RamalModel> _ramais;
        public List<RamalModel> ramais
        {
            get { return _ramais; }
            set
            {
                _ramais = value;
                RaisePropertyChanged("ramais");
                RaisePropertyChanged("toolTipRamal1");
            }
        }
        List<TroncoModel> _troncos;
        public List<TroncoModel> troncos
        {
            get { return _troncos; }
            set
            {
                _troncos = value;
                RaisePropertyChanged("troncos");
            }
        }

        List<RotaModel> _rotas;
        public List<RotaModel> rotas
        {
            get { return _rotas; }
            set
            {
                _rotas = value;
                RaisePropertyChanged("rotas");
            }
        }

        PlacasInstaladasModel _placasInstaladas;
        public PlacasInstaladasModel placasInstaladas
        {
            get { return _placasInstaladas; }
            set
            {
                _placasInstaladas = value;
                RaisePropertyChanged("placasInstaladas");
            }
        }

        string _toolTipRamal1;
        public string toolTipRamal1
        {
            get { return _toolTipRamal1; }
            set
            {
                _toolTipRamal1 = value;
                RaisePropertyChanged("toolTipRamal1");
            }
        }

        string _toolTipRamal2;
        public string toolTipRamal2
        {
            get { return _toolTipRamal2; }
            set
            {
                _toolTipRamal2 = value;
                RaisePropertyChanged("toolTipRamal2");
            }
        }

        string _toolTipRamal3;
        public string toolTipRamal3
        {
            get { return _toolTipRamal3; }
            set
            {
                _toolTipRamal3 = value;
                RaisePropertyChanged("toolTipRamal3");
            }
        }

        string _toolTipTronco1;
        public string toolTipTronco1
        {
            get { return _toolTipTronco1; }
            set
            {
                _toolTipTronco1 = value;
                RaisePropertyChanged("toolTipTronco1");
            }
        }

        string _toolTipTronco2;
        public string toolTipTronco2
        {
            get { return _toolTipTronco2; }
            set
            {
                _toolTipTronco2 = value;
                RaisePropertyChanged("toolTipTronco2");
            }
        }

        string _toolTipTronco3;
        public string toolTipTronco3
        {
            get { return _toolTipTronco3; }
            set
            {
                _toolTipTronco3 = value;
                RaisePropertyChanged("toolTipTronco3");
            }
        }

        string _toolTipTronco4;
        public string toolTipTronco4
        {
            get { return _toolTipTronco4; }
            set
            {
                _toolTipTronco4 = value;
                RaisePropertyChanged("toolTipTronco4");
            }
        }

        string _toolTipAcessorio1;
        public string toolTipAcessorio1
        {
            get { return _toolTipAcessorio1; }
            set
            {
                _toolTipAcessorio1 = value;
                RaisePropertyChanged("toolTipAcessorio1");
            }
        }

        string _toolTipAcessorio2;
        public string toolTipAcessorio2
        {
            get { return _toolTipAcessorio2; }
            set
            {
                _toolTipAcessorio2 = value;
                RaisePropertyChanged("toolTipAcessorio2");
            }
        }

        string _atualizaValores;
        /// <summary>
        /// Assigning any value recomputes all tooltips. The value is only stored, and no change
        /// notification is raised for this property itself.
        /// </summary>
        public string atualizaValores
        {
            get { return _atualizaValores; }
            set
            {
                _atualizaValores = value;
                Update();
            }
        }
        #endregion

    }
}
