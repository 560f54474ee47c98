/*
 * Holds the per-node settings used at every level of the configuration tree: help ID, required
 * login level, an optional parameter-groups view, an optional extra-display block and an asset
 * reference number. The two Is...Present flags only test those optional parts for null.
 * GetDynamicIndexes passes the request on to the parameter-groups view. When there is no view, it
 * returns an empty read-only list, so callers never get null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    [Serializable]
    public class ConfigurationNode
    {
        internal ConfigurationNode()
        {
        }

        internal ConfigurationNode(string helpID, ParameterGroups paramGroups, LoginLevel loginLevel, ExtraDisplayConfigNode extraDisplay, ushort assetReference)
        {
            this.HelpID = helpID;
            this.Permission = loginLevel;
            this.ParameterGroupsView = paramGroups;
            this.ExtraDisplay = extraDisplay;
            this.AssetReference = assetReference;
        }
        public bool IsExtraDisplayPresent
        {
            get
            {
                return this.ExtraDisplay != null;
            }
        }
        public bool IsConfigurationPresent
        {
            get
            {
                return this.ParameterGroupsView != null;
            }
        }
        public ExtraDisplayConfigNode ExtraDisplay
        {
            get;
            internal set;
        }
        public ParameterGroups ParameterGroupsView
        {
            get;
            internal set;
        }
        public string HelpID
        {
            get;
            internal set;
        }
        public LoginLevel Permission
        {
            get;
            internal set;
        }
        public ushort AssetReference
        {
            get;
            internal set;
        }
        public ReadOnlyCollection<ActuatorIndex> GetDynamicIndexes()
        {
            if (this.ParameterGroupsView == null)
            {
                // A new empty list is built on each call, so a node without configuration still
                // yields a usable, non-null result.
                return new List<ActuatorIndex>().AsReadOnly();
            }
            return this.ParameterGroupsView.GetDynamicIndexes();
        }
    }
}
