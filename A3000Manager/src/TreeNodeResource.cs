using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// Ein TreeNode (Name und Text) in den .resx-Dateien der Dialoge (z. B. "tvOptions.Nodes" in DlgOptions.resx).
    /// Beim Lesen der Ressource tritt der TreeNode selbst an seine Stelle (IObjectReference). Ein direkt
    /// serialisierter TreeNode verlöre unter Mono seinen Namen, nach dem DlgOptions die Seiten wählt.
    /// </summary>
    [Serializable]
    public class TreeNodeResource : IObjectReference
    {
        public string Name, Text;

        public object GetRealObject(StreamingContext context)
        {
            TreeNode node = new TreeNode(Text);
            node.Name = Name;
            return node;
        }
    }
}
