namespace OrboxC.Core.Entities
{
    /// <summary>
    /// One step of the orb's path in cells. TravelLeft starts at TravelTime, in seconds, and the
    /// player counts it down.
    /// </summary>
    public class WayPoint
    {
        public float FromX { get; set; }
        public float FromY { get; set; }
        public float ToX { get; set; }
        public float ToY { get; set; }
        public float TravelTime { get; set; }
        public float TravelLeft { get; set; }
    }
}
