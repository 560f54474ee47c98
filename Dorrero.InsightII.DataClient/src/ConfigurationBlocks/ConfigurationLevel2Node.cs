/*
 * Level-two node of the configuration tree. It holds a ConfigurationNode, its own stored ID and
 * display name, and an ordered list of level-three children. Children come from the constructor's
 * copy of a collection or from AddLevel3Node. They are exposed through a read-only view that also
 * shows later additions. HasSubNodes is true only when at least one child exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    [Serializable]
    public class ConfigurationLevel2Node
    {
        private List<ConfigurationLevel3Node> _listLevel3Nodes = new List<ConfigurationLevel3Node>();

        internal ConfigurationLevel2Node()
        {
        }

        internal ConfigurationLevel2Node(ConfigurationNode configNode, ICollection<ConfigurationLevel3Node> level3Nodes)
        {
            this.ConfigNode = configNode;
            // Copies the given collection so the caller keeps no handle on this list; a null
            // collection throws ArgumentNullException.
            this._listLevel3Nodes = new List<ConfigurationLevel3Node>(level3Nodes);
        }
        public ConfigurationNode ConfigNode
        {
            get;
            internal set;
        }
        public ReadOnlyCollection<ConfigurationLevel3Node> ConfigLevel3NodeCollection
        {
            get
            {
                return this._listLevel3Nodes.AsReadOnly();
            }
        }

        public bool HasSubNodes
        {
            get
            {
                return this._listLevel3Nodes != null && this._listLevel3Nodes.Count > 0;
            }
        }

        public string ConfigNodeID
        { get; internal set; }
        public string DisplayName
        { get; internal set; }

        internal void AddLevel3Node(ConfigurationLevel3Node level3Node)
        {
            this._listLevel3Nodes.Add(level3Node);
        }
    }
}
