namespace Dorrero.InsightII.FirmwareManager
{
    /// <summary>
    /// Members take implicit values 0 to 3; reordering them changes those values.
    /// </summary>
    public enum FirmwareDeviceType
	{
		CVA,
		BST,
		BSEM0,
		OTHER
	}
}
