/// <summary>
/// Holds a global tournament build mode that stays NoTournament until code assigns another value.
/// </summary>
public static class TournamentBuildType
{
    public static TournamentBuildTypeEnum Type = TournamentBuildTypeEnum.NoTournament;
}
