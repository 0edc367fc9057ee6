/// <summary>
/// Pairs an integer seed with a seed name in private fields.
/// </summary>
public class LevelSeedInfo
{
    private int seed;
    private string seed_name;
}
