/// <summary>
/// Higher values mean higher quality, so Low &lt; Medium &lt; High holds as integers.
/// </summary>
public enum WaterQuality {
    /// <summary>
    /// The highest possible water quality.
    /// </summary>
    High = 2,
    /// <summary>
    /// The medium supported water quality setting.
    /// </summary>
    Medium = 1,
    /// <summary>
    /// The lowest supported water quality setting.
    /// </summary>
    Low = 0
}
