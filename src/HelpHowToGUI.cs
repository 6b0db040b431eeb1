/*
 * Pages through how-to panels with Next/Previous labels, reacting only while the help screen's
 * how-to tab is showing. It follows the same press-highlight and release-step pattern as the other
 * help tabs. UpdateButtons clamps currentPage and toggles the labels, then UpdatePages shows the
 * one matching panel.
 */
using UnityEngine;

public class HelpHowToGUI : MonoBehaviour {
    public Camera guiCamera;

    public GameObject[] pages;
    public GameObject nextText;
    public GameObject previousText;
    
    /// <summary>
    /// Not reset between visits, so reopening the tab returns to the last page viewed.
    /// </summary>
    private int currentPage;
    
    void Start() {
        UpdateTab();
    }

 
    void LateUpdate() {

        if (Input.GetMouseButton(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.HELP && HelpGUI.helpGuiStatus == HelpGUI.HelpGUIStatus.HOW_TO) {

            if (nextText.active) {
                nextText.BroadcastMessage("Unselect");
            }
            if (previousText.active) {
                previousText.BroadcastMessage("Unselect");
            }
            
            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10)) {
                if (hit.transform.gameObject.GetInstanceID() == nextText.GetInstanceID()) {
                    nextText.BroadcastMessage("Select");
                }
                if (hit.transform.gameObject.GetInstanceID() == previousText.GetInstanceID()) {
                    previousText.BroadcastMessage("Select");
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.HELP && HelpGUI.helpGuiStatus == HelpGUI.HelpGUIStatus.HOW_TO) {

            if (nextText.active) {
                nextText.BroadcastMessage("Unselect");
            }
            if (previousText.active) {
                previousText.BroadcastMessage("Unselect");
            }
            
            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10)) {
                if (hit.transform.gameObject.GetInstanceID() == nextText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    currentPage++;
                    UpdateButtons();
                    UpdatePages();
                }
                if (hit.transform.gameObject.GetInstanceID() == previousText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    currentPage--;
                    UpdateButtons();
                    UpdatePages();
                }
            }
        }
    }

    private void UpdatePages() {
        // Every page is set on each call, so only the page whose index equals currentPage ends up
        // active.
        for (int i = 0; i < pages.Length; i++) {
            pages[i].SetActiveRecursively(i == currentPage);
        }
    }

    private void UpdateButtons() {
        // Only indices 0 and 1 are reachable, so two pages can be browsed however many are
        // assigned; Next hides on the second page and Previous on the first.
        currentPage = Mathf.Clamp(currentPage, 0, 1);
        nextText.active = currentPage < 1;
        previousText.active = currentPage > 0;
    }

    public void UpdateTab() {
        // The clamp runs first so UpdatePages never works from an out-of-range index.
        UpdateButtons();
        UpdatePages();
    }
}
