/*
 * Marker shapes, None at 0 through Asterisk at 6.
 */
namespace Dorrero.InsightII.Interfaces
{
    public enum MarkerStyle { None = 0, Square, Circle, Diamond, Triangle, Cross, Asterisk };
}
