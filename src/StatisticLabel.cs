/// <summary>
/// One statistic of the player, as a label shows it: its key and its count.
/// </summary>
public class StatisticLabel
{
    public string _key;
    public int _value;
}
