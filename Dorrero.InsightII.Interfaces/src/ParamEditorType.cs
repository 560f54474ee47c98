/*
 * Editor controls a value can be shown with, TextBox at 0 through StaticText at 8.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum ParamEditorType
    {
        TextBox,
	    ComboBox,
        CheckBox,
  	    RadioGroup,
    	Slider,
    	SliderWithTextBox,
        SliderWithReadOnlyTextBox,
        NumericTextBox,
        StaticText
    }
}
