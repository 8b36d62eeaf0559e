/*
 * Connector for the loading screen, exposing only the logo image.
 */
using Common.Managers.States.UI;
using UnityEngine.UI;

namespace States{
public class LoadingStateConnector: UIConnector{
    public Image logoImage;
}
}
