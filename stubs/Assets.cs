// Stand-ins for the third-party assets that the game's scripts use (a vehicle physics kit, an AI
// companion, an on-screen touch stick and a UI tween), not the assets themselves: only the
// members that the scripts call, holding the state that the scripts set.
using UnityEngine;

namespace EVP {

    public class VehicleCameraController : MonoBehaviour {
        public Transform target;
        public Transform targetFixedPosition;
    }

    /// <summary>Enabled while the player drives the car.</summary>
    public class VehicleStandardInput : MonoBehaviour {
    }
}

public class v_AICompanion : MonoBehaviour {
    public enum CompanionState { Follow, Stay }

    public CompanionState companionState;
    public float patrolSpeed = 1.0f;
}

public class TouchController : MonoBehaviour {
    public TouchStick[] sticks;
}

public class TouchStick {
    public bool visible = true;

    public void DisableGUI() {
        visible = false;
    }

    public void EnableGUI() {
        visible = true;
    }
}

public class EasyTween : MonoBehaviour {
    public bool opened;

    /// <summary>Toggles the object between opened and closed.</summary>
    public void OpenCloseObjectAnimation() {
        opened = !opened;
    }
}
