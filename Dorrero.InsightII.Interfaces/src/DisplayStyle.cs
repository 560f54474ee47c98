/*
 * Two display styles, Popup at 0 and Docked at 1.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum DisplayStyle {Popup,Docked};
}
