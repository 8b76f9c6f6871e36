/*
 * Starts social sign-in the first time a menu loads. The static flag stops it from repeating for
 * the rest of the run.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {

    static bool authAttempted = false;

    void Start() {
        if (!authAttempted)
        {
            Social.localUser.Authenticate(success => {
            });
            authAttempted = true;
        }
    }
}
