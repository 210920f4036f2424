/// <summary>
/// Gallery image formats, with PNG 0 as the default.
/// </summary>
public enum IOSGalleryLoadImageFormat {PNG, JPEG}
