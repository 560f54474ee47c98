using System;
using System.Collections.ObjectModel;
using Dorrero.InsightII.DataClient.ParamDefinition;
using Dorrero.InsightII.Interfaces;
using Dorrero.InsightII.UIBuilder.Utilities;

namespace Dorrero.InsightII.UIBuilder.ExtraDisplayObjects
{
    /// <summary>
    /// Encapsulation of an interrupter object. Interrupter needs some extra bits for it to function.
    /// </summary>
    internal class InterrupterObject : IIndexDataObserver
    {
        #region Private data members

        /// <summary>
        /// _closingRangeMin - min range for the closing position
        /// </summary>
        private int _closingRangeMin;

        /// <summary>
        /// _closingRangeMax - max range for the closing position
        /// </summary>
        private int _closingRangeMax;

        /// <summary>
        /// _openingRangeMin - min range for the opening position
        /// </summary>
        private int _openingRangeMin;

        /// <summary>
        /// _openingRangeMax - max range for the opening position
        /// </summary>
        private int _openingRangeMax;

        /// <summary>
        /// _openingValue - value
        /// </summary>
        private int _openingValue;

        /// <summary>
        /// _closingValue - value
        /// </summary>
        private int _closingValue;

        /// <summary>
        /// _isStartOpen - whats in this member isnt a param value
        /// </summary>
        private bool _isStartOpen;

        /// <summary>
        /// _interrupterDirectionIndicatorParameter - Represents the interrupter direction indicator parameter
        /// </summary>
        private Parameter _interrupterDirectionIndicatorParameter;

        /// <summary>
        /// _closingPositionParameter - Represents the parameter that indicates the closing position.
        /// </summary>
        private Parameter _closingPositionParameter;

        /// <summary>
        /// _openingPositionParameter - Represents the parameter that indicates the opening position.
        /// </summary>
        private Parameter _openingPositionParameter;

        /// <summary>
        /// _onTimeIndicatorParameter- Represents the parameter that indicates the on time.
        /// </summary>
        private Parameter _onTimeIndicatorParameter;

        /// <summary>
        /// _offTimeIndicatorParameter - Represents the parameter that indicates the off time.
        /// </summary>
        private Parameter _offTimeIndicatorParameter;

        /// <summary>
        /// _syncRoot - object used for synchronization
        /// </summary>
        private readonly object _syncRoot = new object();
        #endregion Private data members

        #region Constructor

        /// <summary>
        /// Constructor for the Interrupter Object 
        /// </summary>
        /// <param name="startStopIndicatorParameter">Direction indicator parameter</param>
        /// <param name="closingPositionParameter">closing position parameter</param>
        /// <param name="openingPositionParameter">openning position parameter</param>
        /// <param name="onTimeIndicatorParameter">On time parameter</param>
        /// <param name="offTimeIndicatorParameter">Off time time parameter</param>
        public InterrupterObject(Parameter startStopIndicatorParameter,
                                 Parameter closingPositionParameter,
                                 Parameter openingPositionParameter,
                                 Parameter onTimeIndicatorParameter,
                                 Parameter offTimeIndicatorParameter)
        {
            // The constructor expects the order checked by ValidateParameters: direction, closing,
            // opening, on time, off time.
            _interrupterDirectionIndicatorParameter = startStopIndicatorParameter;
            _closingPositionParameter = closingPositionParameter;
            _openingPositionParameter = openingPositionParameter;
            _onTimeIndicatorParameter = onTimeIndicatorParameter;
            _offTimeIndicatorParameter = offTimeIndicatorParameter;

            long min = 0;
            long max = 0;
            float? scalingFactor = null;
            
            // Start direction is read straight from the boolean parameter value. It is never
            // scaled.
            _isStartOpen = Convert.ToBoolean(_interrupterDirectionIndicatorParameter.Value);

            // if any of the two parameters are int32 or uint32, then we need to trim the down for the sake of the slider
            // control. Because slider takes in only int values.
            if (IntegerParameterUtility.GetIntegerRangeForSlider(_closingPositionParameter, out min, out max, out scalingFactor))
            {
                // The value and both limits are divided by the same factor, so they stay on one
                // scale. For example, max 4294967295 with factor 0.5 becomes 8589934590, which is
                // outside int range, so Convert.ToInt32 throws.
                _closingValue = Convert.ToInt32(Convert.ToSingle(_closingPositionParameter.Value) / scalingFactor.Value);
                // ensure that we dont swap the min for max where we have negative values at play.
                _closingRangeMin = Convert.ToInt32(min / scalingFactor.Value);
                _closingRangeMax = Convert.ToInt32(max / scalingFactor.Value);
            }
            else
            {
                // When no scaling is needed, the raw constraint limits are used as they are.
                _closingValue = Convert.ToInt32(_closingPositionParameter.Value);
                _closingRangeMin = Convert.ToInt32(min);
                _closingRangeMax = Convert.ToInt32(max);
            }

            // Reset before the opening parameter is read, so values left from the closing
            // calculation are not carried over.
            min = 0;
            max = 0;
            scalingFactor = null;
            if (IntegerParameterUtility.GetIntegerRangeForSlider(_openingPositionParameter, out min, out max, out scalingFactor))
            {
                _openingValue = Convert.ToInt32(Convert.ToSingle(_openingPositionParameter.Value) / scalingFactor.Value);
                _openingRangeMin = Convert.ToInt32(min / scalingFactor.Value);
                _openingRangeMax = Convert.ToInt32(max / scalingFactor.Value);
            }
            else
            {
                _openingValue = Convert.ToInt32(_openingPositionParameter.Value);
                _openingRangeMin = Convert.ToInt32(min);
                _openingRangeMax = Convert.ToInt32(max);
            }
            
            // add observers for parameter value change
            AddReferences(_openingPositionParameter);
            AddReferences(_closingPositionParameter);
            AddReferences(_interrupterDirectionIndicatorParameter);
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Sync root object that can be used for syncronization if required
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return _syncRoot;
            }
        }

        /// <summary>
        /// Property to check if the Start postion is open.
        /// </summary>
        public bool IsStartOpen
        {
            get
            {
                return _isStartOpen;
            }
        }

        /// <summary>
        /// Closing position min value
        /// </summary>
        public int ClosingRangeMin
        {
            get
            {
                return _closingRangeMin; 
            }
        }

        /// <summary>
        /// Closing position max value
        /// </summary>
        public int ClosingRangeMax
        {
            get
            {
                return _closingRangeMax;
            }
        }

        /// <summary>
        /// Openning position min value
        /// </summary>
        public int OpeningRangeMin
        {
            get
            {
                return _openingRangeMin;
            }
        }

        /// <summary>
        /// Openning position max value
        /// </summary>
        public int OpeningRangeMax
        {
            get
            {
                return _openingRangeMax;
            }
        }

        /// <summary>
        /// Current value opening value
        /// </summary>
        public int OpeningValue
        {
            get
            {
                return _openingValue;
            }
        }

        /// <summary>
        /// Current value closing value
        /// </summary>
        public int ClosingValue
        {
            get
            {
                return _closingValue; 
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Method that calculates and returns the speed as is present in the current data.
        /// </summary>
        /// <returns>Calculated speed ranging from -100 to 100</returns>
        public double CalculateSpeed()
        {
            float onTimeValue = Convert.ToSingle(_onTimeIndicatorParameter.Value);
            float offTimeValue = Convert.ToSingle(_offTimeIndicatorParameter.Value);
            // Speed is the on-time share of a full cycle as a percentage, rounded to one decimal.
            // For example, on 3 and off 1 give 75.0. If both times are 0, the float division gives
            // NaN.
            double calculatedSpeed = Math.Round((onTimeValue / (onTimeValue + offTimeValue)) * 100, 1);

            return calculatedSpeed;
        }

        /// <summary>
        /// Is the passed parameter of type integer expected for this object to exist.
        /// </summary>
        /// <param name="parameter">Parameter to be checked.</param>
        /// <returns>True if integer type and false otherwise.</returns>
        private static bool IsIntegerType(Parameter parameter)
        {
            // Only integer types up to 32 bits are accepted. 64-bit and floating types make
            // validation fail.
            return (parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedByte ||
                    parameter.IndexReference.IndexDataType == DataTypeDefinition.Byte ||
                    parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedShort ||
                    parameter.IndexReference.IndexDataType == DataTypeDefinition.Short ||
                    parameter.IndexReference.IndexDataType == DataTypeDefinition.UnSignedInteger ||
                    parameter.IndexReference.IndexDataType == DataTypeDefinition.Integer);
        }

        /// <summary>
        /// AddReferences to the parameter that will help notify the changes.
        /// </summary>
        /// <param name="parameter">parameter to watch out for.</param>
        private void AddReferences(Parameter parameter)
        {
            // when units toggle
            parameter.OnUnitSystemValueToggle += new EventHandler(Parameter_OnUnitSystemValueToggle);
            // when value changes
            parameter.IndexReference.AddObserver(this);
        }

        /// <summary>
        /// Method that deals with parameter unit system toggle
        /// </summary>
        /// <param name="sender">Parameter that initiated this unit system toggle event.</param>
        /// <param name="e">Event arguments</param>
        private void Parameter_OnUnitSystemValueToggle(object sender, EventArgs e)
        {
            // Only a position parameter's range is recalculated on a unit toggle. A toggle on the
            // direction parameter changes nothing here.
            lock (SyncRoot)
            {
                // The sender is expected to be a Parameter. Any other sender is null here and
                // fails on the next line.
                Parameter parameter = sender as Parameter;
                // rerun the range calculations based on the type of the parameter
                if (parameter.ParameterID == _closingPositionParameter.ParameterID)
                {
                    long min = 0;
                    long max = 0;
                    float? scalingFactor = null;

                    if (IntegerParameterUtility.GetIntegerRangeForSlider(_closingPositionParameter, out min, out max, out scalingFactor))
                    {
                        _closingValue = Convert.ToInt32(Convert.ToSingle(_closingPositionParameter.Value) / scalingFactor.Value);
                        _closingRangeMin = Convert.ToInt32(min / scalingFactor.Value);
                        _closingRangeMax = Convert.ToInt32(max / scalingFactor.Value);
                    }
                    else
                    {
                        _closingValue = Convert.ToInt32(_closingPositionParameter.Value);
                        _closingRangeMin = Convert.ToInt32(min);
                        _closingRangeMax = Convert.ToInt32(max);
                    }
                }
                else if (parameter.ParameterID == _openingPositionParameter.ParameterID)
                {
                    long min = 0;
                    long max = 0;
                    float? scalingFactor = null;

                    if (IntegerParameterUtility.GetIntegerRangeForSlider(_openingPositionParameter, out min, out max, out scalingFactor))
                    {
                        _openingValue = Convert.ToInt32(Convert.ToSingle(_openingPositionParameter.Value) / scalingFactor.Value);
                        _openingRangeMin = Convert.ToInt32(min / scalingFactor.Value);
                        _openingRangeMax = Convert.ToInt32(max / scalingFactor.Value);
                    }
                    else
                    {
                        _openingValue = Convert.ToInt32(_openingPositionParameter.Value);
                        _openingRangeMin = Convert.ToInt32(min);
                        _openingRangeMax = Convert.ToInt32(max);
                    }
                }
            }
        }

        /// <summary>
        /// ValidateParameters - Ways in which the dde can be invoked has to be vetted before it can be operational. A lot of dynamic behavior is involved in the use of this object.
        /// </summary>
        /// <param name="readOnlyCollection">List of extra parameter list passed in from xml. This is the entire list that corresponds to the this control.</param>
        /// <param name="errorMsgIfAny">Expected to be set with the error message if there are any validation errors</param>
        /// <returns>Status on the validation - true if no validation issues found and false otherwise.</returns>
        public static bool ValidateParameters(ReadOnlyCollection<Parameter> readOnlyCollection, out string errorMsgIfAny)
        {
            // The message stays empty when validation passes.
            errorMsgIfAny = string.Empty;
            // There has to be 5 parameters. They have to be of the specified type. The constructor build the logic on top of it.
            // Order of arguments - Start/stop indicator, close position, open position, on time and off time.
            if (readOnlyCollection.Count != 5)
            {
                errorMsgIfAny =
                        "Invalid extra display parameters encountered. No of parameters that the extra display control expects is 5.";
                return false;
            }

            // Index 0 must be the boolean direction flag. Indexes 1 to 4 must be integer types, in
            // the order the constructor reads them.
            Parameter tempParam = readOnlyCollection[0];
            if (tempParam.IndexReference.IndexDataType != DataTypeDefinition.Boolean)
            {
                errorMsgIfAny = string.Format("Invalid extra display parameter : {0} encountered. The first parameter to indicate interrupter time direction should always be a boolean.",
                                            tempParam.ParameterID);
                return false;
            }
            for (int i = 1; i < readOnlyCollection.Count; i++)
            {
                tempParam = readOnlyCollection[i];
                if (!IsIntegerType(tempParam))
                {
                    errorMsgIfAny = string.Format(
                            "Invalid extra display parameter : {0} encountered. Expected parameter should refer an integer type.",
                            tempParam.ParameterID);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Implementation of IIndexDataObserver

        /// <summary>
        /// Called by the indexdata object when notifying all observers on the change in the index value.
        /// </summary>
        /// <param name="indexName">indexName that got changed.</param>
        /// <param name="indexID"> IndexId of the index that got changed.</param>
        /// <param name="objectID">objectID for which i got the index value altered</param>
        /// <param name="newValue">New value.</param>
        public void OnIndexValueChanged(string indexName, byte indexID, ushort objectID, object newValue)
        {
            // Shares the lock with the unit toggle handler, so value and range updates do not
            // interleave.
            lock (SyncRoot)
            {
                if (indexName == _interrupterDirectionIndicatorParameter.IndexReference.Name)
                {
                    _isStartOpen = Convert.ToBoolean(_interrupterDirectionIndicatorParameter.Value);
                }
                else if(indexName == _openingPositionParameter.IndexReference.Name)
                {
                    // Value updates here apply the scaling factor, like the constructor and the
                    // toggle handler, so the value stays on the same scale as its range.
                    long min;
                    long max;
                    float? scalingFactor;
                    _openingValue = IntegerParameterUtility.GetIntegerRangeForSlider(_openingPositionParameter, out min, out max, out scalingFactor)
                        ? Convert.ToInt32(Convert.ToSingle(_openingPositionParameter.Value) / scalingFactor.Value)
                        : Convert.ToInt32(_openingPositionParameter.Value);
                }
                else if (indexName == _closingPositionParameter.IndexReference.Name)
                {
                    long min;
                    long max;
                    float? scalingFactor;
                    _closingValue = IntegerParameterUtility.GetIntegerRangeForSlider(_closingPositionParameter, out min, out max, out scalingFactor)
                        ? Convert.ToInt32(Convert.ToSingle(_closingPositionParameter.Value) / scalingFactor.Value)
                        : Convert.ToInt32(_closingPositionParameter.Value);
                }
            }
        }
        #endregion
    }
}
