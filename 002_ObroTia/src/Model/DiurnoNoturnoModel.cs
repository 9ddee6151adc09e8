/*
 * Follows the same pattern with two booleans, diurno and noturno: setters store the value and
 * notify, Clone copies field by field, and Equals checks both flags.
 */
using System;

namespace ObroTia.Model {
    public class DiurnoNoturnoModel : PropertyChangedBase, ICloneable {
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

            // Notifies diurno too, so a binding on diurno is refreshed whenever noturno is
            // written.
            set {
                _noturno = value;
                RaisePropertyChanged("noturno");
                RaisePropertyChanged("diurno");
            }
        }

        public DiurnoNoturnoModel(bool _diurno, bool _noturno) {
            diurno = _diurno;
            noturno = _noturno;
        }

        public object Clone() {
            return MemberwiseClone();
        }

        public override bool Equals(object obj) {
            // An exact type match is required; with only two bool fields, a fresh copy from Clone
            // compares equal to its source.
            if (obj == null || obj.GetType() != GetType()) {
                return false;
            }

            return
                diurno == ((DiurnoNoturnoModel)obj).diurno &&
                noturno == ((DiurnoNoturnoModel)obj).noturno;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
