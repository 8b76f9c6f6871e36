using UnityEngine;

public class MenuManager : MonoBehaviour {

    /// <summary>
    /// Static, so sign-in is tried once per app run, not on every return to the menu.
    /// </summary>
    static bool authAttemped = false;

    void Start() {
        if (!authAttemped)
        {
            Social.localUser.Authenticate(success => {
            });
            authAttemped = true;
        }
    }
}
