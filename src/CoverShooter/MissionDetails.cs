namespace CoverShooter
{
    /// <summary>
    /// One mission as the level page shows it: number, coin reward and the typed description.
    /// </summary>
    [System.Serializable]
    public class MissionDetails
    {
        public int levelno;
        public int rewardamt;
        public string mission_description;
    }
}
