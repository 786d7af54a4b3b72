/// <summary>
/// Plate constants imported by blender_switch (using static).
/// </summary>
public static class PlateData
{
}
