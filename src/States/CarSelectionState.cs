/*
 * UI state for the car selection menu, which may show a banner. StartState caches the connector's
 * GameObject and its CarSelection component. Freezing hides that GameObject, and unfreezing shows
 * it again and asks CarSelection to refresh what it displays. The connector only exposes the
 * screen's buttons and texts.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Racer.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States{
public class CarSelectionState: BaseUIState<CarSelectionStateConnector>{    
    protected override bool canShowBanner {
        get { 
            return true; 
        }
    }
    GameObject carSelectionMenu;
    CarSelection carSelection;

    public override void StartState(StartParameter parameter){
        base.StartState(parameter);
        carSelectionMenu = this.connector.gameObject;
        carSelection = this.connector.GetComponent<CarSelection>();
    }
    public override void FreezeState() {
        Debug.Log("CarSelection state frozen" );
        // Unity's object test is false both before StartState has run and after the GameObject is
        // destroyed.
        if(carSelectionMenu){
            carSelectionMenu.SetActive(false);
        }
    }

    public override void UnfreezeState() {
        Debug.Log("CarSelection state unfreezed" );
        if(carSelectionMenu){
            carSelectionMenu.SetActive(true);
            carSelection.UpdateDisplayedData();
        }
    }
}

public class CarSelectionStateConnector: UIConnector{
    public Button trackSelectionButton;
    public Button upgradesButton;
    public Image overlay;
    public CashDisplay cash;
    public Text carNameText;
    public Button buyCarButton;
    public Text buyButtonText;
    public Text requiredStarsText;
}
}
