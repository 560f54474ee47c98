namespace Dorrero.InsightII.FirmwareManager
{
    /// <summary>
    /// Members take implicit values in order; reordering them changes those values. CVA is the
    /// actuator with a main board and payload boards; IS, IL and MT are the actuator families the
    /// upload dialog tells apart.
    /// </summary>
    public enum FirmwareDeviceType
	{
		CVA,
		BST,
		BSEM0,
		OTHER,
		IS,
		IL,
		MT
	}
}
