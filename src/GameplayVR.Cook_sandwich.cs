using static Sandwich_Material;

/// <summary>
/// For Cook_Sandwich
/// </summary>
public enum Sandwich_Material
{
    Bread, Cabbage, Ham, Tomato
}

/// <summary>
/// For Cook_Sandwich
/// </summary>
public enum Sandwich_Props
{
    /// <summary>
    /// The first four line up by value with Sandwich_Material; CHEESE and SOURCE exist only here.
    /// </summary>
    BREAD, CABBAGELEAVES, HAM, TOMATO, CHEESE, SOURCE
}
