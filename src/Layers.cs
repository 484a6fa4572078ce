/// <summary>
/// The user layers that the scenes give their objects.
/// </summary>
public class Layers
{
    public const int Ball = 8;
    public const int Circle = 9;
    public const int Shield = 10;
}
