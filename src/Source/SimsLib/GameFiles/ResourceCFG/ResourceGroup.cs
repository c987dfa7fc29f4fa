namespace S3ToolKit.GameFiles.ResourceCFG
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A package file that a resource.cfg selects, with its priority
    /// </summary>
    public class ResourceCFGEntry
    {
        public string FileName { get; private set; }
        public int Priority { get; private set; }

        public ResourceCFGEntry(string FileName, int Priority)
        {
            this.FileName = FileName;
            this.Priority = Priority;
        }
    }

    /// <summary>
    /// The package files that resource.cfg files select
    /// </summary>
    public class ResourceGroup
    {
        public List<ResourceCFGEntry> Entries { get; private set; }

        public ResourceGroup()
        {
            Entries = new List<ResourceCFGEntry>();
        }

        /// <summary>
        /// Adds every package that the cfg's PackedFile lines select, at the priority set before each line
        /// </summary>
        public void AddResourceCFG(string Path)
        {
            string Folder = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
            int Priority = 0;

            foreach (string Line in File.ReadAllLines(Path))
            {
                string[] Parts = Line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (Parts.Length < 2)
                {
                    continue;
                }
                if (Parts[0].Equals("Priority", StringComparison.OrdinalIgnoreCase))
                {
                    Priority = int.Parse(Parts[1]);
                }
                else if (Parts[0].Equals("PackedFile", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (string FileName in Match(Folder, Parts[1].Split('/', '\\')).OrderBy(i => i, StringComparer.OrdinalIgnoreCase))
                    {
                        Entries.Add(new ResourceCFGEntry(FileName, Priority));
                    }
                }
            }
        }

        /// <summary>
        /// The paths under Folder that match the pattern's components; '*' stays within one component
        /// </summary>
        private static IEnumerable<string> Match(string Folder, string[] Components)
        {
            Regex Pattern = new Regex("^" + Regex.Escape(Components[0]).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            if (Components.Length == 1)
            {
                return Directory.GetFiles(Folder).Where(i => Pattern.IsMatch(System.IO.Path.GetFileName(i)));
            }
            return Directory.GetDirectories(Folder).Where(i => Pattern.IsMatch(System.IO.Path.GetFileName(i)))
                .SelectMany(i => Match(i, Components.Skip(1).ToArray()));
        }
    }
}
