/*
 * Shows one car model at a time: each ChangeModel destroys the previous instance, if any, and
 * spawns the new prefab as a child at the local origin.
 */
using UnityEngine;

namespace Code.Racer.UI {
    public class CarPreview : MonoBehaviour {
        const int modelScaleMultiplier = 60;
        private GameObject carModel;

        public void ChangeModel (GameObject newModel) {
            HidePreviousModel(carModel);
            DisplayNewModel(newModel);
        }

        private void DisplayNewModel(GameObject newModel) {
            this.carModel = Instantiate(newModel, this.transform);
            // The prefab's own scale is replaced, not multiplied: every axis becomes 60.
            carModel.transform.localScale = modelScaleMultiplier * Vector3.one;
            carModel.transform.localPosition = Vector3.zero;
        }

        void HidePreviousModel(GameObject model) {
            if(model != null){
                Debug.Log("Hiding current model");
                Destroy(model);
            }
        }
    }
}
