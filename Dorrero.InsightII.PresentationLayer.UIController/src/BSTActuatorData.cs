/*
 * Pairs an actuator type string with a read-only list of configuration hierarchies, both exposed
 * as plain settable properties.
 */
namespace Dorrero.InsightII.PresentationLayer.UIController
{
	using System.Collections.ObjectModel;

	public class BSTActuatorData
	{	
		#region Public Properties
		public string ActuatorType {
			get
			{
				return actuatorType;
			}
			set
			{
				actuatorType = value;
			}
		}
		
		public ReadOnlyCollection<ConfigurationHierarchy> ConfigHierarchies {
			get
			{
				return configHierarchies;
			}
			set
			{
				configHierarchies = value;
			}
		}
		#endregion
		
		#region Member Vars
		string actuatorType = string.Empty;
		/// <summary>
		/// Unlike the type, which starts empty, this list stays null until assigned.
		/// </summary>
		ReadOnlyCollection<ConfigurationHierarchy> configHierarchies;
		#endregion
	}
}
