/*
 * Shows a paged help card for five turret types, with stats for the base level and two upgrades
 * read once from the weaponsConfig text asset. Next/Previous labels step currentTurret on mouse
 * release, only while the help screen's towers tab is active, using the same highlight-then-step
 * handling as the other help tabs. After each step UpdateButtons clamps the index.
 * UpdateTurretInfo then rewrites the card, the damage, rate and cost texts, the area-of-effect
 * label and the range stars, and uses a separate damage format for the last turret.
 */
using UnityEngine;

public class HelpTurretsGUI : MonoBehaviour {
    public Camera guiCamera;
    
    public Material[] turretCards;
    public string[] turretNames;
    public string[] turretDescr;
    public TextAsset weaponsConfig;

    private WeaponParameters[] weaponParameters;

    public GameObject card;
    public TextMesh[] damages;
    public TextMesh[] rates;
    public TextMesh[] costs;
    public TextMesh turretNameText;
    public TextMesh turretDescrText;
    public GameObject aoeText;
    public GameObject[] rangeStars;
    public GameObject noteText;
    public GameObject nextText;
    public GameObject previousText;

    /// <summary>
    /// Kept within 0 to 4 by UpdateButtons, and used to index turretCards, turretNames, turretDescr
    /// and weaponParameters alike.
    /// </summary>
    private int currentTurret;

    void Start() {
        ReadWeaponsStats();
        UpdateTab();
    }

    void LateUpdate() {
        if (Input.GetMouseButton(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.HELP && HelpGUI.helpGuiStatus == HelpGUI.HelpGUIStatus.TOWERS) {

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

        if (Input.GetMouseButtonUp(0) && MainScreenGUI.guiStatus == MainScreenGUI.MainMenuGUISatus.HELP && HelpGUI.helpGuiStatus == HelpGUI.HelpGUIStatus.TOWERS) {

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
                    currentTurret++;
                    UpdateButtons();
                    UpdateTurretInfo();
                }
                if (hit.transform.gameObject.GetInstanceID() == previousText.GetInstanceID()) {
                    SoundManager.Instance.PlayMouseUpSound();
                    currentTurret--;
                    UpdateButtons();
                    UpdateTurretInfo();
                }
            }
        }
    }

    private void UpdateTurretInfo() {
        // Hidden first on every refresh and shown again only in the index 4 branch, so the note
        // never stays visible on other turrets.
        noteText.active = false;
        card.renderer.material = turretCards[currentTurret];
        // The damage shown is per-projectile damage times projectileNumber: 10 damage with 3
        // projectiles reads 30.
        damages[0].text = (weaponParameters[currentTurret].damage * weaponParameters[currentTurret].projectileNumber).ToString();
        damages[1].text = (weaponParameters[currentTurret].upgrade_damage_1 * weaponParameters[currentTurret].projectileNumber).ToString();
        damages[2].text = (weaponParameters[currentTurret].upgrade_damage_2 * weaponParameters[currentTurret].projectileNumber).ToString();
        // Rates are divided by 1000 and shown with an s suffix, so 1500 displays as 1.5s.
        rates[0].text = (weaponParameters[currentTurret].fireRate / 1000.0f).ToString() + "s";
        rates[1].text = (weaponParameters[currentTurret].upgrade_fire_rate_1 / 1000.0f).ToString() + "s";
        rates[2].text = (weaponParameters[currentTurret].upgrade_fire_rate_2 / 1000.0f).ToString() + "s";
        costs[0].text = weaponParameters[currentTurret].cost.ToString();
        costs[1].text = weaponParameters[currentTurret].upgrade_cost_1.ToString();
        costs[2].text = weaponParameters[currentTurret].upgrade_cost_2.ToString();
        turretNameText.text = turretNames[currentTurret];
        turretDescrText.text = turretDescr[currentTurret];
        aoeText.active = weaponParameters[currentTurret].areaOfEffect > 0.0f;
        // One star is always shown, a second at maxDistance 30 or more and a third at 50 or more;
        // a distance of 40 shows two stars.
        rangeStars[0].active = true;
        rangeStars[1].active = weaponParameters[currentTurret].maxDistance >= 30.0f;
        rangeStars[2].active = weaponParameters[currentTurret].maxDistance >= 50.0f;

        // For the fifth entry, loaded as TESLA, the three damage texts written above are replaced:
        // the stored damage is shown as a percentage followed by (100 - damage) * projectileNumber
        // * 0.6, so 20 with 2 projectiles reads 20%/96 #.
        if (currentTurret == 4) {
            damages[0].text = weaponParameters[currentTurret].damage.ToString() + "%/" + ((100.0f - weaponParameters[currentTurret].damage) * weaponParameters[currentTurret].projectileNumber * 0.6f).ToString() + " #";
            damages[1].text = weaponParameters[currentTurret].upgrade_damage_1.ToString() + "%/" + ((100.0f - weaponParameters[currentTurret].upgrade_damage_1) * weaponParameters[currentTurret].projectileNumber * 0.6f).ToString() + " #";
            damages[2].text = weaponParameters[currentTurret].upgrade_damage_2.ToString() + "%/" + ((100.0f - weaponParameters[currentTurret].upgrade_damage_2) * weaponParameters[currentTurret].projectileNumber * 0.6f).ToString() + " #";
            noteText.active = true;
        }
    }

    private void UpdateButtons() {
        // Clamping before UpdateTurretInfo keeps every array access within the five loaded
        // entries; Next hides at 4 and Previous at 0.
        currentTurret = Mathf.Clamp(currentTurret, 0, 4);
        nextText.active = currentTurret < 4;
        previousText.active = currentTurret > 0;
    }

    public void UpdateTab() {
        // HelpGUI.UpdatePages may call this on activation before Start has run, so the stats are
        // loaded on demand here.
        if (weaponParameters == null) {
            ReadWeaponsStats();
        }
        UpdateButtons();
        UpdateTurretInfo();
    }

    private void ReadWeaponsStats() {
        // Order matters: index 4 must stay TESLA for the separate damage format in
        // UpdateTurretInfo.
        weaponParameters = new WeaponParameters[5];

        weaponParameters[0] = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.HEAVY_GUN , weaponsConfig);
        weaponParameters[1] = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.CANNON , weaponsConfig);
        weaponParameters[2] = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.FLAK_CANNON , weaponsConfig);
        weaponParameters[3] = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.ARTILLERY , weaponsConfig);
        weaponParameters[4] = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.TESLA , weaponsConfig);
    }
}
