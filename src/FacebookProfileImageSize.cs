/// <summary>
/// Four profile image sizes; the names are lowercase, so ToString yields lowercase text.
/// </summary>
public enum FacebookProfileImageSize {
	large,
	normal,
	small,
	square
}
