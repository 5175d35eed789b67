/*
 * One node of a tree for display, with an image, text and a tag of any type; Items starts as an
 * empty list and can be replaced.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace WorkItemVisualization
{
    public class TreeNode
    {
        public ImageSource Image { get; set; }

        public string Text { get; set; }

        public List<TreeNode> Items { get { return _subNodes; } set { _subNodes = value; } }

        public object Tag { get; set; }

        List<TreeNode> _subNodes = new List<TreeNode>();
    }
}
