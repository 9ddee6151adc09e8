/*
 * Holds one AgendaGeral entry for editing: categoria, rota, numero and nome notify on change, and
 * each also raises a change for indiceAgenda. The constructor shifts the stored index and
 * normalizes nome; EqualsObj compares content, and Clone gives a field-by-field copy.
 */
using Newtonsoft.Json;
using ObroTia.Resources;

namespace ObroTia.Model
{
    public class AgendaGeralModel : PropertyChangedBase
    {
        public int indice { get; set; }
        private bool _categoria;
        private int _rota;
        private string _numero;
        private string _nome;
        public static int indiceDaAgenda = 0;

        /// <summary>
        /// indiceAgenda is left out of JSON, while indiceAgendaFw is written.
        /// </summary>
        [JsonIgnore]
        public int indiceAgenda { get; set; }
        public int indiceAgendaFw { get; set; }

        public bool categoria
        {
            get
            {
                return _categoria;
            }
            set
            {
                _categoria = value;
                RaisePropertyChanged("categoria");
                RaisePropertyChanged("indiceAgenda");
            }
        }
        public int rota
        {
            get
            {
                return _rota;
            }
            set
            {
                _rota = value;
                RaisePropertyChanged("rota");
                RaisePropertyChanged("indiceAgenda");
            }
        }
        public string numero
        {
            get
            {
                return _numero;
            }
            set
            {
                _numero = value;
                RaisePropertyChanged("numero");
                RaisePropertyChanged("indiceAgenda");
            }
        }
        public string nome
        {
            get
            {
                return _nome;
            }
            set
            {
                _nome = value;
                RaisePropertyChanged("nome");
                RaisePropertyChanged("indiceAgenda");
            }
        }
        public AgendaGeralModel(int indice, bool categoria, int rota, string numero, string nome, int indiceAgendaFw)
        {
            // Stores the given index shifted by 720: an argument of 5 is kept as 725.
            this.indice = indice+720;
            this.categoria = categoria;
            this.rota = rota;
            this.numero = numero;
            // A null nome becomes an empty string, so nome is never null right after construction.
            this.nome = (nome == null || nome == "") ? "" : nome;
            this.indiceAgendaFw = indiceAgendaFw;
        }

        /// <summary>
        /// Content equality over categoria, rota, numero and nome only; indice and indiceAgendaFw
        /// are ignored. obj must be an AgendaGeralModel, as the casts throw otherwise.
        /// </summary>
        public bool EqualsObj(object obj)
        {
            if(categoria == ((AgendaGeralModel)obj).categoria &&
                rota == ((AgendaGeralModel)obj).rota &&
                numero == ((AgendaGeralModel)obj).numero &&
                nome == ((AgendaGeralModel)obj).nome) {
                return true;
            }
            return false;
        }

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy; the fields declared in this class are all
            // value types or strings.
            return (AgendaGeralModel)this.MemberwiseClone();
        }
    }
}
