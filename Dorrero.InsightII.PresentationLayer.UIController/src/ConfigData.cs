/*
 * One node of a configuration tree, with a display name and ID.
 */
using System.Collections.ObjectModel;

namespace Dorrero.InsightII.PresentationLayer.UIController
{
	public class ConfigData
	{	
		#region Public Properties
		public string NodeDisplayName {
			get;
			internal set;
		}
		
		public string NodeID {
			get;
			internal set;
		}
		
		/// <summary>
		/// Children are ConfigData too, which lets the tree nest to any depth.
		/// </summary>
		public ReadOnlyCollection<ConfigData> SubConfigData {
			get;
			internal set;
		}
		
		#endregion
	}
}
