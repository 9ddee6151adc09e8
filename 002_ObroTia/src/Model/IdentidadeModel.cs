/*
 * Defines the indice/tipo contract that lets Identidade, PorteiroModel, GrupoRamalModel and
 * placeholders fill the same slots, plus two small implementations.
 */
using Newtonsoft.Json;
using System;

namespace ObroTia.Model
{
    public interface IdentidadeModel
    {
        int indice { get; set; }
        string tipo { get; set; }
    }
    /// <summary>
    /// Placeholder for an empty slot: the constructor sets tipo "invalido" and display "Inválido"
    /// and leaves indice 0. GrupoCSModel and GrupoRamalModel treat tipo "invalido" as nothing
    /// selected.
    /// </summary>
    public class InvalidoModel : PropertyChangedBase, IdentidadeModel, ICloneable
    {
        private int _indice;
        private string _tipo;

        public int indice
        {
            get { return _indice; }
            set
            {
                _indice = value;
                RaisePropertyChanged("indice");
            }
        }

        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                RaisePropertyChanged("tipo");
            }
        }

        [JsonIgnore]
        public string nome { get; set; }
        [JsonIgnore]
        public string display { get; set; }

        public InvalidoModel()
        {
            display = "Inválido";
            tipo = "invalido";
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Equality and hash follow the same tipo/indice scheme as Identidade, but an InvalidoModel
        /// never equals an Identidade with the same values, because runtime types must match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType())
                return false;

            return this.indice == ((InvalidoModel)obj).indice && this.tipo == ((InvalidoModel)obj).tipo;
        }

        public override int GetHashCode()
        {
            return (tipo + "/" + indice).GetHashCode();
        }
    }
    /// <summary>
    /// Lets callers set any tipo and display; it has no Equals override, so two instances with the
    /// same values are equal only if they are the same object.
    /// </summary>
    public class VariableModel : PropertyChangedBase, IdentidadeModel, ICloneable
    {
        private int _indice;
        private string _tipo;

        public int indice
        {
            get { return _indice; }
            set
            {
                _indice = value;
                RaisePropertyChanged("indice");
            }
        }

        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                RaisePropertyChanged("tipo");
            }
        }

        [JsonIgnore]
        public string nome { get; set; }
        [JsonIgnore]
        public string display { get; set; }

        public VariableModel(string tipo, string display, int indice)
        {
            this.display = display;
            this.tipo = tipo;
            this.indice = indice;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
