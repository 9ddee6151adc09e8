/*
 * Holds one AgendaParticular entry, rota and numero, for editing, with Clone for a shallow copy
 * and EqualObj for comparing content. rota and numero notify only when the value actually changes,
 * and each also raises a change for indiceRamalAgenda.
 */
using Newtonsoft.Json;
using ObroTia.Resources;
using System;

namespace ObroTia.Model
{
    public class AgendaParticularModel : PropertyChangedBase, ICloneable
    {
        /// <summary>
        /// indice and indiceRamalAgenda are not serialized; indiceAgendaFw is.
        /// </summary>
        [JsonIgnore]
        public int indice { get; set; }
        public int indiceAgendaFw { get; set; }

        private string _indiceRamalAgenda;
        [JsonIgnore]
        public string indiceRamalAgenda
        {
            get { return _indiceRamalAgenda; }
            set { _indiceRamalAgenda = value; RaisePropertyChanged("indiceRamalAgenda"); }
        }

        public AgendaParticularModel(int _indice, int _rota, string _numero, int indiceAgendaFw)
        {
            // The parameters shadow the backing fields of the same names, so these lines pass the
            // arguments through the rota and numero setters.
            indice = _indice;
            rota = _rota;
            numero = _numero;
            this.indiceAgendaFw = indiceAgendaFw;
        }

        private int _rota;
        public int rota
        {
            get { return _rota; }
            set { if (_rota != value) { _rota = value; RaisePropertyChanged("rota"); RaisePropertyChanged("indiceRamalAgenda"); } }
        }

        private string _numero;
        public string numero
        {
            get { return _numero; }
            set { if (_numero != value) { _numero = value; RaisePropertyChanged("numero"); RaisePropertyChanged("indiceRamalAgenda"); } }
        }

        public object Clone()
        {
            return (AgendaParticularModel)this.MemberwiseClone();
        }

        /// <summary>
        /// Compares numero and rota only; obj must be an AgendaParticularModel, or the casts throw.
        /// </summary>
        public bool EqualObj(object obj)
        {
            if(numero == ((AgendaParticularModel)obj).numero && rota == ((AgendaParticularModel)obj).rota)
            {
                return true;
            }
            return false;
        }
    }
}
