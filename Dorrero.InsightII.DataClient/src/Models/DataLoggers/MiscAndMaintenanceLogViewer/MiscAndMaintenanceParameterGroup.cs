using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dorrero.InsightII.Utilities;
using Dorrero.InsightII.Interfaces;





namespace Dorrero.InsightII.DataClient.Models.DataLoggers.MiscAndMaintenanceLogViewer
{
	/// <summary>
	/// Represents the group of parameters being displayed in Misc and Maintenance Log viewer.
	/// </summary>
	[Serializable]
	public class MiscAndMaintenanceParameterGroup : IEnumerable<MiscAndMaintenanceParameter>
	{
		/// <summary>
		/// Holds a copy of the constructor's collection, so later changes to the caller's
		/// collection do not show in this group.
		/// </summary>
		ReadOnlyCollection<MiscAndMaintenanceParameter> _parameterList = null;

		[NonSerialized]
		Dictionary<string, MiscAndMaintenanceParameter> _parameterIDMap = new Dictionary<string, MiscAndMaintenanceParameter>();

		readonly object _syncRoot = new object();

		internal MiscAndMaintenanceParameterGroup()
		{
		}

		/// <summary>
		/// Copies paramCollection into a new list; a null collection throws from the List
		/// constructor.
		/// </summary>
		internal MiscAndMaintenanceParameterGroup(string parameterGroupID, string paramGroupName, ICollection<MiscAndMaintenanceParameter> paramCollection)
		{
			this.ParameterGroupID = parameterGroupID;
			this.DisplayName = paramGroupName;
			
			this._parameterList = new ReadOnlyCollection<MiscAndMaintenanceParameter>(
				new List<MiscAndMaintenanceParameter>(paramCollection)
				);
		}

		/// <summary>
		/// Gets the MiscAndMaintenanceParameter from the ParameterGroup.
		/// </summary>
		/// <param name="parameterID"> Unique identifier of the parameter </param>
		public MiscAndMaintenanceParameter this[string parameterID]
		{
			// Returns null when the ID is not in the map instead of throwing; a null parameterID
			// throws from Dictionary.TryGetValue.
			get
			{
				LogWriter.Write(LogWriter.Level.LogArgsAndReturnValue, "Enter ParameterGroup[parameter id].");

				MiscAndMaintenanceParameter parameter = null;

				this._parameterIDMap.TryGetValue(parameterID, out parameter);

				LogWriter.Write(LogWriter.Level.LogArgsAndReturnValue, "Exit ParameterGroup[parameter id].");

				return parameter;
			}
		}

		/// <summary>
		/// Gets the Unique parameter the group of parameters
		/// </summary>
		public string ParameterGroupID { get; internal set; }

		/// <summary>
		/// Gets the Display Name of the group of parameters
		/// </summary>
		public string DisplayName { get; internal set; }

		/// <summary>
		/// Gets the Login Level.
		/// </summary>
		public LoginLevel Permission { get; internal set; }

		/// <summary>
		/// Gets the collection of parameters to be displayed under the group.
		/// </summary>
		public ReadOnlyCollection<MiscAndMaintenanceParameter> ParameterCollection
		{
			get
			{
				// The lock only covers reading the field; callers use the returned collection
				// outside it.
				lock (this._syncRoot)
				{
					return this._parameterList;
				}
			}
		}
		#region IEnumerable<Parameter> Members
		/// <summary>
		/// Gets the enumerator on the Param Groups.
		/// </summary>
		public IEnumerator<MiscAndMaintenanceParameter> GetEnumerator()
		{
			// The enumerator is handed out after the lock is released, so the iteration itself is
			// not under the lock.
			lock (this._syncRoot)
			{
				return this._parameterList.GetEnumerator();
			}
		}
		#endregion

		#region IEnumerable Members
		/// <summary>
		/// Gets the enumerator on the Param Groups.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			lock (this._syncRoot)
			{
				return this._parameterList.GetEnumerator();
			}
		}
		#endregion
	}

}
