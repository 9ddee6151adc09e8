/*
 * Holds one row of the prefix table as a bindable object, and reduces a prefix table to its filled
 * rows. Every PrefixoModel property raises PropertyChanged through PropertyChangedBase when set,
 * so a bound view sees edits. EqualsObj compares the prefix settings of two rows, and
 * EqualsObjRamal compares their three ramal lists. TabelaPrefixosModel works on a whole list: it
 * drops rows with no expressao and renumbers indice on the rows that remain, changing those
 * objects in place.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObroTia.Model
{
    public class PrefixoModel : PropertyChangedBase
    {
        /// <summary>
        /// Position of the row in its table; RemoveVaziosAtualizaIndices rewrites it to match the
        /// row's place in the filtered list.
        /// </summary>
        private int _indice;
        public int indice
        {
            get { return _indice; }
            set
            {
                _indice = value;
                RaisePropertyChanged("indice");
            }
        }

        private string _nome;
        public string nome
        {
            get { return _nome; }
            set
            {
                _nome = value;
                RaisePropertyChanged("nome");
            }
        }

        /// <summary>
        /// A null or empty expressao marks the row as empty, and RemoveVaziosAtualizaIndices drops
        /// such rows.
        /// </summary>
        private string _expressao;
        public string expressao
        {
            get { return _expressao; }
            set
            {
                _expressao = value;
                RaisePropertyChanged("expressao");
            }
        }

        private string _tipo;
        public string tipo
        {
            get { return _tipo; }
            set
            {
                _tipo = value;
                RaisePropertyChanged("tipo");
            }
        }

        private bool _padrao;
        public bool padrao
        {
            get { return _padrao; }
            set
            {
                _padrao = value;
                RaisePropertyChanged("padrao");
            }
        }

        private int _indice_rota;
        public int indice_rota
        {
            get { return _indice_rota; }
            set
            {
                _indice_rota = value;
                RaisePropertyChanged("indice_rota");
            }
        }

        private int _tabela_horarios;
        public int tabela_horarios
        {
            get { return _tabela_horarios; }
            set
            {
                _tabela_horarios = value;
                RaisePropertyChanged("tabela_horarios");
            }
        }

        private int _categoria;
        public int categoria
        {
            get { return _categoria; }
            set
            {
                _categoria = value;
                RaisePropertyChanged("categoria");
            }
        }

        /// <summary>
        /// The three ramal lists have no default and start as null; EqualsObjRamal calls
        /// SequenceEqual on all of them, so they must be set first.
        /// </summary>
        private List<int> _ramais_diurno;
        public List<int> ramais_diurno
        {
            get { return _ramais_diurno; }
            set
            {
                _ramais_diurno = value;
                RaisePropertyChanged("ramais_diurno");
            }
        }

        private List<int> _ramais_noturno;
        public List<int> ramais_noturno
        {
            get { return _ramais_noturno; }
            set
            {
                _ramais_noturno = value;
                RaisePropertyChanged("ramais_noturno");
            }
        }

        private List<int> _ramais_cadeado;
        public List<int> ramais_cadeado
        {
            get { return _ramais_cadeado; }
            set
            {
                _ramais_cadeado = value;
                RaisePropertyChanged("ramais_cadeado");
            }
        }

        public PrefixoModel()
        {
        }

        /// <summary>
        /// Compares the prefix settings only: indice and nome are left out, so the same prefix at
        /// another position or under another name still counts as equal, and the ramal lists are
        /// left to EqualsObjRamal.
        /// </summary>
        public bool EqualsObj(PrefixoModel obj)
        {
            return expressao == obj.expressao &&
                   tipo == obj.tipo &&
                   padrao == obj.padrao &&
                   indice_rota == obj.indice_rota &&
                   tabela_horarios == obj.tabela_horarios &&
                   categoria == obj.categoria;
        }

        public bool EqualsObjRamal(PrefixoModel obj)
        {
            // SequenceEqual checks order as well as contents, so [1, 2] and [2, 1] differ.
            return ramais_diurno.SequenceEqual(obj.ramais_diurno) &&
                   ramais_noturno.SequenceEqual(obj.ramais_noturno) &&
                   ramais_cadeado.SequenceEqual(obj.ramais_cadeado);
        }
    }

    public static class TabelaPrefixosModel
    {
        // retira os prefixos vazios que completam a tabela enviada para a central
        public static IEnumerable<PrefixoModel> RemoveVaziosAtualizaIndices(List<PrefixoModel> prefixos)
        {
            // Where keeps the same PrefixoModel instances, so the renumbering below also changes
            // the objects still held in the caller's list.
            List<PrefixoModel> lista = prefixos.Where(p => !string.IsNullOrEmpty(p.expressao)).ToList();
            // For rows with expressao "5", "" and "9", the result has two rows, with indice 0 and
            // 1.
            for (int i = 0; i < lista.Count; i++)
            {
                lista[i].indice = i;
            }
            return lista;
        }
    }
}
