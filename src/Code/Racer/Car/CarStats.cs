namespace Code.Racer.Car
{
    /// <summary>
    /// A car's stats as shown on the stat bars, each from 0 to 1.
    /// </summary>
    public class CarStats
    {
        public float acceleration;
        public float handling;
        public float speed;
    }
}
