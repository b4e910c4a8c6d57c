namespace CoverShooter
{
    /// <summary>
    /// A gun as the armory shows it. range, accuracy and stability are the x scales of their bars.
    /// </summary>
    [System.Serializable]
    public class Guns
    {
        public string name;
        public string description;
        public int cost;
        public float range;
        public float accuracy;
        public float stability;
        public string damagep1;
        public string damagep2;
        public int watchVideosToUnlock;
    }

    [System.Serializable]
    public class Launchers
    {
        public string name;
        public string description;
        public int cost;
    }

    [System.Serializable]
    public class Jackets
    {
        public string name;
        public string description;
        public int cost;
    }

    [System.Serializable]
    public class HealthBars
    {
        public string name;
        public string description;
        public int cost;
    }
}
