/*
 * Models a route by index and name, with a display label that the nome setter rebuilds from both
 * whenever the name actually changes.
 */
using System;

namespace ObroTia.Model {
    public class RotaModel : PropertyChangedBase, IdentidadeModel, ICloneable {

        public int indice { get; set; }

        public string tipo { get; set; }

        private string _nome;
        public string nome {
            get { return _nome; }
            set {
                if (_nome != value) {
                    _nome = value;
                    // With indice 3, "Centro" gives "(3) Centro" and an empty name gives "Rota -
                    // (3) ". indice is read only here, so a later change to it shows only after
                    // nome changes.
                    display = string.IsNullOrEmpty(_nome) ? "Rota - (" + indice.ToString() + ") " : "(" + indice.ToString() + ") " + _nome;
                    RaisePropertyChanged("nome");
                    RaisePropertyChanged("indice");
                }
            }
        }
        private string _display;
        public string display {
            get { return _display; }
            set {
                if (_display != value) {
                    _display = value;
                    RaisePropertyChanged("");
                }
            }
        }

        /// <summary>
        /// Sets indice before nome so the label includes it; a null nome matches the null field, so
        /// display stays null.
        /// </summary>
        public RotaModel(int indice, string nome) {
            tipo = "rota";
            this.indice = indice;
            this.nome = nome;
        }

        public object Clone() {
            return MemberwiseClone();
        }

        public bool EqualsObj(RotaModel obj) {
            return nome == obj.nome;
        }
    }
}
