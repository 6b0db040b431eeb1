/*
 * Switches the help screen between its how-to, enemies and towers groups and returns to the main
 * menu, driven by four clickable labels seen through guiCamera. The chosen tab is held in the
 * static helpGuiStatus, which the tab scripts read to decide whether to react to clicks.
 * UpdatePages activates the matching group and asks its script to refresh. Input is handled only
 * while MainScreenGUI.guiStatus is HELP, and ShowMainMenu hands control back by changing that
 * state.
 */
using UnityEngine;

public class HelpGUI : MonoBehaviour {
    
    public Camera guiCamera;

    public GameObject mainMenuText;
    public GameObject howToText;
    public GameObject enemiesText;
    public GameObject towersText;

    public GameObject mainMenuGroup;
    public GameObject howToGroup;
    public GameObject enemiesGroup;
    public GameObject towersGroup;

    /// <summary>
    /// Static, so it keeps its value while this object is deactivated and each tab script can read
    /// it; the help screen shows the how-to tab until another tab is chosen.
    /// </summary>
    public static HelpGUIStatus helpGuiStatus = HelpGUIStatus.HOW_TO;

    public enum HelpGUIStatus
    {
        HOW_TO,
        ENEMIES,
        TOWERS
    }

    void Start() {
        UpdatePages();
    }

    void LateUpdate() {
        if (Input.GetMouseButton(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.HELP) {

            // All four labels are cleared before the hit test, so at most the label under the
            // pointer stays highlighted.
            howToText.BroadcastMessage("Unselect");
            enemiesText.BroadcastMessage("Unselect");
            towersText.BroadcastMessage("Unselect");
            mainMenuText.BroadcastMessage("Unselect");

            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10)) {
                if (hit.transform.gameObject.GetInstanceID() == howToText.GetInstanceID()) {
                    howToText.BroadcastMessage("Select");
                }
                if (hit.transform.gameObject.GetInstanceID() == enemiesText.GetInstanceID()) {
                    enemiesText.BroadcastMessage("Select");
                }
                if (hit.transform.gameObject.GetInstanceID() == towersText.GetInstanceID()) {
                    towersText.BroadcastMessage("Select");
                }
                if (hit.transform.gameObject.GetInstanceID() == mainMenuText.GetInstanceID()) {
                    mainMenuText.BroadcastMessage("Select");
                }
            }
        }

        // A release over a label acts on it; a press that drifts off the label before release does
        // nothing.
        if (Input.GetMouseButtonUp(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.HELP) {

            howToText.BroadcastMessage("Unselect");
            enemiesText.BroadcastMessage("Unselect");
            towersText.BroadcastMessage("Unselect");
            mainMenuText.BroadcastMessage("Unselect");

            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10)) {
                if (hit.transform.gameObject.GetInstanceID() == howToText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    helpGuiStatus = HelpGUIStatus.HOW_TO;
                    UpdatePages();
                }
                if (hit.transform.gameObject.GetInstanceID() == enemiesText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    helpGuiStatus = HelpGUIStatus.ENEMIES;
                    UpdatePages();
                }
                if (hit.transform.gameObject.GetInstanceID() == towersText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    helpGuiStatus = HelpGUIStatus.TOWERS;
                    UpdatePages();
                }
                if (hit.transform.gameObject.GetInstanceID() == mainMenuText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    ShowMainMenu();
                }
            }
        }
    }

    private void ShowMainMenu() {
        // Turns the main menu on and this help hierarchy off; setting MAIN_MENU also stops the tab
        // scripts' input checks, which require HELP.
        mainMenuGroup.SetActiveRecursively(true);
        gameObject.SetActiveRecursively(false);
        MainScreenGUI.guiStatus = MainScreenGUI.MainMenuGUISatus.MAIN_MENU;
    }

    /// <summary>
    /// Exactly one group is active after this call. The refresh runs after activation because
    /// UpdateTab reads the newly active objects.
    /// </summary>
    public void UpdatePages() {
        howToGroup.SetActiveRecursively(helpGuiStatus == HelpGUIStatus.HOW_TO);
        enemiesGroup.SetActiveRecursively(helpGuiStatus == HelpGUIStatus.ENEMIES);
        towersGroup.SetActiveRecursively(helpGuiStatus == HelpGUIStatus.TOWERS);

        // Tab scripts are looked up on the groups themselves, so each group must carry its
        // matching component or GetComponent returns null.
        if (howToGroup.active) {
            howToGroup.GetComponent<HelpHowToGUI>().UpdateTab();
        }
        if (enemiesGroup.active) {
            enemiesGroup.GetComponent<HelpEnemiesGUI>().UpdateTab();
        }
        if (towersGroup.active) {
            towersGroup.GetComponent<HelpTurretsGUI>().UpdateTab();
        }
    }

}
