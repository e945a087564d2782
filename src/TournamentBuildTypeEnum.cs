/// <summary>
/// Whether this build runs the tournament: only TOURNAMENT shows the tournament's status pieces.
/// </summary>
public enum TournamentBuildTypeEnum
{
    NoTournament,
    TOURNAMENT
}
