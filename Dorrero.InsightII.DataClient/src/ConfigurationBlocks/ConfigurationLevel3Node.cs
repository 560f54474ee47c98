/*
 * Level-three node of the configuration tree. It holds a ConfigurationNode, a stored ID and
 * display name, and an ordered list of level-four children. The children are copied in by the
 * constructor or appended through AddLevel4Node. The read-only view shows the live list, so nodes
 * added after a caller took the view still appear in it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    [Serializable]
    public class ConfigurationLevel3Node
    {
        private List<ConfigurationLevel4Node> _listLevel4Nodes = new List<ConfigurationLevel4Node>();

        internal ConfigurationLevel3Node()
        {
        }

        internal ConfigurationLevel3Node(ConfigurationNode configNode, ICollection<ConfigurationLevel4Node> level4Nodes)
        {
            this.ConfigNode = configNode;
            // Copies the collection; passing null throws ArgumentNullException instead of leaving
            // an empty list.
            this._listLevel4Nodes = new List<ConfigurationLevel4Node>(level4Nodes);
        }
        public ConfigurationNode ConfigNode
        {
            get;
            internal set;
        }
        public ReadOnlyCollection<ConfigurationLevel4Node> ConfigLevel4NodeCollection
        {
            get
            {
                return this._listLevel4Nodes.AsReadOnly();
            }
        }
        public bool HasSubNodes
        {
            get
            {
                return this._listLevel4Nodes != null && this._listLevel4Nodes.Count > 0;
            }
        }
        public string ConfigNodeID
        { get; internal set; }
        public string DisplayName
        { get; internal set; }

        internal void AddLevel4Node(ConfigurationLevel4Node level4Node)
        {
            this._listLevel4Nodes.Add(level4Node);
        }
    }
}
