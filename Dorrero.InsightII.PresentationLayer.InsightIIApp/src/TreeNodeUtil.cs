using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Dorrero.InsightII.ConfigurationManager;
using Dorrero.InsightII.DataClient.Models;
using Dorrero.InsightII.DataClient.Models.DataLoggers;
using Dorrero.InsightII.FirmwareManager;
using Dorrero.InsightII.PresentationLayer.UIController;

namespace Dorrero.InsightII.PresentationLayer.InsightIIApp
{
    /// <summary>
    /// Builds the tree nodes of device types, configurations and firmware files.
    /// </summary>
    internal static class TreeNodeUtil
    {
        /// <summary>
        /// One untagged node per device type; its Name and Text are the type, so callers find it
        /// by key. A new list each call, since a node can have one parent only.
        /// </summary>
        public static List<TreeNode> GetDeviceTypeNodeList(ReadOnlyCollection<string> deviceTypes)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (string deviceType in deviceTypes)
            {
                nodes.Add(new TreeNode(deviceType) { Name = deviceType });
            }
            return nodes;
        }

        /// <summary>
        /// The configuration of an online actuator; the section nodes of its data loggers are
        /// handed out so the caller can give them the reload menu.
        /// </summary>
        public static TreeNode GetOnlineConfigurationNode(Actuator actuator, ConfigurationHierarchy hierarchy, string rootNodeID, out List<TreeNode> dataLoggerSectionNodes)
        {
            OnlineActuatorConfigNodeIdentifier rootIdentifier = new OnlineActuatorConfigNodeIdentifier(actuator, ConfigurationType.OnlineActuator, rootNodeID, hierarchy.ConfigHeadData.NodeID) { IsRootNode = true };
            return GetConfigurationNode(hierarchy, ConfigurationType.OnlineActuator, rootNodeID, rootIdentifier, out dataLoggerSectionNodes);
        }

        public static TreeNode GetOfflineConfigurationNode(ConfigurationHierarchy hierarchy, string rootNodeID)
        {
            List<TreeNode> dataLoggerSectionNodes;
            ConfigNodeIdentifier rootIdentifier = new ConfigNodeIdentifier(ConfigurationType.Offline, rootNodeID, hierarchy.ConfigHeadData.NodeID) { IsRootNode = true };
            return GetConfigurationNode(hierarchy, ConfigurationType.Offline, rootNodeID, rootIdentifier, out dataLoggerSectionNodes);
        }

        /// <summary>
        /// The configuration of a file stored on a BST; the caller hangs the children under the
        /// file's node.
        /// </summary>
        public static TreeNode GetBSTConfigurationNode(BSTFileInfo fileInfo, ConfigurationHierarchy hierarchy, string rootNodeID)
        {
            List<TreeNode> dataLoggerSectionNodes;
            BSTConfigFileIdentifier rootIdentifier = new BSTConfigFileIdentifier(fileInfo, ConfigurationType.BST, rootNodeID, hierarchy.ConfigHeadData.NodeID) { IsRootNode = true };
            return GetConfigurationNode(hierarchy, ConfigurationType.BST, rootNodeID, rootIdentifier, out dataLoggerSectionNodes);
        }

        public static TreeNode GetFirmwareNode(FirmwareDetails firmwareDetails, string nodeText)
        {
            return new TreeNode(nodeText) { Tag = new FirmwareNodeIdentifier(firmwareDetails) };
        }

        /// <summary>
        /// The root node (text of the head configuration node), its configuration nodes at the
        /// depth the hierarchy gives, then one node for the data loggers with a node per section
        /// and a node per data logger.
        /// </summary>
        private static TreeNode GetConfigurationNode(ConfigurationHierarchy hierarchy, ConfigurationType configurationType, string rootNodeID, IAppNodeIdentifier rootIdentifier, out List<TreeNode> dataLoggerSectionNodes)
        {
            TreeNode rootNode = new TreeNode(hierarchy.ConfigHeadData.NodeDisplayName) { Name = rootNodeID, Tag = rootIdentifier };
            AddConfigurationNodes(rootNode, hierarchy.ConfigHeadData.SubConfigData, configurationType, rootNodeID);

            dataLoggerSectionNodes = new List<TreeNode>();
            if (hierarchy.DataLoggerSections != null && hierarchy.DataLoggerSections.Count > 0)
            {
                TreeNode dataLoggersNode = new TreeNode(hierarchy.DataLoggerNodeDisplayName);
                foreach (DataLoggerSection section in hierarchy.DataLoggerSections)
                {
                    TreeNode sectionNode = new TreeNode(section.DisplayName) { Name = section.ID, Tag = new AssetRootNodeIdentifier(section.ID) };
                    foreach (DataLoggerBaseModel dataLogger in section.GetDefinedDataLoggerModels())
                    {
                        DataLoggerIdentifier identifier = new DataLoggerIdentifier(configurationType, rootNodeID, section.ID, dataLogger.DataLogEntry.DataLoggerID);
                        sectionNode.Nodes.Add(new TreeNode(dataLogger.DataLogEntry.DataLoggerDisplayName) { Name = dataLogger.DataLogEntry.DataLoggerID, Tag = identifier });
                    }
                    dataLoggersNode.Nodes.Add(sectionNode);
                    dataLoggerSectionNodes.Add(sectionNode);
                }
                rootNode.Nodes.Add(dataLoggersNode);
            }
            return rootNode;
        }

        private static void AddConfigurationNodes(TreeNode parentNode, ReadOnlyCollection<ConfigData> configDataCollection, ConfigurationType configurationType, string rootNodeID)
        {
            if (configDataCollection == null)
            {
                return;
            }
            foreach (ConfigData configData in configDataCollection)
            {
                TreeNode node = new TreeNode(configData.NodeDisplayName) { Name = configData.NodeID, Tag = new ConfigNodeIdentifier(configurationType, rootNodeID, configData.NodeID) };
                AddConfigurationNodes(node, configData.SubConfigData, configurationType, rootNodeID);
                parentNode.Nodes.Add(node);
            }
        }
    }
}
