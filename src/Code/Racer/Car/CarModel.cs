using System;

namespace Code.Racer.Car
{
    [Serializable]
    public class CarModel
    {
        /// <summary>
        /// The names are the cars' names shown to the player.
        /// </summary>
        public enum ModelId
        {
            Hatchback,
            Coupe,
            Roadster,
            Rally,
            Muscle,
            Tourer,
            Prototype,
            Hypercar
        }

        public ModelId id;
    }
}
