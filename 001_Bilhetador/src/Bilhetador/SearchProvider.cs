/*
 * Answers search-box queries against the itens collection. Some regex characters are removed from
 * the term, and the rest is escaped and matched case-insensitively anywhere in each item. The
 * first maxResults matches are returned in their original order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using FeserWard.Controls;
using ObroTia;

namespace ObroTia
{

    public partial class SearchProvider : IIntelliboxResultsProvider
    {

        public IEnumerable DoSearch(string searchTerm, int maxResults, object extraInfo)
        {
            List<string> all = new List<string>(itens);

            // These characters are dropped from the term before it is escaped, so a term such as
            // "(11)" searches for "11".
            searchTerm = searchTerm.Replace("\\", "");
            searchTerm = searchTerm.Replace("[", "");
            searchTerm = searchTerm.Replace("]", "");
            searchTerm = searchTerm.Replace("(", "");
            searchTerm = searchTerm.Replace(")", "");
            searchTerm = searchTerm.Replace("?", "");
            searchTerm = searchTerm.Replace("+", "");

            Regex myRegex = new Regex(Regex.Escape(searchTerm), RegexOptions.IgnoreCase);
            // An empty term after stripping matches every item, so the first maxResults items are
            // returned.
            return all.FindAll(s => myRegex.IsMatch(s)).Take(maxResults);
        }
    }
}
