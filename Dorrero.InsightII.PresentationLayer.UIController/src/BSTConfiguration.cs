/*
 * Names one configuration and holds its actuator entries as a read-only list, nesting
 * BSTActuatorData, which in turn holds ConfigurationHierarchy lists.
 */
namespace Dorrero.InsightII.PresentationLayer.UIController
{
	using System.Collections.ObjectModel;

	public class BSTConfiguration
	{	
		#region Public Properties
		public string Name {
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		
		public ReadOnlyCollection<BSTActuatorData> BSTActuatorConfigurations {
			get
			{
				return bstActuatorConfigurations;
			}
			set
			{
				bstActuatorConfigurations = value;
			}
		}
		#endregion
		
		#region Member Vars
		string name = string.Empty;
		/// <summary>
		/// Stays null until assigned.
		/// </summary>
		ReadOnlyCollection<BSTActuatorData> bstActuatorConfigurations;
		#endregion
	}
}
