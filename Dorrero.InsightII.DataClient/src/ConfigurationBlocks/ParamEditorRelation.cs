/*
 * Stores a rule that ties a primary parameter reference and a boolean value to an editor action on
 * a target reference of a given target type. The constructor only copies its five arguments into
 * the properties. GenerateCounterRelation derives the opposite rule from an existing one without
 * changing the original.
 */
using System;
using Dorrero.InsightII.Interfaces;

namespace Dorrero.InsightII.DataClient.ConfigurationBlocks
{
    [Serializable]
    public class ParamEditorRelation
    {
        internal ParamEditorRelation()
        {
        }
        internal ParamEditorRelation(string primaryParamReference, string targetReference, bool primaryParamValue, TargetType editorTargetType, EditorAction actionOnTargetSection)
        {
            this.PrimaryParameterReference = primaryParamReference;
            this.TargetReference = targetReference;
            this.EditorTargetType = editorTargetType;
            this.ActionOnTargetSection = actionOnTargetSection;
            this.PrimaryParameterValue = primaryParamValue;
        }
        public string PrimaryParameterReference
        {
            get;
            internal set;
        }
        public string TargetReference
        {
            get;
            internal set;
        }
        public TargetType EditorTargetType
        {
            get;
            internal set;
        }
        public EditorAction ActionOnTargetSection
        {
            get;
            internal set;
        }
        public bool PrimaryParameterValue
        {
            get;
            internal set;
        }
        public ParamEditorRelation GenerateCounterRelation()
        {
            // MemberwiseClone copies all five properties into a new object, so the edits below
            // touch only the copy.
            ParamEditorRelation paramEditorRelation = base.MemberwiseClone() as ParamEditorRelation;
            paramEditorRelation.PrimaryParameterValue = !paramEditorRelation.PrimaryParameterValue;
            // Disable maps to Enable and every other action maps to Disable; for example, value
            // true with Disable becomes value false with Enable.
            paramEditorRelation.ActionOnTargetSection = ((paramEditorRelation.ActionOnTargetSection == EditorAction.Disable) ? EditorAction.Enable : EditorAction.Disable);
            return paramEditorRelation;
        }
    }
}
