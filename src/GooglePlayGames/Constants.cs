/// <summary>
/// Holds ten achievement IDs and two leaderboard IDs as string constants. Each value is the
/// constant's name in upper case followed by "_ID". Because they are const, callers take the values
/// in at compile time, so a changed value only reaches callers once they are rebuilt.
/// </summary>
public static class GooglePlayGamesConstants
{
    public const string achievement_risky_behaviour = "ACHIEVEMENT_RISKY_BEHAVIOUR_ID";
    public const string achievement_the_chosen_one = "ACHIEVEMENT_THE_CHOSEN_ONE_ID";
    public const string achievement_initiation = "ACHIEVEMENT_INITIATION_ID";
    public const string achievement_loyalist = "ACHIEVEMENT_LOYALIST_ID";
    public const string achievement_unstoppable = "ACHIEVEMENT_UNSTOPPABLE_ID";
    public const string leaderboard_most_multiplayer_matches_won = "LEADERBOARD_MOST_MULTIPLAYER_MATCHES_WON_ID";
    public const string achievement_clean_sweep = "ACHIEVEMENT_CLEAN_SWEEP_ID";
    public const string achievement_immortality = "ACHIEVEMENT_IMMORTALITY_ID";
    public const string leaderboard_most_single_player_matches_won = "LEADERBOARD_MOST_SINGLE_PLAYER_MATCHES_WON_ID";
    public const string achievement_khanuck = "ACHIEVEMENT_KHANUCK_ID";
    public const string achievement_double = "ACHIEVEMENT_DOUBLE_ID";
    public const string achievement_thunee = "ACHIEVEMENT_THUNEE_ID";
}
