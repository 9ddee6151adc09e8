/*
 * Holds three flags as a bindable value object: each setter stores its value and raises change
 * notifications through RaisePropertyChanged, Clone makes a field-by-field copy, and Equals
 * compares all three flags.
 */
using System;

namespace ObroTia.Model {
    public class DiurnoNoturnoAcessoExternoModel : PropertyChangedBase, ICloneable {
        private bool _diurno;
        public bool diurno {
            get { return _diurno; }
            set {
                _diurno = value;
                RaisePropertyChanged("diurno");
            }
        }

        private bool _noturno;
        public bool noturno {
            get { return _noturno; }

            // Also raises a notification for diurno, so anything bound to diurno is refreshed
            // whenever noturno is set.
            set {
                _noturno = value;
                RaisePropertyChanged("noturno");
                RaisePropertyChanged("diurno");
            }
        }

        private bool _cadeado;
        public bool cadeado {
            get { return _cadeado; }

            // Like noturno, this also signals diurno; the notifications fire on every assignment,
            // even when the value is unchanged.
            set {
                _cadeado = value;
                RaisePropertyChanged("cadeado");
                RaisePropertyChanged("diurno");
            }
        }

        public DiurnoNoturnoAcessoExternoModel(bool _diurno, bool _noturno, bool _cadeado) {
            diurno = _diurno;
            noturno = _noturno;
            cadeado = _cadeado;
        }

        public object Clone() {
            return MemberwiseClone();
        }

        public override bool Equals(object obj) {
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance, and null yields false.
            if (obj == null || obj.GetType() != GetType()) {
                return false;
            }

            return
                diurno == ((DiurnoNoturnoAcessoExternoModel)obj).diurno &&
                noturno == ((DiurnoNoturnoAcessoExternoModel)obj).noturno &&
                cadeado == ((DiurnoNoturnoAcessoExternoModel)obj).cadeado;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
