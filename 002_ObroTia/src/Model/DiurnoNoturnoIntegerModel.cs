/*
 * Pairs two integers, diurno and noturno, as a bindable value: setters store the value and raise
 * change notifications, Clone makes a shallow copy, and Equals compares both numbers.
 */
using System;

namespace ObroTia.Model {
    public class DiurnoNoturnoIntegerModel : PropertyChangedBase, ICloneable {
        private int _diurno;
        public int diurno {
            get { return _diurno; }
            set {
                _diurno = value;
                RaisePropertyChanged("diurno");
            }
        }

        private int _noturno;
        public int noturno {
            get { return _noturno; }

            // Also signals diurno, so listeners of diurno refresh when only noturno changes.
            set {
                _noturno = value;
                RaisePropertyChanged("noturno");
                RaisePropertyChanged("diurno");
            }
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so construction raises the same
        /// notifications as later edits.
        /// </summary>
        public DiurnoNoturnoIntegerModel(int _diurno, int _noturno) {
            diurno = _diurno;
            noturno = _noturno;
        }

        public object Clone() {
            return MemberwiseClone();
        }

        public override bool Equals(object obj) {
            if (obj == null || obj.GetType() != GetType()) {
                return false;
            }

            return
                diurno == ((DiurnoNoturnoIntegerModel)obj).diurno &&
                noturno == ((DiurnoNoturnoIntegerModel)obj).noturno;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
