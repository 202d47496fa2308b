// Stand-in for Telerik UI for WinForms: RadTreeView and RadTreeNode, over the WinForms TreeView. Own code
// written from the callers in VirtualMailer; selecting a node raises SelectedNodeChanged.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadTreeView : TreeView, ISupportInitialize
    {
        public delegate void RadTreeViewEventHandler(object sender, RadTreeViewEventArgs e);

        public event RadTreeViewEventHandler SelectedNodeChanged;

        /// <summary>The nodes are spaced by ItemHeight alone; the value is kept.</summary>
        public int SpacingBetweenNodes { get; set; }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            SelectedNodeChanged?.Invoke(this, new RadTreeViewEventArgs(e.Node as RadTreeNode));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadTreeNode : TreeNode
    {
        public RadTreeNode(string text) : base(text)
        {
        }

        public Font Font
        {
            get => NodeFont;
            set => NodeFont = value;
        }
    }

    public class RadTreeViewEventArgs : System.EventArgs
    {
        internal RadTreeViewEventArgs(RadTreeNode node)
        {
            Node = node;
        }

        public RadTreeNode Node { get; }
    }
}
