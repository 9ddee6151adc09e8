using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using FeserWard.Controls;
using ObroTia;

namespace ObroTia
{

    public class SearchProvider : IIntelliboxResultsProvider
    {

        string[] itens = { "Bilhetagem", "Agenda", "Sobre" };
        string[] links = { "/Pages/Home.xaml#/Pages/Bilhetes/PBilhetes.xaml", "/Pages/Home.xaml#/Pages/Agenda/PAgenda.xaml", "/Pages/Home.xaml#/Pages/Sobre/PVersao.xaml" };

        public IEnumerable DoSearch(string searchTerm, int maxResults, object extraInfo)
        {
            List<string> all = new List<string>(itens);

            searchTerm = searchTerm.Replace("\\", "");
            searchTerm = searchTerm.Replace("[", "");
            searchTerm = searchTerm.Replace("]", "");
            searchTerm = searchTerm.Replace("(", "");
            searchTerm = searchTerm.Replace(")", "");
            searchTerm = searchTerm.Replace("?", "");
            searchTerm = searchTerm.Replace("+", "");

            Regex myRegex = new Regex(Regex.Escape(searchTerm), RegexOptions.IgnoreCase);
            return all.FindAll(s => myRegex.IsMatch(s));
        }

        public string GetPageLink(string Key) {
            return links[Array.IndexOf(itens, Key)];
        }

    }
}
