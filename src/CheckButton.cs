using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Connects the coin and star upgrade buttons under this object to Upgrades, and connects them
/// again after a scene change.
/// </summary>
public class CheckButton : MonoBehaviour
{
    /// <summary>
    /// The counters make sure listeners are added only once per scene switch: updateCount for scene
    /// 0, updateCountInGame for any other scene.
    /// </summary>
    int currentScene;
    public int updateCount;
    public int updateCountInGame;
    // Start is called before the first frame update
    void Start()
    {
        currentScene = SceneManager.GetActiveScene().buildIndex;

        ButtonAddListener();

        updateCount = 0;    //for character scene
        updateCountInGame = 0; //for in game scene (with coin)
    }

    // Update is called once per frame
    void Update()
    {
        //Check if scene changed
        if (SceneManager.GetActiveScene().buildIndex == 0 && updateCount == 0) {
            currentScene = 0;
            ButtonAddListener();

            updateCount++;

            updateCountInGame = 0;
        }

        // Game scenes are only checked after scene 0 has been seen. A run that starts in a game
        // scene connects only through Start.
        if (currentScene == 0) {
            //Check if scene changed
            if (SceneManager.GetActiveScene().buildIndex > 0 && updateCountInGame == 0) {
                currentScene = SceneManager.GetActiveScene().buildIndex;
                ButtonAddListener();
                Debug.Log("Add listener");

                updateCountInGame++;

                updateCount = 0;
            }
        }
    }

    /// <summary>
    /// The listeners added earlier are removed first, so a button that is connected again still
    /// performs its upgrade once a click. The child names must match the scene exactly.
    /// </summary>
    void ButtonAddListener()
    {
        foreach (string button in new string[] { "CH+", "CA+", "CS+", "CDf+", "CRg+", "SH+", "SA+", "SS+", "SDf+" })
            Upgrades.getChildGameObject(gameObject, button).GetComponent<Button>().onClick.RemoveAllListeners();

        //Button on Click Listener
        Upgrades.getChildGameObject(gameObject, "CH+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
                Upgrades.Instance.CoinHpUp();
            }
        );

        Upgrades.getChildGameObject(gameObject, "CA+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Upgrades.Instance.CoinAtkUp();
        }
        );

        Upgrades.getChildGameObject(gameObject, "CS+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Upgrades.Instance.CoinSpdUp();
        }
        );

        Upgrades.getChildGameObject(gameObject, "CDf+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Upgrades.Instance.CoinDefUp();
        }
        );

        Upgrades.getChildGameObject(gameObject, "CRg+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Upgrades.Instance.CoinRegenUp();
        }
        );

        Upgrades.getChildGameObject(gameObject, "SH+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Upgrades.Instance.StarHpUp();
        }
        );

        Upgrades.getChildGameObject(gameObject, "SA+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Upgrades.Instance.StarAtkUp();
        }
        );

        Upgrades.getChildGameObject(gameObject, "SS+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Upgrades.Instance.StarSpdUp();
        }
        );

        Upgrades.getChildGameObject(gameObject, "SDf+").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            Upgrades.Instance.StarDefUp();
        }
        );
    }
}
