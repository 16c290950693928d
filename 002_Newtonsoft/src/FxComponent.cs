/*
 * On destruction, tells FxController about this component when a controller instance still exists.
 */
using UnityEngine;

public class FxComponent : MonoBehaviour
{
    void OnDestroy()
    {
        FxController controller = FxController.Instance;
        if (controller != null)
        {
            FxController.Instance.OnFxComponentDestroyed(this);
        }
    }
}
