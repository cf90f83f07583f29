using System;
using System.Windows.Forms;
using System.Xml;

namespace A3000.Manager
{
    /// <summary>
    /// Liest eine XML-Datei in einen TreeView: jedes Element wird ein Knoten (Text = Attribut "text", "value"
    /// oder "name", sonst reiner Textinhalt, sonst der Elementname; Tag = Elementname), seine Unterelemente
    /// werden Unterknoten. Das Wurzelelement selbst erscheint nicht, seine Kinder sind die obersten Knoten.
    /// </summary>
    public class XmlHandler
    {
        public XmlHandler()
        {
        }

        public void XmlToTreeView(string xmlFile, TreeView tv)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlFile);
            tv.BeginUpdate();
            try
            {
                tv.Nodes.Clear();
                if (doc.DocumentElement != null)
                    AddChildren(doc.DocumentElement, tv.Nodes);
            }
            finally
            {
                tv.EndUpdate();
            }
        }

        private static void AddChildren(XmlNode parent, TreeNodeCollection nodes)
        {
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element)
                    continue;
                TreeNode node = nodes.Add(NodeText((XmlElement)child));
                node.Tag = child.Name;
                AddChildren(child, node.Nodes);
            }
        }

        private static string NodeText(XmlElement element)
        {
            foreach (string attr in new string[] { "text", "value", "name" })
                if (element.HasAttribute(attr))
                    return element.GetAttribute(attr);
            if (element.HasChildNodes && element.ChildNodes.Count == 1 && element.FirstChild.NodeType == XmlNodeType.Text)
                return element.InnerText.Trim();
            return element.Name;
        }
    }
}
