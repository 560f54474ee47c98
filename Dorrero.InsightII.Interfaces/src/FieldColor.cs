/*
 * Sixteen colour names in alphabetical order, Aqua at 0 to Yellow at 15.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum FieldColor { Aqua, Blue, DarkBlue, Green, GreenYellow, LemonChiffon, LightBlue, LightGreen, Lime, Purple, Red, SkyBlue, Teal, Violet, White, Yellow };
}
