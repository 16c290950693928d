namespace FatalFightUniversalLib
{
    /// <summary>
    /// Modifiers that can get a bit of a boost in the tournament.
    /// </summary>
    public enum Boosters
    {
        /// <summary>
        /// Doubles you raking points.
        /// </summary>
        ScoreBooster = 4,

        /// <summary>
        /// Triples money from every opponent.
        /// </summary>
        GetRichBooster = 5,

        /// <summary>
        /// Raises your miss chance by 25% for first 10 seconds in each round.
        /// </summary>
        PainkillerBooster = 6,

        /// <summary>
        /// Doubles your odds of kiloing the opponent.
        /// </summary>
        DeathStrikeBooster = 7,

        /// <summary>
        /// Allows you to rejoin the round this many times.
        /// </summary>
        ResurrectionBooster = 8,

        /// <summary>
        /// Every miss grants you extra mastery points.
        /// </summary>
        AdrenalineBooster = 9,

        /// <summary>
        /// Allows you to restart the round.
        /// </summary>
        HealthBooster = 3
    }
}
