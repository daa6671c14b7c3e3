using System.Collections.Generic;
using System.IO;

namespace GalriVia.IO.Tire
{
    /// <summary>
    /// 目录树
    /// </summary>
    public class DirectoryTire
    {
        public DirectoryNode Root { get; set; }
    }

    public class DirectoryNode
    {
        private readonly List<DirectoryNode> children = new List<DirectoryNode>();

        public DirectoryNode(DirectoryTire trie)
        {
            this.Trie = trie;
        }

        public DirectoryTire Trie { get; private set; }

        public DirectoryInfo Directory { get; set; }

        public IReadOnlyList<DirectoryNode> Children
        {
            get { return this.children; }
        }

        public void Add(DirectoryNode child)
        {
            this.children.Add(child);
        }
    }
}
