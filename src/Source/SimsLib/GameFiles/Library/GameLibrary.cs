namespace S3ToolKit.GameFiles.Library
{
    using System.Collections.Generic;
    using System.Linq;
    using S3ToolKit.GameFiles.Package;
    using S3ToolKit.GameFiles.ResourceCFG;

    /// <summary>
    /// The resources that a set of packages give, one per key
    /// </summary>
    public class LibraryIndex
    {
        private readonly Dictionary<TGI_Key, KeyValuePair<int, ResourceEntry>> Items = new Dictionary<TGI_Key, KeyValuePair<int, ResourceEntry>>();

        /// <summary>
        /// One entry per key: the one of the highest priority, and of those the one added last
        /// </summary>
        public IEnumerable<ResourceEntry> Entries
        {
            get
            {
                return Items.Values.Select(i => i.Value);
            }
        }

        internal void Add(ResourceEntry Entry, int Priority)
        {
            KeyValuePair<int, ResourceEntry> Current;
            if (!Items.TryGetValue(Entry.Key, out Current) || Current.Key <= Priority)
            {
                Items[Entry.Key] = new KeyValuePair<int, ResourceEntry>(Priority, Entry);
            }
        }
    }

    /// <summary>
    /// Packages loaded at priorities, as the game loads them
    /// </summary>
    public class GameLibrary
    {
        public LibraryIndex Index { get; private set; }

        public GameLibrary()
        {
            Index = new LibraryIndex();
        }

        public void Add(DBPFPackage Package, int Priority)
        {
            foreach (ResourceEntry Entry in Package.Entries)
            {
                Index.Add(Entry, Priority);
            }
        }

        public void Add(ResourceCFGEntry Entry)
        {
            Add(new DBPFPackage(Entry.FileName), Entry.Priority);
        }
    }
}
