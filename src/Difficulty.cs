/// <summary>
/// The gameplay's settings; Ball takes its speed from here.
/// </summary>
public class Difficulty : Singleton<Difficulty>
{
    public float ballSpeed = 5f;
}
