/// <summary>
/// The dog chosen in the dog shop, 0 to 3; dogsactive shows that one.
/// </summary>
public class gameplay
{
    public static int count;
}
