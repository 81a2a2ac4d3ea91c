/// <summary>
/// Saved as an int; CityData loads an unsaved city as 1, so available is 1.
/// </summary>
public enum CityCaptureProgress
{
    available = 1,
    processing = 2,
    captured = 3,
    done = 4
}
