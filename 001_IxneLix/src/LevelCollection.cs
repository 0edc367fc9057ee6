/// <summary>
/// Pairs a chip id with a number in two private integer fields.
/// </summary>
public class LevelCollection
{
    private int chip_id;
    private int number;
}
