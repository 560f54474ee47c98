/*
 * Declares an internal contract through which an object reports its AppNodeType as a read-only
 * value.
 */
namespace Dorrero.InsightII.PresentationLayer.InsightIIApp {
    internal interface IAppNodeIdentifier {
        AppNodeType NodeType { get; }
    }
}
