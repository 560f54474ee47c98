/*
 * Level-one node of the configuration tree. It pairs a ConfigurationNode with an ordered list of
 * level-two children. The children are filled either all at once by the constructor or one at a
 * time through AddLevel2Node. Unlike the deeper levels, it stores no ID or display name. Both are
 * read from IndexReference.Value, so IndexReference must be assigned before either property is
 * read. Callers see the children only through a read-only view of the live list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    [Serializable]
    public class ConfigurationLevel1Node
    {
        private List<ConfigurationLevel2Node> _listLevel2Nodes = new List<ConfigurationLevel2Node>();

        internal ConfigurationLevel1Node()
        {
        }

        internal ConfigurationLevel1Node(ConfigurationNode configNode, ICollection<ConfigurationLevel2Node> level2Nodes)
        {
            this.ConfigNode = configNode;
            // The list constructor copies the collection, so later changes to the caller's
            // collection do not reach this node; a null collection throws ArgumentNullException.
            this._listLevel2Nodes = new List<ConfigurationLevel2Node>(level2Nodes);
        }

        public string ConfigNodeID
        {
            get { return Convert.ToString(this.IndexReference.Value) ?? string.Empty; }
        }
        public string DisplayName
        {
            get { return Convert.ToString(this.IndexReference.Value) ?? string.Empty; }
        }

        public ConfigurationNode ConfigNode
        {
            get;
            internal set;
        }
        public ReadOnlyCollection<ConfigurationLevel2Node> ConfigLevel2NodeCollection
        {
            get
            {
                return this._listLevel2Nodes.AsReadOnly();
            }
        }

        public bool HasSubNodes
        {
            get
            {
                return this._listLevel2Nodes != null && this._listLevel2Nodes.Count > 0;
            }
        }

        internal ActuatorIndex IndexReference
        {
            get;
            set;
        }

        internal void AddLevel2Node(ConfigurationLevel2Node level2Node)
        {
            this._listLevel2Nodes.Add(level2Node);
        }
    }
}
