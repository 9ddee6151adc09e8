/*
 * Defines one cycle of a custom cadence and its three fill states. Each change to tempo_ligado or
 * tempo_desligado is reported to the owning CadenciaPersonalizadaModel through UpdateCiclosCount
 * before the change events fire, so the parent can add, compact or remove cycles around it.
 */
namespace ObroTia.Model
{
    /// <summary>
    /// Derived from the two times by estado: both zero, only one zero, neither zero.
    /// </summary>
    public enum CiclosCadenciaState
    {
        vazio,
        incompleto,
        completo
    };
    public class CiclosCadenciaModel : PropertyChangedBase
    {
        public int indice { get; set; }
        public int tempo_ligado
        {
            get
            {
                return _tempo_ligado;
            }
            set
            {
                _tempo_ligado = value;
                parent.UpdateCiclosCount(indice);
                RaisePropertyChanged("tempo_ligado");
                RaisePropertyChanged("indice");
            }
        }
        private int _tempo_ligado;
        public int tempo_desligado
        {
            get
            {
                return _tempo_desligado;
            }
            set
            {
                _tempo_desligado = value;
                parent.UpdateCiclosCount(indice);
                RaisePropertyChanged("tempo_desligado");
                RaisePropertyChanged("indice");
            }
        }
        private int _tempo_desligado;
        /// <summary>
        /// Owner that every time setter calls back into; it must not be null once times are set
        /// through the properties.
        /// </summary>
        private CadenciaPersonalizadaModel parent;

        public CiclosCadenciaModel(CadenciaPersonalizadaModel parent, int indice, int tempo_ligado, int tempo_desligado)
        {
            this.parent = parent;
            this.indice = indice;
            // The backing fields are written directly so that creating a cycle, as the parser
            // does, does not call UpdateCiclosCount.
            this._tempo_ligado = tempo_ligado;
            this._tempo_desligado = tempo_desligado;
        }

        public CiclosCadenciaState estado
        {
            get
            {
                if (_tempo_ligado == 0 && _tempo_desligado == 0) return CiclosCadenciaState.vazio;
                if (_tempo_ligado != 0 && _tempo_desligado != 0) return CiclosCadenciaState.completo;

                return CiclosCadenciaState.incompleto;
            }
        }

        public void CopyFrom(CiclosCadenciaModel obj)
        {
            // o tempo ligado entra direto, para o ciclo não passar por vazio e ser recontado antes de receber o desligado
            this._tempo_ligado = obj._tempo_ligado;
            RaisePropertyChanged("tempo_ligado");
            this.tempo_desligado = obj._tempo_desligado;
        }
        public void Reset()
        {
            // Clearing tempo_ligado first notifies the parent twice: once with the cycle
            // incomplete, or already empty, and then once more with it empty.
            this.tempo_ligado = 0;
            this.tempo_desligado = 0;
        }
    }
}
