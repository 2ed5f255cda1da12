/*
 * A persistent manager that Instance finds in the scene or creates hidden. Its Awake keeps it
 * across scene loads and creates a new object carrying CombatSceneManager, so each GameManager
 * that wakes adds one combat manager.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
                if (instance == null)
                {
                    GameObject go = new GameObject();
                    go.hideFlags = HideFlags.HideAndDontSave;
                    instance = go.AddComponent<GameManager>();
                }
            }

            return instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Init();
    }

    void Init()
    {
        GameObject sceneManager = new GameObject();

        // The component is added by its type name as a string.
        sceneManager.AddComponent("CombatSceneManager");
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


}
