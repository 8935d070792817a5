/// <summary>
/// Gives each Input-context component a fixed index, with name and type tables in matching order.
/// Intersection, index 3, reads componentNames[3] "Intersection" and componentTypes[3]
/// IntersectionComponent. TotalComponents must equal the length of both tables.
/// </summary>
public static class InputComponentsLookup {

    public const int Clean = 0;
    public const int Input = 1;
    public const int InputTeardownListener = 2;
    public const int Intersection = 3;
    public const int Teardown = 4;

    public const int TotalComponents = 5;

    public static readonly string[] componentNames = {
        "Clean",
        "Input",
        "InputTeardownListener",
        "Intersection",
        "Teardown"
    };

    public static readonly System.Type[] componentTypes = {
        typeof(CleanComponent),
        typeof(InputComponent),
        typeof(InputTeardownListenerComponent),
        typeof(IntersectionComponent),
        typeof(TeardownComponent)
    };
}
