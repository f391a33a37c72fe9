/// <summary>
/// Byte-sized authentication kinds 0 to 2, with None set to 255.
/// </summary>
public enum CustomAuthenticationType : byte
{
	Custom,
	Steam,
	Facebook,
	None = 255
}
