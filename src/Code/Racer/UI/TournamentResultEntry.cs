namespace Code.Racer.UI
{
    /// <summary>
    /// One line of the championship standings.
    /// </summary>
    public struct TournamentResultEntry
    {
        public string name;
        public int score;
        public int position;
    }
}
