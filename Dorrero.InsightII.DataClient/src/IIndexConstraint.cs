using Dorrero.InsightII.Utilities;
using System;


namespace Dorrero.InsightII.DataClient
{
    /// <summary>
    /// This enum lists the different index constraint type that are defined in the parameter descriptor.
    /// </summary>
    public enum IndexConstraintType
    {
        /// <summary>
        /// Each value names the kind of value an index may take. Code may depend on the order of
        /// these members, so add new ones at the end.
        /// </summary>
        IntRange, 
        UIntRange, 
        String, 
        Boolean, 
        HexString
    }

    /// <summary>
    /// This interface is used to define all the Index Constraint objects in the parameter descriptor.
    /// </summary>
    public interface IIndexConstraint
    {
        /// <summary>
        /// This property holds the Constraint type.
        /// </summary>
        IndexConstraintType ConstraintType
        {
            get;
        }
        
    }
}
