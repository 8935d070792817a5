/// <summary>
/// Status of a Fession dart, with Normal as the zero default.
/// </summary>
public enum FissionDartStatus 
{
    Normal,
    Fission,
    Recovery,
}
