/*
 * Shows a paged help card for the enemy types: unit stats are read once from the unitsConfig text
 * asset into a flat 21-entry array, and a Next/Previous pair steps an index across seven groups of
 * three. Input is handled in LateUpdate only while the shared static states
 * MainScreenGUI.guiStatus and HelpGUI.helpGuiStatus point at the help screen's enemies tab. Each
 * step first clamps the index and toggles the buttons in UpdateButtons. UpdateEnemyInfo then
 * refills the card, the three speed, health and reward texts and the three marks from arrays
 * indexed by that value.
 */
using UnityEngine;

public class HelpEnemiesGUI : MonoBehaviour {
    
    public Camera guiCamera;

    public Material[] enemiesCards;
    public string[] enemyName;
    public string[] enemyDescriptions;
    public TextAsset unitsConfig;

    /// <summary>
    /// Filled by ReadUnitsStats; entry currentEnemy*3 + tier holds one unit's stats, so enemy 2
    /// reads entries 6, 7 and 8.
    /// </summary>
    private UnitParameters[] unitParameters;

    public GameObject card;
    public TextMesh[] speeds;
    public TextMesh[] healths;
    public TextMesh[] rewards;
    public TextMesh unitNameText;
    public GameObject nextText;
    public GameObject previousText;
    public GameObject[] marks;
    public Material[] radarMarks;

    /// <summary>
    /// Kept within 0 to 6 by UpdateButtons; it starts at 0 and is not reset by UpdateTab, so
    /// reopening the tab shows the last enemy viewed.
    /// </summary>
    private int currentEnemy;
    
    void Start() {
        ReadUnitsStats();
        UpdateTab();
    }

    void LateUpdate() {
        
        // While the button is held, both buttons are unselected every frame and only the one under
        // the pointer is reselected, so the highlight follows the pointer.
        if (Input.GetMouseButton(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.HELP && HelpGUI.helpGuiStatus == HelpGUI.HelpGUIStatus.ENEMIES) {

            if (nextText.active) {
                nextText.BroadcastMessage("Unselect");
            }
            if (previousText.active) {
                previousText.BroadcastMessage("Unselect");
            }

            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // The mask 1 << 10 restricts the ray to colliders on layer 10.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 10)) {
                if (hit.transform.gameObject.GetInstanceID() == nextText.GetInstanceID()) {
                    nextText.BroadcastMessage("Select");
                }
                if (hit.transform.gameObject.GetInstanceID() == previousText.GetInstanceID()) {
                    previousText.BroadcastMessage("Select");
                }
            }
        }

        // The release, not the press, moves the index, and only when the release happens over a
        // button.
        if (Input.GetMouseButtonUp(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.HELP && HelpGUI.helpGuiStatus == HelpGUI.HelpGUIStatus.ENEMIES) {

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
                    currentEnemy++;
                    UpdateButtons();
                    UpdateEnemyInfo();
                }
                if (hit.transform.gameObject.GetInstanceID() == previousText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    currentEnemy--;
                    UpdateButtons();
                    UpdateEnemyInfo();
                }
            }
        }
    }

    private void ReadUnitsStats() {
        // Seven enemy types with three entries each, stored in consecutive triples so
        // UpdateEnemyInfo can address one type's entries as currentEnemy*3, +1 and +2.
        unitParameters = new UnitParameters[21];

        unitParameters[0] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR1 , unitsConfig);
        unitParameters[1] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR1_2 , unitsConfig);
        unitParameters[2] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR1_3 , unitsConfig);
        unitParameters[3] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR2 , unitsConfig);
        unitParameters[4] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR2_2 , unitsConfig);
        unitParameters[5] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR2_3 , unitsConfig);
        unitParameters[6] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE1 , unitsConfig);
        unitParameters[7] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE1_2 , unitsConfig);
        unitParameters[8] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE1_3 , unitsConfig);
        unitParameters[9] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE2 , unitsConfig);
        unitParameters[10] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE2_2 , unitsConfig);
        unitParameters[11] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE2_3 , unitsConfig);
        unitParameters[12] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK1 , unitsConfig);
        unitParameters[13] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK1_2 , unitsConfig);
        unitParameters[14] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK1_3 , unitsConfig);
        unitParameters[15] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK2 , unitsConfig);
        unitParameters[16] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK2_2 , unitsConfig);
        unitParameters[17] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK2_3 , unitsConfig);
        unitParameters[18] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.DIRIGIBLE , unitsConfig);
        unitParameters[19] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.DIRIGIBLE_2 , unitsConfig);
        unitParameters[20] = UnitUtils.GetUnitParameters(UnitUtils.UnitType.DIRIGIBLE_3 , unitsConfig);
    }

    private void UpdateEnemyInfo() {
        // The card and the name are indexed per type, while the marks and stats use the per-entry
        // index, so enemiesCards and enemyName need seven entries and radarMarks twenty-one.
        card.renderer.material = enemiesCards[currentEnemy];
        speeds[0].text = unitParameters[currentEnemy*3].speed.ToString();
        speeds[1].text = unitParameters[currentEnemy*3+1].speed.ToString();
        speeds[2].text = unitParameters[currentEnemy*3+2].speed.ToString();
        healths[0].text = unitParameters[currentEnemy*3].health.ToString();
        healths[1].text = unitParameters[currentEnemy*3+1].health.ToString();
        healths[2].text = unitParameters[currentEnemy*3+2].health.ToString();
        rewards[0].text = unitParameters[currentEnemy*3].cost.ToString();
        rewards[1].text = unitParameters[currentEnemy*3+1].cost.ToString();
        rewards[2].text = unitParameters[currentEnemy*3+2].cost.ToString();
        unitNameText.text = enemyName[currentEnemy];
        marks[0].renderer.material = radarMarks[currentEnemy*3];
        marks[1].renderer.material = radarMarks[currentEnemy*3 + 1];
        marks[2].renderer.material = radarMarks[currentEnemy*3 + 2];
    }

    private void UpdateButtons() {
        // Clamping before any array access keeps the index inside the seven types even when a
        // click pushes it past an edge; Next hides at 6 and Previous at 0.
        currentEnemy = Mathf.Clamp(currentEnemy, 0, 6);
        nextText.active = currentEnemy < 6;
        previousText.active = currentEnemy > 0;
    }

    public void UpdateTab() {
        // HelpGUI.UpdatePages can call this right after activating the group, before Start has
        // run, so the stats are loaded here when they are still missing.
        if (unitParameters == null) {
            ReadUnitsStats();
        }
        UpdateButtons();
        UpdateEnemyInfo();
    }
}
