// Stands in for ModernUI's FirstFloor.ModernUI.Presentation link types (menu and tab entries).
using System;
using System.Collections.ObjectModel;

namespace FirstFloor.ModernUI.Presentation
{
    /// <summary>
    /// Unlike ModernUI's Link, changing DisplayName or Source here notifies no binding.
    /// </summary>
    public class Link
    {
        public string DisplayName { get; set; }
        public Uri Source { get; set; }
    }

    public class LinkGroup
    {
        public string DisplayName { get; set; }
        public LinkCollection Links { get; } = new LinkCollection();
    }

    public class LinkCollection : ObservableCollection<Link>
    {
    }

    public class LinkGroupCollection : ObservableCollection<LinkGroup>
    {
    }
}
