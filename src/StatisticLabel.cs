/// <summary>
/// One statistic of the player, as a label shows it: its count.
/// </summary>
public class StatisticLabel
{
    public int _value;
}
