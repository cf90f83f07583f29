/*
 * Stands in for the library's host during tests. Island additions, node additions, configuration
 * reads and configuration changes are appended to public lists, and the other callbacks do
 * nothing. Each recording callback locks its own list before appending, so concurrent callbacks
 * don't interleave on one list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using A3000;

namespace A3000.Tests
{
    // The host the library reports to (the manager's place), recording what the tests look at
    public class TestHost : IA3000Host
    {
        public List<Hub> Isles = new List<Hub>();
        /// <summary>
        /// Changed records nodes whatever the NewNode flag is, so a node can appear here more than
        /// once.
        /// </summary>
        public List<Node> Added = new List<Node>(), Changed = new List<Node>();
        public List<Node.TransferParts> Read = new List<Node.TransferParts>();
        /// <summary>
        /// Always returns IntPtr.Zero.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void IsleClicked(Hub hub) { }
        public void IsleAdded(Hub hub) { lock (Isles) Isles.Add(hub); }
        public void IsleRemoved(Hub hub) { }
        public void IsleConfigurationChanged(Hub hub, string OldName) { }
        public void NodeAdded(Node node) { lock (Added) Added.Add(node); }
        public void NodeRemoved(Node node) { }
        public void NodeClicked(Node node) { }
        public void NodeSensor(Node node) { }
        public void NodeActor(Node node) { }
        /// <summary>
        /// Only the part is kept, not the node, so tests can see which parts were read but not for
        /// which node.
        /// </summary>
        public void NodeConfigurationRead(Node node, Node.TransferParts Part) { lock (Read) Read.Add(Part); }
        public void NodeStatisticRead(Node node) { }
        public void NodeConfigurationChanged(Node node, bool NewNode) { lock (Changed) Changed.Add(node); }
        public void NodeWarnigsChanged(Node node) { }
        public void Log(Node node, string message) { }
        public void Log(Hub hub, string message) { }
        public void Trace(string text, Color col) { }
        public void SetTrace(bool trace) { }
    }
}
