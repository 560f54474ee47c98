/*
 * Leaf of the configuration tree: a ConfigurationNode with a stored ID and display name and no
 * child list, so no node lies below this level.
 */
using System;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    [Serializable]
    public class ConfigurationLevel4Node
    {
        internal ConfigurationLevel4Node()
        {
        }

        internal ConfigurationLevel4Node(ConfigurationNode configNode)
        {
            this.ConfigNode = configNode;
        }
        public ConfigurationNode ConfigNode
        {
            get;
            internal set;
        }
        public string ConfigNodeID
        { get; internal set; }
        public string DisplayName
        { get; internal set; }
    }
}
