/*
 * Ties a configuration tree's head node to a data logger display name, its sections and a
 * configuration model; only the model can be set outside this assembly.
 */
using Dorrero.InsightII.DataClient.Models;
using System.Collections.ObjectModel;

namespace Dorrero.InsightII.PresentationLayer.UIController
{
	public class ConfigurationHierarchy
	{	
		#region Public Properties
		public ConfigData ConfigHeadData {
			get;
			internal set;
		}
		
		public string DataLoggerNodeDisplayName {
			get;
			internal set;
		}
		
		public ReadOnlyCollection<DataLoggerSection> DataLoggerSections {
			get;
			internal set;
		}
		
		public ConfigurationModel ConfigurationModel {
			get;
			set;
		}
		#endregion
	}
}
