/*
 * Base class giving lazy global access to a single instance.
 */
using UnityEngine;

public class MonoBehaviourSingleton : MonoBehaviour {

    // Singleton class with global access, uses lazy instantiation
    private static MonoBehaviourSingleton instance;

    public static MonoBehaviourSingleton Instance {
        get {
            if (instance == null) {
                // FindObjectOfType also returns subclasses such as CombatSceneManager; only when
                // none exist is a hidden, unsaved object created.
                instance = FindObjectOfType<MonoBehaviourSingleton>();
                if (instance == null) {
                    GameObject go = new GameObject();
                    go.hideFlags = HideFlags.HideAndDontSave;
                    instance = go.AddComponent<MonoBehaviourSingleton>();
                }
            }

            return instance;
        }
    }

}
