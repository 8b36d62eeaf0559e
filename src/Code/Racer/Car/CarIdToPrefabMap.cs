using UnityEngine;

namespace Code.Racer.Car
{
    /// <summary>
    /// Holds the racing car prefabs, one for each model id, in ModelId order.
    /// </summary>
    public class CarIdToPrefabMap : MonoBehaviour
    {
        public GameObject[] prefabs;

        public GameObject GetModelById(CarModel.ModelId id)
        {
            return prefabs[(int)id];
        }
    }
}
