// Stand-in for the Infragistics tree control, written from this project's callers only.
// The nodes are shown in a hosted System.Windows.Forms.TreeView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    #region Enums, event args and delegates

    /// <summary>
    /// Models a keyed node tree on a hosted WinForms TreeView: each UltraTreeNode owns a TreeNode
    /// whose Tag points back to it, and the node collections mirror every insert, removal, sort and
    /// check state into that view. UltraTree turns selection in the view into paired before and
    /// after activate and select events, and code-driven selection goes through SelectView, so both
    /// paths raise the same events. A syncing flag, set by SelectView, KeepActive, Silently and
    /// SetViewChecked, makes the view's handlers ignore the changes the tree makes itself. A node's
    /// style comes from its own Override, then its ancestors', then the tree's; its appearance
    /// comes from its own Override, then the tree's.
    /// </summary>
    public enum NodeStyle
    {
        Default,
        Standard,
        CheckBox
    }

    public enum SortType
    {
        Default,
        None,
        Ascending,
        Descending
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }

    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; private set; }
    }

    public class BeforeSelectEventArgs : CancelEventArgs
    {
        public BeforeSelectEventArgs(SelectedNodesCollection newSelections)
        {
            NewSelections = newSelections;
        }

        public SelectedNodesCollection NewSelections { get; private set; }
    }

    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);

    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);

    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public delegate void BeforeNodeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    #endregion

    #region Override

    /// <summary>
    /// Settings for a tree, a node or a nodes collection: node style, node appearance and sorting.
    /// </summary>
    public class Override
    {
        private Appearance nodeAppearance;

        public NodeStyle NodeStyle { get; set; }

        public Appearance NodeAppearance
        {
            get { return nodeAppearance ?? (nodeAppearance = new Appearance()); }
            set { nodeAppearance = value; }
        }

        internal bool HasNodeAppearance
        {
            get { return nodeAppearance != null; }
        }

        private SortType sort;

        internal Action SortChanged;

        public SortType Sort
        {
            get { return sort; }
            set
            {
                sort = value;
                if (SortChanged != null) SortChanged();
            }
        }

        /// <summary>Compares two <see cref="UltraTreeNode"/>s; null sorts by text.</summary>
        public IComparer SortComparer { get; set; }
    }

    #endregion

    #region Nodes

    public class SelectedNodesCollection : IEnumerable
    {
        private readonly List<UltraTreeNode> nodes = new List<UltraTreeNode>();

        internal SelectedNodesCollection(IEnumerable<UltraTreeNode> nodes)
        {
            this.nodes.AddRange(nodes);
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public UltraTreeNode this[int index]
        {
            get { return nodes[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return nodes.GetEnumerator();
        }
    }

    /// <summary>
    /// The child nodes of a tree or of a node. Enumerating works on a copy, so nodes can be moved while enumerating.
    /// </summary>
    public class TreeNodesCollection : IEnumerable
    {
        private readonly List<UltraTreeNode> nodes = new List<UltraTreeNode>();
        private readonly UltraTree tree;
        private readonly UltraTreeNode parent;
        private Override _override;

        internal TreeNodesCollection(UltraTree tree, UltraTreeNode parent)
        {
            this.tree = tree;
            this.parent = parent;
        }

        internal UltraTree Tree
        {
            get { return tree ?? (parent == null ? null : parent.Control); }
        }

        internal UltraTreeNode ParentNode
        {
            get { return parent; }
        }

        private TreeNodeCollection View
        {
            get { return parent != null ? parent.View.Nodes : tree.View.Nodes; }
        }

        public Override Override
        {
            get
            {
                if (_override == null)
                {
                    _override = new Override();
                    _override.SortChanged = () => { if (_override.Sort != SortType.Default && _override.Sort != SortType.None) Sort(); };
                }
                return _override;
            }
        }

        public int Count
        {
            get { return nodes.Count; }
        }

        public UltraTreeNode this[int index]
        {
            get { return nodes[index]; }
        }

        public UltraTreeNode this[string key]
        {
            get
            {
                UltraTreeNode node = nodes.Find(n => n.Key == key);
                if (node == null) throw new ArgumentException("No node with key " + key, "key");
                return node;
            }
        }

        public bool Exists(string key)
        {
            return nodes.Exists(n => n.Key == key);
        }

        public UltraTreeNode Add(string key, string text)
        {
            return Add(new UltraTreeNode(key, text));
        }

        /// <summary>Adds the node at the end; a node that has a parent collection is moved here.</summary>
        public UltraTreeNode Add(UltraTreeNode node)
        {
            Insert(nodes.Count, node);
            return node;
        }

        public void AddRange(UltraTreeNode[] nodes)
        {
            foreach (UltraTreeNode node in nodes) Add(node);
        }

        internal void Insert(int index, UltraTreeNode node)
        {
            UltraTree oldTree = node.Control;
            bool wasActive = oldTree != null && oldTree.ActiveNode == node;
            if (node.ParentCollection != null) node.ParentCollection.Detach(node);
            index = Math.Min(index, nodes.Count);
            nodes.Insert(index, node);
            node.ParentCollection = this;
            View.Insert(index, node.View);
            node.Attached();
            if (_override != null && _override.Sort != SortType.Default && _override.Sort != SortType.None) Sort();
            // A node moved within its tree stays the active node.
            if (wasActive) oldTree.KeepActive(Tree == oldTree ? node : null);
        }

        /// <summary>Removes the node; when it held the active node, the tree is left without one (no events).</summary>
        public void Remove(UltraTreeNode node)
        {
            UltraTree owner = Tree;
            if (!Detach(node) || owner == null) return;
            if (node.Contains(owner.ActiveNode)) owner.KeepActive(null);
        }

        private bool Detach(UltraTreeNode node)
        {
            if (!nodes.Remove(node)) return false;
            UltraTree owner = Tree;
            if (owner != null) owner.Silently(node.View.Remove);
            else node.View.Remove();
            node.ParentCollection = null;
            return true;
        }

        public void Clear()
        {
            foreach (UltraTreeNode node in nodes.ToArray()) Remove(node);
        }

        internal void Sort()
        {
            IComparer comparer = _override.SortComparer;
            List<UltraTreeNode> sorted = new List<UltraTreeNode>(nodes);
            Comparison<UltraTreeNode> compare = comparer != null
                ? (Comparison<UltraTreeNode>)((a, b) => comparer.Compare(a, b))
                : (a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCulture);
            sorted.Sort(compare);
            if (_override.Sort == SortType.Descending) sorted.Reverse();
            nodes.Clear();
            nodes.AddRange(sorted);
            TreeNodeCollection view = View;
            TreeNode selected = Tree != null ? Tree.View.SelectedNode : null;
            Action reorder = () =>
            {
                foreach (UltraTreeNode n in sorted) n.View.Remove();
                foreach (UltraTreeNode n in sorted) view.Add(n.View);
            };
            if (Tree != null) Tree.Silently(reorder);
            else reorder();
            if (selected != null && Tree.View.SelectedNode != selected) Tree.SelectView(selected);
        }

        public IEnumerator GetEnumerator()
        {
            return nodes.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// A node of the tree, with a key unique in its tree, text, a tag and a check state.
    /// </summary>
    public class UltraTreeNode
    {
        private readonly TreeNode view = new TreeNode();
        private readonly TreeNodesCollection nodes;
        private Override _override;
        private CheckState checkedState;

        public UltraTreeNode()
            : this(null, null)
        {
        }

        public UltraTreeNode(string key, string text)
        {
            view.Tag = this;
            nodes = new TreeNodesCollection(null, this);
            Key = key;
            Text = text;
        }

        internal TreeNode View
        {
            get { return view; }
        }

        internal TreeNodesCollection ParentCollection { get; set; }

        public string Key { get; set; }

        public string Text
        {
            get { return view.Text; }
            set { view.Text = value ?? string.Empty; }
        }

        public object Tag { get; set; }

        public object DataKey { get; set; }

        public TreeNodesCollection Nodes
        {
            get { return nodes; }
        }

        public bool HasNodes
        {
            get { return nodes.Count > 0; }
        }

        public UltraTreeNode Parent
        {
            get { return ParentCollection == null ? null : ParentCollection.ParentNode; }
        }

        public int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        /// <summary>The tree the node is in, or null.</summary>
        public UltraTree Control
        {
            get { return ParentCollection == null ? null : ParentCollection.Tree; }
        }

        public Override Override
        {
            get { return _override ?? (_override = new Override()); }
            set
            {
                _override = value;
                ApplyOverride();
            }
        }

        public CheckState CheckedState
        {
            get { return checkedState; }
            set
            {
                if (checkedState == value) return;
                checkedState = value;
                UltraTree tree = Control;
                if (tree != null) tree.SetViewChecked(this);
                else view.Checked = value == CheckState.Checked;
                if (tree != null) tree.RaiseAfterCheck(this);
            }
        }

        public bool Expanded
        {
            get { return view.IsExpanded; }
            set
            {
                if (value) view.Expand();
                else view.Collapse();
            }
        }

        public bool Selected
        {
            get { return Control != null && Control.View.SelectedNode == view; }
            set
            {
                UltraTree tree = Control;
                if (tree == null) return;
                if (value) tree.SelectView(view);
                else if (tree.View.SelectedNode == view) tree.SelectView(null);
            }
        }

        public void ExpandAll()
        {
            view.ExpandAll();
        }

        public void BringIntoView()
        {
            view.EnsureVisible();
        }

        public void Remove()
        {
            if (ParentCollection != null) ParentCollection.Remove(this);
        }

        /// <summary>Moves the node to the end of another collection.</summary>
        public void Reposition(TreeNodesCollection nodes)
        {
            nodes.Add(this);
        }

        internal bool Contains(UltraTreeNode node)
        {
            for (UltraTreeNode n = node; n != null; n = n.Parent)
                if (n == this) return true;
            return false;
        }

        internal UltraTreeNode Find(string key)
        {
            if (Key == key) return this;
            foreach (UltraTreeNode child in nodes)
            {
                UltraTreeNode found = child.Find(key);
                if (found != null) return found;
            }
            return null;
        }

        internal void Attached()
        {
            ApplyOverride();
            UltraTree tree = Control;
            if (tree != null) tree.SetViewChecked(this);
            foreach (UltraTreeNode child in nodes) child.Attached();
        }

        private void ApplyOverride()
        {
            UltraTree tree = Control;
            if (tree != null && StyleOf(this) == NodeStyle.CheckBox) tree.View.CheckBoxes = true;
            Appearance appearance = AppearanceOf(this);
            if (appearance == null) return;
            if (!appearance.ForeColor.IsEmpty) view.ForeColor = appearance.ForeColor;
            if (!appearance.BackColor.IsEmpty) view.BackColor = appearance.BackColor;
        }

        private static NodeStyle StyleOf(UltraTreeNode node)
        {
            if (node._override != null && node._override.NodeStyle != NodeStyle.Default) return node._override.NodeStyle;
            for (UltraTreeNode p = node.Parent; p != null; p = p.Parent)
                if (p._override != null && p._override.NodeStyle != NodeStyle.Default) return p._override.NodeStyle;
            UltraTree tree = node.Control;
            return tree != null && tree.Override.NodeStyle != NodeStyle.Default ? tree.Override.NodeStyle : NodeStyle.Default;
        }

        private static Appearance AppearanceOf(UltraTreeNode node)
        {
            if (node._override != null && node._override.HasNodeAppearance) return node._override.NodeAppearance;
            UltraTree tree = node.Control;
            return tree != null && tree.Override.HasNodeAppearance ? tree.Override.NodeAppearance : null;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    #endregion

    #region UltraTree

    /// <summary>
    /// A tree of keyed nodes with activation, selection and check events.
    /// </summary>
    public class UltraTree : Control, ISupportInitialize
    {
        private readonly TreeView view = new TreeView();
        private readonly TreeNodesCollection nodes;
        private Override _override = new Override();
        private UltraTreeNode activeNode;
        private bool syncing;

        public UltraTree()
        {
            nodes = new TreeNodesCollection(this, null);
            view.Dock = DockStyle.Fill;
            view.HideSelection = false;
            view.BeforeSelect += View_BeforeSelect;
            view.AfterSelect += View_AfterSelect;
            view.AfterCheck += View_AfterCheck;
            Controls.Add(view);
        }

        internal TreeView View
        {
            get { return view; }
        }

        public event BeforeNodeChangedEventHandler BeforeActivate;
        public event AfterNodeChangedEventHandler AfterActivate;
        public event BeforeNodeSelectEventHandler BeforeSelect;
        public event AfterNodeSelectEventHandler AfterSelect;
        public event AfterNodeChangedEventHandler AfterCheck;

        public TreeNodesCollection Nodes
        {
            get { return nodes; }
        }

        public Override Override
        {
            get { return _override; }
            set
            {
                _override = value ?? new Override();
                if (_override.NodeStyle == NodeStyle.CheckBox) view.CheckBoxes = true;
            }
        }

        public bool HideSelection
        {
            get { return view.HideSelection; }
            set { view.HideSelection = value; }
        }

        /// <summary>
        /// Stored only and read nowhere in this stub, unlike the Infragistics tree, where it
        /// changes how the control is drawn.
        /// </summary>
        public DefaultableBoolean UseFlatMode { get; set; }

        /// <summary>
        /// Stored only and never applied to any image in this stub, unlike the Infragistics tree,
        /// which uses it as the transparent color of node images.
        /// </summary>
        public Color ImageTransparentColor { get; set; }

        public Color NodeConnectorColor
        {
            get { return view.LineColor; }
            set { view.LineColor = value; }
        }

        /// <summary>
        /// The node that has the focus; setting it raises BeforeActivate (which can cancel) and AfterActivate.
        /// </summary>
        public UltraTreeNode ActiveNode
        {
            get { return activeNode; }
            set
            {
                if (value != null && value.Control != this) return;
                SelectView(value == null ? null : value.View);
            }
        }

        /// <summary>
        /// Built from the active node alone, so it holds at most one node; the Infragistics tree
        /// can select several nodes apart from the active one.
        /// </summary>
        public SelectedNodesCollection SelectedNodes
        {
            get { return new SelectedNodesCollection(activeNode == null ? new UltraTreeNode[0] : new[] { activeNode }); }
        }

        public UltraTreeNode TopNode
        {
            get { return view.TopNode == null ? null : (UltraTreeNode)view.TopNode.Tag; }
            set
            {
                if (value != null && value.Control == this) view.TopNode = value.View;
            }
        }

        public UltraTreeNode GetNodeByKey(string key)
        {
            foreach (UltraTreeNode node in nodes)
            {
                UltraTreeNode found = node.Find(key);
                if (found != null) return found;
            }
            return null;
        }

        public void ExpandAll()
        {
            view.ExpandAll();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Selects a node (or none) from code, with the same events as a click.</summary>
        internal void SelectView(TreeNode target)
        {
            UltraTreeNode node = target == null ? null : (UltraTreeNode)target.Tag;
            if (node == activeNode && view.SelectedNode == target) return;
            if (node != activeNode && !Activating(node)) return;
            syncing = true;
            try { view.SelectedNode = target; }
            finally { syncing = false; }
            if (node != activeNode) Activated(node);
        }

        /// <summary>Makes the node the active one without events, after it was moved or removed.</summary>
        internal void KeepActive(UltraTreeNode node)
        {
            activeNode = node;
            syncing = true;
            try { view.SelectedNode = node == null ? null : node.View; }
            finally { syncing = false; }
        }

        internal void Silently(Action action)
        {
            bool was = syncing;
            syncing = true;
            try { action(); }
            finally { syncing = was; }
        }

        internal void SetViewChecked(UltraTreeNode node)
        {
            bool wanted = node.CheckedState == CheckState.Checked;
            if (node.View.Checked == wanted) return;
            syncing = true;
            try { node.View.Checked = wanted; }
            finally { syncing = false; }
        }

        internal void RaiseAfterCheck(UltraTreeNode node)
        {
            if (AfterCheck != null) AfterCheck(this, new NodeEventArgs(node));
        }

        private bool Activating(UltraTreeNode node)
        {
            SelectedNodesCollection selections = new SelectedNodesCollection(node == null ? new UltraTreeNode[0] : new[] { node });
            if (BeforeActivate != null)
            {
                CancelableNodeEventArgs e = new CancelableNodeEventArgs(node);
                BeforeActivate(this, e);
                if (e.Cancel) return false;
            }
            if (BeforeSelect != null)
            {
                BeforeSelectEventArgs e = new BeforeSelectEventArgs(selections);
                BeforeSelect(this, e);
                if (e.Cancel) return false;
            }
            return true;
        }

        private void Activated(UltraTreeNode node)
        {
            activeNode = node;
            if (AfterActivate != null) AfterActivate(this, new NodeEventArgs(node));
            if (AfterSelect != null)
                AfterSelect(this, new SelectEventArgs(new SelectedNodesCollection(node == null ? new UltraTreeNode[0] : new[] { node })));
        }

        private void View_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (syncing) return;
            UltraTreeNode node = e.Node == null ? null : (UltraTreeNode)e.Node.Tag;
            if (node == activeNode) return;
            if (!Activating(node)) e.Cancel = true;
        }

        private void View_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (syncing) return;
            UltraTreeNode node = e.Node == null ? null : (UltraTreeNode)e.Node.Tag;
            if (node == activeNode) return;
            Activated(node);
        }

        private void View_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (syncing || e.Node == null) return;
            UltraTreeNode node = (UltraTreeNode)e.Node.Tag;
            node.CheckedState = e.Node.Checked ? CheckState.Checked : CheckState.Unchecked;
        }
    }

    #endregion
}
