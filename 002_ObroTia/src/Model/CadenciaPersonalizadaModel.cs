/*
 * Models a custom cadence either as a list of on/off time cycles or as a raw expression string.
 * Setting expression parses text starting with "01" into CiclosCadenciaModel items, and keeps any
 * other text, or a "01" text whose payload is under four characters, as is in _expression. Reading
 * expression returns that raw text when set, otherwise rebuilds it from the cycles. Each cycle's
 * setters call UpdateCiclosCount, which compacts and grows the list as cycles are filled.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;

namespace ObroTia.Model
{
    public class CadenciaPersonalizadaModel : PropertyChangedBase
    {
        public CadenciaPersonalizadaModel()
        {
            this._expression = null;
            this.ciclos = new ObservableCollection<CiclosCadenciaModel>();
        }

        /// <summary>
        /// Relies on the expression setter having cleared _expression; null or one-character input
        /// leaves no cycles and no raw text, so reading expression then gives an empty string.
        /// </summary>
        private void setExpression(string value)
        {
            this.ciclos.Clear();
            if (value == null) return;
            if (value.Length < 2) return;

            string prefix  = value.Substring(0, 2);
            string payload = value.Substring(2);
            if (prefix == "01")
            {
                // expressão modelada por pares de tempos
                try
                {
                    if (payload.Length < 4) throw new ArgumentException();

                    // Each run of eight digits is one cycle, the first four the on time and the
                    // last four the off time; for "0100500100" the payload "00500100" gives one
                    // cycle with 50 and 100. A payload without a full eight-digit run yields no
                    // cycles.
                    Regex regex = new Regex(@"(\d{8})");
                    MatchCollection matches = regex.Matches(payload);
                    foreach (Match match in matches)
                    {
                        string val_ligado = match.Value.Substring(0, 4);
                        string val_desligado = match.Value.Substring(4);

                        int tempo_ligado = int.Parse(val_ligado);
                        int tempo_desligado = int.Parse(val_desligado);

                        this.ciclos.Add(new CiclosCadenciaModel(this, this.ciclos.Count + 1, tempo_ligado, tempo_desligado));
                    }
                }
                catch
                {
                    this._expression = value;
                }
            } else
            {
                // expressão qualquer em caracteres
                this._expression = value;
            }
        }

        private string _expression;
        public string expression
        {
            get
            {
                if (_expression != null) return _expression;

                List<string> parts = new List<string>();
                foreach (CiclosCadenciaModel c in this.ciclos)
                {
                    // Writing stops at the first cycle with a zero time, so that cycle and every
                    // one after it are left out.
                    if (c.tempo_ligado == 0) break;
                    if (c.tempo_desligado == 0) break;

                    parts.Add(c.tempo_ligado.ToString("D4"));
                    parts.Add(c.tempo_desligado.ToString("D4"));
                }

                // With cycles (50,100) and (200,0) this gives "01" + "0050" + "0100" =
                // "0100500100".
                return parts.Count > 0 ? ("01" + string.Join("", parts)) : "";
            }
            set
            {
                this._expression = null;
                this.ciclos.Clear();
                this.setExpression(value);
                RaisePropertyChanged("ciclos");
            }
        }

        private ObservableCollection<CiclosCadenciaModel> _ciclos;
        public ObservableCollection<CiclosCadenciaModel> ciclos
        {
            get { return _ciclos; }
            set { _ciclos = value;  }
        }

        /// <summary>
        /// indice_ciclo is the 1-based index of the cycle that changed; the loop walks from it to
        /// the list's end, re-reading Count as cycles are removed or added. An empty cycle pulls in
        /// the next one, or drops it if that one is empty; an incomplete one drops an empty
        /// follower; a complete last cycle gets an empty one appended unless there are already
        /// three. Example: a lone cycle set to (50,100) is complete and last, so cycle 2 (0,0) is
        /// added.
        /// </summary>
        public void UpdateCiclosCount(int indice_ciclo)
        {
            if (indice_ciclo == 0) return;

            do 
            {
                var ciclo_atual = this.ciclos[indice_ciclo - 1];
                var next_ciclo  = null as CiclosCadenciaModel;
                switch (ciclo_atual.estado)
                {
                    case CiclosCadenciaState.vazio:
                        if (this.ciclos.Count == 1) return;

                        if (ciclo_atual.indice < this.ciclos.Count)
                        {
                            next_ciclo = this.ciclos[ciclo_atual.indice];
                            if (next_ciclo.estado == CiclosCadenciaState.vazio)
                            {
                                this.ciclos.Remove(next_ciclo);
                            }
                            else
                            {
                                // CopyFrom and Reset go through the cycle setters, which call this
                                // method again for the affected cycles before this loop continues.
                                ciclo_atual.CopyFrom(next_ciclo);
                                next_ciclo.Reset();
                            }
                        }
                        break;

                    case CiclosCadenciaState.incompleto:
                        if (ciclo_atual.indice < this.ciclos.Count)
                        {
                            next_ciclo = this.ciclos[ciclo_atual.indice];
                            if (next_ciclo.estado == CiclosCadenciaState.vazio)
                            {
                                this.ciclos.Remove(next_ciclo);
                            }
                        }
                        break;

                    case CiclosCadenciaState.completo:
                        if (this.ciclos.Count == 3) return;
                        if (ciclo_atual.indice == this.ciclos.Count)
                        {
                            this.ciclos.Add(new CiclosCadenciaModel(this, this.ciclos.Count + 1, 0, 0));
                        }
                        break;
                }

                indice_ciclo++;
            } while (indice_ciclo <= this.ciclos.Count);

            RaisePropertyChanged("ciclos");
        }
    }
}
