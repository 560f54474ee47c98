/*
 * Culture choices, with DEFAULT as the first value, 0, before the named cultures.
 */
namespace Dorrero.InsightII.Interfaces
{ 
    public enum CultureType
    {
        DEFAULT,
        EN_US,
        DE,
        FR,
    }
}
