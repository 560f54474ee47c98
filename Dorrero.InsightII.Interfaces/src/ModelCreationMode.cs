namespace Dorrero.InsightII.Interfaces
{
    /// <summary>
    /// Offline is 0, so it is the default mode.
    /// </summary>
    public enum ModelCreationMode
    {
        Offline = 0,
        Online,
        BST,
        // No model (a view without one, an empty query).
        None
    }
}
