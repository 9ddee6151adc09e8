/*
 * Bindable result holding a bbcodeLink string and a list of strings in erros, each raising
 * PropertyChanged when replaced.
 */
using System.Collections.Generic;

namespace ObroTia.Model
{
    public class ValidacaoModel : PropertyChangedBase
    {
        private string _bbcodeLink;
        public string bbcodeLink
        {
            get { return _bbcodeLink; }
            set
            {
                _bbcodeLink = value;
                RaisePropertyChanged("bbcodeLink");
            }
        }

        private List<string> _erros;
        public List<string> erros
        {
            get { return _erros; }
            set
            {
                _erros = value;
                RaisePropertyChanged("erros");
            }
        }

        /// <summary>
        /// Sets both values through the properties, so the events fire before any subscriber can
        /// attach and have no effect; the list is stored as given, not copied.
        /// </summary>
        public ValidacaoModel(string bbcodeLink, List<string> erros)
        {
            this.bbcodeLink = bbcodeLink;
            this.erros = erros;
        }
    }
}
