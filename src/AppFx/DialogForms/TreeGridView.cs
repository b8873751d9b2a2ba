/*
 * A DataGridView whose rows are added through node collections: Add creates a node, appends a grid
 * row from the values and returns the node, whose own Nodes collection feeds the same grid. The
 * remaining types are small holders of values for the shell browser and its file filter.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// A grid whose rows are nodes; each node added to Nodes becomes a row.
    /// </summary>
    public class TreeGridView : DataGridView
    {
        public TreeGridView()
        {
            Nodes = new TreeGridNodeCollection(this);
        }

        public ImageList ImageList { get; set; }

        public TreeGridNodeCollection Nodes { get; private set; }
    }

    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public Image DefaultNodeImage { get; set; }
    }

    public class TreeGridNode
    {
        internal TreeGridNode(TreeGridView grid)
        {
            // A child collection adds rows to the same grid, at its end, so rows follow the order
            // of Add calls and not the tree.
            Nodes = new TreeGridNodeCollection(grid);
        }

        public TreeGridNodeCollection Nodes { get; private set; }

        public object Tag { get; set; }

        public int ImageIndex { get; set; }
    }

    public class TreeGridNodeCollection
    {
        /// <summary>
        /// Only the nodes of this level; the grid holds the rows of every level.
        /// </summary>
        private readonly List<TreeGridNode> nodes = new List<TreeGridNode>();
        private readonly TreeGridView grid;

        internal TreeGridNodeCollection(TreeGridView grid)
        {
            this.grid = grid;
        }

        public int Count
        {
            // Counts this level's nodes, not the grid's rows.
            get { return nodes.Count; }
        }

        public TreeGridNode this[int index]
        {
            get { return nodes[index]; }
        }

        /// <summary>
        /// Adds a node and a grid row holding cellValues.
        /// </summary>
        public TreeGridNode Add(params object[] cellValues)
        {
            TreeGridNode node = new TreeGridNode(grid);
            nodes.Add(node);
            // The values fill the row's cells in column order.
            grid.Rows.Add(cellValues);
            return node;
        }
    }

    /// <summary>
    /// A file or folder picked in the shell browser.
    /// </summary>
    public class ShellItem
    {
        public string Path { get; set; }
        public bool IsFolder { get; set; }
        public string DisplayName { get; set; }
    }

    public class ExplorerTreeViewWnd
    {
        public class FilterItem
        {
            /// <summary>
            /// A filter entry: a name and its list of extensions.
            /// </summary>
            public FilterItem(string name, string[] extensions)
            {
                Name = name;
                Extensions = extensions;
            }

            public string Name { get; private set; }
            public string[] Extensions { get; private set; }
        }
    }

    public class BrowseForFilesAndFolders
    {
        public List<ExplorerTreeViewWnd.FilterItem> Filter { get; set; }
    }
}
