/// <summary>
/// Holds the X and Y position and the Z rotation for one card slot, as produced by the positions
/// calculator.
/// </summary>
public struct CardsSettings
{
	public float XPosition { get; set; }
	public float YPosition { get; set; }
	public float ZRotation { get; set; }

	public CardsSettings(float xPosition, float yPosition, float zRotation)
	{
		XPosition = xPosition;
		YPosition = yPosition;
		ZRotation = zRotation;
	}
}
