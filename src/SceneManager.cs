using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;


public class SceneManager : MonoBehaviour {
	#region Config files
	public int nextLevelIndex;
	public string nextLevelName;
	public TextAsset weaponsConfig;
	public TextAsset unitsConfig;
	public TextAsset levelConfig;
	public TextAsset levelUnits;
	#endregion
	public Transform[] groundWayPoints;
	public Transform[] airWayPoints;
	public AirPathTrail airPathTrail;
	public GameObject car1Prefab;
	public GameObject car1_2Prefab;
	public GameObject car1_3Prefab;
	public GameObject car2Prefab;
	public GameObject car2_2Prefab;
	public GameObject car2_3Prefab;
	public GameObject tank1Prefab;
	public GameObject tank1_2Prefab;
	public GameObject tank1_3Prefab;
	public GameObject tank2Prefab;
	public GameObject tank2_2Prefab;
	public GameObject tank2_3Prefab;
	public GameObject airplane1Prefab;
	public GameObject airplane1_2Prefab;
	public GameObject airplane1_3Prefab;
	public GameObject airplane2Prefab;
	public GameObject airplane2_2Prefab;
	public GameObject airplane2_3Prefab;
	public GameObject dirigiblePrefab;
	public GameObject dirigible_2Prefab;
	public GameObject dirigible_3Prefab;
	public GameObject heavyGunTurretPrefab;
	public GameObject cannonTurretPrefab;
	public GameObject artilleryTurretPrefab;
	public GameObject flakCannonTurretPrefab;
	public GameObject teslaTurretPrefab;
	public GameObject flag; 	// Bandeira utilizada para marcar os pontos de construcao de torres e armas
	public UnitsGroup[] unitsGroups; // Grupos de unidades
	public float levelStartTime; // Tempo de inicio da fase
	public int currentSpeedup = 1;
	
	//Unit spawn control
	private SortedList<int, Unit> units = new SortedList<int, Unit>();
	private int currentUnitID = 0;
	
	//Level atual
	private LevelInfo levelInfo;
	
	//Camera
	public CameraControl cameraControl;

	public LevelGUI levelGUI;
	private bool showBuildSellMenu;
	private bool buttonClicked;
	
	private TurretPlace turretPlace; // Controle dos pontos de construcao
	private bool isEndGame = false; // Variavel de controle sobre o termino ou nao do jogo
	
	//Singleton
	private static SceneManager instance = null;	
	
	private Weapon previewWeapon;
	private bool isWorkingOnTurret;
	private bool shouldPlayAlarm = true;
	private bool wavesRunning;
	
	#region PROPERTIES	
	public SortedList<int, Unit> Units {
		get { return units; }
	}
	public static SceneManager Instance {
		get { return instance; }
	}	
	public LevelInfo GetLevelInfo {
		get { return levelInfo; }
	}
	
	// Tanto a ExecUtils como o BuildSellMenu controlam o Menu Sell/Build
	// Esta e outra parte do codigo que nao seguiu boas regras de OOP :)
	public bool ShowBuildSellMenu {
		get {
			return showBuildSellMenu;
		}
		set {
			showBuildSellMenu = value;
			// Em todos os locais em que alteramos ShowBuildSellMenu, mostramos a bandeira caso o menu seja ativado
			if(showBuildSellMenu && turretPlace != null && turretPlace.currentWeapon == null && previewWeapon == null) {				
				flag.transform.position = turretPlace.transform.position;			
				flag.SetActiveRecursively(true);
			} else {
				flag.SetActiveRecursively(false);
			}
		}
	}
	
	public bool ButtonClicked {
		get {
			return buttonClicked;
		}
		set {
			buttonClicked = value;
		}
	}
	
	public TurretPlace SelectedTurretPlace {
		get {
			return turretPlace;
		}
	}
	
	public bool IsWorkingOnTurret {
		get {
			return isWorkingOnTurret;
		}
		set {
			isWorkingOnTurret = value;
		}
	}
	
	public bool WavesRunning {
		get {
			return wavesRunning;
		}
	}
	#endregion
	
	#region GENERAL METHODS	
	void Awake() {
		// instance is set first so that other objects' Start can reach the manager.
		// ApplyLevelConfig must run before the others, because they write into levelInfo.
		// PrepareUnitsList also starts CheckEndGame.
		instance = this;
	
		ApplyLevelConfig(); // Aplica as configuracoes de fase
		ApplyWeaponsConfig(); // Aplica as configuracoes de armas
		ApplyUnitsConfig(); //Aplica as configuracoes de unidades
		PrepareUnitsList(); // Prepara grupos de unidades
		wavesRunning = false;
		LevelGUI.guiStatus = LevelGUI.LevelGUIStatus.LEVEL_RUNNING;		
	}
	
	// Use this for initialization
	void Start () {
		if(airPathTrail != null) {
			airPathTrail.Init();
			airPathTrail.Run();
		}
		SoundManager.Instance.PlayLevelAudio();
	}
	
	private void KeyboardMouseInput() {
		// Esc key down
		if(Input.GetKey(KeyCode.Escape)) {
			ShowBuildSellMenu = false;
			buttonClicked = false;
		}
		
		// Mouse button up
		if(Input.GetMouseButtonUp(0)) {			
			// Finalizar modo TurretView
			if(!buttonClicked && LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.TURRET_VIEW) {				
				cameraControl.ResetTurretView();
				ShowGUI();				
			}
			
			// World clicks are handled only while the level is running, when the release did not
			// come from a GUI button, and when no turret action is in progress.
			if(LevelGUI.guiStatus == LevelGUI.LevelGUIStatus.LEVEL_RUNNING && !buttonClicked && !isWorkingOnTurret) {				
				// The raycast hits only layers whose bits are set in the mask, so objects on other
				// layers never count as clicked.
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;

				// Pega um TurretPlace
				bool objectWasClicked = Physics.Raycast(ray, out hit, Mathf.Infinity, 512);
				
				if(objectWasClicked) {
					if(turretPlace != null && turretPlace.currentWeapon != null) {
						turretPlace.currentWeapon.HideRanges();
					}
					turretPlace = hit.transform.gameObject.GetComponent<TurretPlace>();
					//show ranges
					levelGUI.buildSellMenuGUI.UpdateTurretPreview();
					if(turretPlace != null && turretPlace.currentWeapon != null) {
						turretPlace.currentWeapon.ShowRanges();
					}
				} else {
					//hide ranges
					if(turretPlace != null && turretPlace.currentWeapon != null) {
						turretPlace.currentWeapon.HideRanges();
					}
				}

				
				// Caso seja clicado um ponto de construcao, mostra o preview da torre
				// e o menu de build/sell
				if(ShowBuildSellMenu && !objectWasClicked) {
					ShowBuildSellMenu = false;
				}
				if(!ShowBuildSellMenu && objectWasClicked) {
					ShowBuildSellMenu = true;
					turretPlace = hit.transform.gameObject.GetComponent<TurretPlace>();
				}
				if(ShowBuildSellMenu && objectWasClicked) {
					// Caso seja uma nova turret selecionada, atualiza o preview da torre
					if(turretPlace.gameObject.GetInstanceID() != hit.transform.gameObject.GetInstanceID()) {
						turretPlace = hit.transform.gameObject.GetComponent<TurretPlace>();
						levelGUI.buildSellMenuGUI.UpdateTurretPreview();
					}
					// Caso contrario mantem a torre normal, mantendo o valor de ShowBuildSellMenu para true
					ShowBuildSellMenu = true;
					BuildSellMenuGUI.newTurretPlaceClicked = true;
				}
			}
			
			// This is cleared on every release, so a GUI button blocks world handling for that one
			// release only.
			buttonClicked = false;
		}
	}
	
	// Update is called once per frame	
	void LateUpdate () {		
		KeyboardMouseInput();
		// Spawning runs before the countdown, so a group that starts this frame is already marked
		// spawned and the countdown moves on to the next group. The return value is unused here;
		// the call is made for the alarm.
		SpawnUnits();
		
		// Atualiza a contagem ate a proxima wave
		SecondsToNextWave();
	}
	#endregion
	
	#region VERIFICATIONS	
	/**
	 * Metodo criado para verificar as condicoes de final de jogo
	 */
	IEnumerator CheckEndGame() {
		// Checked every 3 seconds, so the end of the level can be seen up to 3 seconds late, plus
		// the 3-second wait before the menu. isEndGame stops the loop after the first result, so a
		// victory is saved only once.
		while(!isEndGame) {
			// Numero de vidas igual a 0 eh uma derrota
			if((!ExistsUnitsToSpawn() && !ExistsUnitsOnStage()) || levelInfo.lives == 0) {
				if(levelInfo.lives == 0) {
					yield return new WaitForSeconds(3);
					levelGUI.endGameMenuGUI.Show(EndGameMenuGUI.EndGameType.DEFEAT, 3);
					LevelGUI.guiStatus = LevelGUI.LevelGUIStatus.LEVEL_END;
				} else {
					int stars = 0;

					// Setando as estrelas a serem enviadas para a gui de encerramento
					if(levelInfo.lives >= levelInfo.stars1) {
						stars = 1;
					} if(levelInfo.lives >= levelInfo.stars2) {
						stars = 2;
					} if(levelInfo.lives >= levelInfo.stars3) {
						stars = 3;
					}
					yield return new WaitForSeconds(3);
					levelGUI.endGameMenuGUI.Show(EndGameMenuGUI.EndGameType.WIN, stars);
					LevelGUI.guiStatus = LevelGUI.LevelGUIStatus.LEVEL_END;

					// Remaining lives as a whole percentage of maxLives, clamped to 0..100.
					// Example: 12 of 20 lives gives 60.
					int lives = (int)(((float) levelInfo.lives / (float) levelInfo.maxLives) * 100);
					if(lives > 100) lives = 100;
					if(lives < 0) lives = 0;
					
					PlayerStats.Instance.SaveLevelVictory(levelInfo.level, stars, lives, PlayerStats.Instance.Difficulty);
				}			
				isEndGame = true;
			}
			yield return new WaitForSeconds(3);
		}
	}
	
	
	/**
	 * Verificar se existem unidades a serem spawnadas
	 */
	bool ExistsUnitsToSpawn() {
		// A group counts as pending until its own flag and the flag of every unit in it are set.
		for(int i = 0; i < unitsGroups.Length; i++) {			
			if(!unitsGroups[i].isSpawned) {
				return true;
			} else {
				for(int j = 0; j < unitsGroups[i].units.Length; j++) {
					if(!unitsGroups[i].units[j].isSpawned) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/**
	 * Verificar se exitem unidades em cena
	 */
	bool ExistsUnitsOnStage() {
		// units holds only live units, because KillUnit removes them before their death animation
		// ends.
		return units.Count > 0;
	}
	#endregion
	
	#region APPLY CONFIGS
	/**
	 * Atualiza as configuracoes de fase
	 */
	private void ApplyLevelConfig() {
		levelInfo = LevelUtils.GetLevelInfo(levelConfig);
	}
	
	/**
	 * Atualiza as configuracoes de armas
	 */
	private void ApplyWeaponsConfig() {
		// HEAVY_GUN
		Weapon weapon;
		// Parameters are written into the prefab's Weapon component, so every turret instantiated
		// from it afterwards starts with them. The cost is copied into levelInfo, which must
		// already exist.
		WeaponParameters weaponParams = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.HEAVY_GUN, weaponsConfig);
		weapon = heavyGunTurretPrefab.GetComponent<Weapon>();
		WeaponUtils.ApplyWeaponParams(weaponParams, weapon);
		levelInfo.heavyGunCost = weapon.cost;
		
		// CANNON
		weaponParams = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.CANNON, weaponsConfig);
		weapon = cannonTurretPrefab.GetComponent<Weapon>();
		WeaponUtils.ApplyWeaponParams(weaponParams, weapon);
		levelInfo.cannonCost = weapon.cost;
		
		// ARTILLERY
		weaponParams = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.ARTILLERY, weaponsConfig);
		weapon = artilleryTurretPrefab.GetComponent<Weapon>();
		WeaponUtils.ApplyWeaponParams(weaponParams, weapon);
		levelInfo.artilleryCost = weapon.cost;
		
		// TESLA
		weaponParams = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.TESLA, weaponsConfig);
		weapon = teslaTurretPrefab.GetComponent<Weapon>();
		WeaponUtils.ApplyWeaponParams(weaponParams, weapon);
		levelInfo.teslaCost = weapon.cost;
		
		// FLAK_CANNON
		weaponParams = WeaponUtils.GetWeaponParameters(WeaponUtils.WeaponType.FLAK_CANNON, weaponsConfig);
		weapon = flakCannonTurretPrefab.GetComponent<Weapon>();
		WeaponUtils.ApplyWeaponParams(weaponParams, weapon);
		levelInfo.flakCannonCost = weapon.cost;
	}

	/**
	 * Atualiza as configuracoes de unidades
	 */
	private void ApplyUnitsConfig() {
		// CAR1
		UnitParameters unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR1, unitsConfig);
		// Same pattern as the weapons: each unit prefab's Unit component gets its parameters
		// before any unit is spawned from it.
		Unit unit = car1Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR1_2, unitsConfig);
		unit = car1_2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR1_3, unitsConfig);
		unit = car1_3Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		// CAR2
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR2, unitsConfig);
		unit = car2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR2_2, unitsConfig);
		unit = car2_2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.CAR2_3, unitsConfig);
		unit = car2_3Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		// TANK1
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK1, unitsConfig);
		unit = tank1Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK1_2, unitsConfig);
		unit = tank1_2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK1_3, unitsConfig);
		unit = tank1_3Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		// TANK2
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK2, unitsConfig);
		unit = tank2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK2_2, unitsConfig);
		unit = tank2_2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.TANK2_3, unitsConfig);
		unit = tank2_3Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		// AIRPLANE1
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE1, unitsConfig);
		unit = airplane1Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE1_2, unitsConfig);
		unit = airplane1_2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE1_3, unitsConfig);
		unit = airplane1_3Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);

		// AIRPLANE2
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE2, unitsConfig);
		unit = airplane2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE2_2, unitsConfig);
		unit = airplane2_2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.AIRPLANE2_3, unitsConfig);
		unit = airplane2_3Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		// DIRIGIBLE
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.DIRIGIBLE, unitsConfig);
		unit = dirigiblePrefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.DIRIGIBLE_2, unitsConfig);
		unit = dirigible_2Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
		
		unitParams = UnitUtils.GetUnitParameters(UnitUtils.UnitType.DIRIGIBLE_3, unitsConfig);
		unit = dirigible_3Prefab.GetComponent<Unit>();
		UnitUtils.ApplyUnitParameters(unitParams, unit);
	}
	#endregion
	
	#region UNITS AND WAVES
	/**
	 * A lista de todas as unidades de cada fase e prepara os grupos de onda para ser spawnada
	 */
	private void PrepareUnitsList() {
		// Carregando o XML
		XmlDocument xmlDoc = new XmlDocument();
		// Expected layout: /data/group elements with wave, speed and spawn_time attributes, each
		// holding unit elements with unit_type and spawn_time. If an attribute is missing,
		// Attributes[...] is null and the .Value access throws.
		xmlDoc.LoadXml(levelUnits.text);
		
		// Busca todos os grupos de unidades
		XmlNodeList unitsGroupsInfo = xmlDoc.SelectNodes("/data/group");
		unitsGroups = new UnitsGroup[unitsGroupsInfo.Count];
		int idxGroup = 0;
		
		// Percorre as unidades encontradas
		foreach(XmlNode unitGroup in unitsGroupsInfo) {
			UnitsGroup uGroup = new UnitsGroup();
			uGroup.wave = Convert.ToInt32(unitGroup.Attributes["wave"].Value);
			// Numbers use a dot, whatever the system's culture.
			uGroup.speed = Convert.ToSingle(unitGroup.Attributes["speed"].Value, CultureInfo.InvariantCulture);
			uGroup.spawnTime = Convert.ToSingle(unitGroup.Attributes["spawn_time"].Value, CultureInfo.InvariantCulture);
			
			// Busca todas as unidades do grupo
			XmlNodeList unitsGroupInfo = unitGroup.SelectNodes("unit");
			uGroup.units = new GroupUnit[unitsGroupInfo.Count];
			
			// maxWave keeps the largest wave number in the file, so groups need not be listed in
			// wave order for it.
			if(levelInfo.maxWave < uGroup.wave) {
				levelInfo.maxWave = uGroup.wave;
			}
			
			// Percorre cada unidade no grupo
			int idxUnitGroup = 0;
			foreach(XmlNode unitGroupUnit in unitsGroupInfo) {
				// Atualiza as informacoes das unidades do grupo
				GroupUnit guGroupUnit = new GroupUnit();
				switch(unitGroupUnit.Attributes["unit_type"].Value) {
				case "CAR1":
					guGroupUnit.unitType = UnitUtils.UnitType.CAR1;
					break;
				case "CAR1_2":
					guGroupUnit.unitType = UnitUtils.UnitType.CAR1_2;
					break;
				case "CAR1_3":
					guGroupUnit.unitType = UnitUtils.UnitType.CAR1_3;
					break;
				case "CAR2":
					guGroupUnit.unitType = UnitUtils.UnitType.CAR2;
					break;
				case "CAR2_2":
					guGroupUnit.unitType = UnitUtils.UnitType.CAR2_2;
					break;
				case "CAR2_3":
					guGroupUnit.unitType = UnitUtils.UnitType.CAR2_3;
					break;
				case "TANK1":
					guGroupUnit.unitType = UnitUtils.UnitType.TANK1;
					break;
				case "TANK1_2":
					guGroupUnit.unitType = UnitUtils.UnitType.TANK1_2;
					break;
				case "TANK1_3":
					guGroupUnit.unitType = UnitUtils.UnitType.TANK1_3;
					break;
				case "TANK2":
					guGroupUnit.unitType = UnitUtils.UnitType.TANK2;
					break;
				case "TANK2_2":
					guGroupUnit.unitType = UnitUtils.UnitType.TANK2_2;
					break;
				case "TANK2_3":
					guGroupUnit.unitType = UnitUtils.UnitType.TANK2_3;
					break;
				case "AIRPLANE1":
					guGroupUnit.unitType = UnitUtils.UnitType.AIRPLANE1;
					break;
				case "AIRPLANE1_2":
					guGroupUnit.unitType = UnitUtils.UnitType.AIRPLANE1_2;
					break;
				case "AIRPLANE1_3":
					guGroupUnit.unitType = UnitUtils.UnitType.AIRPLANE1_3;
					break;
				case "AIRPLANE2":
					guGroupUnit.unitType = UnitUtils.UnitType.AIRPLANE2;
					break;
				case "AIRPLANE2_2":
					guGroupUnit.unitType = UnitUtils.UnitType.AIRPLANE2_2;
					break;
				case "AIRPLANE2_3":
					guGroupUnit.unitType = UnitUtils.UnitType.AIRPLANE2_3;
					break;
				case "DIRIGIBLE":
					guGroupUnit.unitType = UnitUtils.UnitType.DIRIGIBLE;
					break;
				case "DIRIGIBLE_2":
					guGroupUnit.unitType = UnitUtils.UnitType.DIRIGIBLE_2;
					break;
				case "DIRIGIBLE_3":
					guGroupUnit.unitType = UnitUtils.UnitType.DIRIGIBLE_3;
					break;
				// Unknown names become NOT_SET, and SpawnUnits creates no unit for them.
				default:
					guGroupUnit.unitType = UnitUtils.UnitType.NOT_SET;
					break;
				}
				
				guGroupUnit.spawnTime = Convert.ToSingle(unitGroupUnit.Attributes["spawn_time"].Value, CultureInfo.InvariantCulture);
				
				uGroup.units[idxUnitGroup] = guGroupUnit;
				idxUnitGroup++;
			}
			unitsGroups[idxGroup] = uGroup;
			idxGroup++;
		}
		
		// The radar is initialised only after unitsGroups is fully built.
		levelGUI.radarGUI.InitRadar();

		StartCoroutine(CheckEndGame());
	}	
	
	// Retorna tempo em segundos, até a proxima wave inicializar
	// Se retornar 10000 nao possui wave ainda, só durante o level que deve ser exibido o número de segundos
	public int SecondsToNextWave()
	{
		// 10000 is the no-countdown value. It is returned before RunWaves and after every group
		// has spawned.
		if (!wavesRunning)
			return 10000; // Nao foi iniciada a espera para a primeira wave

		float timeToFirstUnit = -1f;
		// The countdown follows the first unspawned group in file order, not the one with the
		// smallest spawn_time.
		for(int i = 0; i < unitsGroups.Length; i++) {			
			if(!unitsGroups[i].isSpawned) {
				timeToFirstUnit = unitsGroups[i].spawnTime;
				break;
			}
		}
		
		if (timeToFirstUnit < 0)
			return 10000; // Nao possui mais ondas	
		
		int totalSecondsLeft = Mathf.FloorToInt (this.levelStartTime + timeToFirstUnit - Time.time);
		
		// The alarm plays once when the countdown reaches 3 seconds or less. It is re-armed only
		// when the countdown is above 3 again. Example: levelStartTime 10, spawn_time 30 and
		// Time.time 37.4 give floor(2.6) = 2, and the alarm sounds.
		if (totalSecondsLeft <= 3 && this.shouldPlayAlarm) {
			SoundManager.Instance.PlayWaveAlarmSound();
			shouldPlayAlarm = false;
		} else if (totalSecondsLeft> 3) {
			shouldPlayAlarm=true;
		}
		
		return totalSecondsLeft;
	}
	
	public void RunWaves() {
		levelStartTime = Time.time;
		wavesRunning = true;
	}
	
	/**
	 * Spawna no waypoint[0] baseado nas informacoes preenchidas em unitsGroups
	 */
	private void SpawnUnits() {
		// Verifica se as waves estao rodando
		if(!wavesRunning) 
			return;
		
		// Percorre os grupos de unidades
		for(int i = 0; i < unitsGroups.Length; i++) {
			// Time.time is scaled by Time.timeScale, so the speedup also shortens the real wait
			// between groups.
			if(!unitsGroups[i].isSpawned && Time.time >= (levelStartTime + unitsGroups[i].spawnTime)) {
				unitsGroups[i].isSpawned = true;
				
				// Atualiza a wave
				if(levelInfo.wave < unitsGroups[i].wave) {
					levelInfo.wave = unitsGroups[i].wave;
				}
			}
			
			// Percorre as unidades do grupo para ser spawnadas
			if(unitsGroups[i].isSpawned) {
				for(int j = 0; j < unitsGroups[i].units.Length; j++) {
					// A unit's spawn_time counts from its group's spawn time, which in turn counts
					// from levelStartTime. Example: levelStartTime 10, group spawn_time 20 and
					// unit spawn_time 1.5 give a spawn at Time.time 31.5. Several units can come
					// out in one frame if that frame passed more than one of their times.
					if(!unitsGroups[i].units[j].isSpawned && Time.time >= (levelStartTime + unitsGroups[i].spawnTime + unitsGroups[i].units[j].spawnTime)) {
						// The flag is set before the switch, so a NOT_SET unit is still marked
						// spawned, even though nothing is created and no ID is used.
						unitsGroups[i].units[j].isSpawned = true;
						
						GameObject unit  = null;
						switch (unitsGroups[i].units[j].unitType) {
						// CAR1
						case UnitUtils.UnitType.CAR1:
							unit = (GameObject) Instantiate(car1Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.CAR1_2:
							unit = (GameObject) Instantiate(car1_2Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.CAR1_3:
							unit = (GameObject) Instantiate(car1_3Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						// CAR2
						case UnitUtils.UnitType.CAR2:
							unit = (GameObject) Instantiate(car2Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.CAR2_2:
							unit = (GameObject) Instantiate(car2_2Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;

						case UnitUtils.UnitType.CAR2_3:
							unit = (GameObject) Instantiate(car2_3Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						// TANK1
						case UnitUtils.UnitType.TANK1:
							unit = (GameObject) Instantiate(tank1Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.TANK1_2:
							unit = (GameObject) Instantiate(tank1_2Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.TANK1_3:
							unit = (GameObject) Instantiate(tank1_3Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
							
						// TANK2
						case UnitUtils.UnitType.TANK2:
							unit = (GameObject) Instantiate(tank2Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.TANK2_2:
							unit = (GameObject) Instantiate(tank2_2Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.TANK2_3:
							unit = (GameObject) Instantiate(tank2_3Prefab, groundWayPoints[0].position, Quaternion.identity);
							break;
						
						// AIRPLANE1
						case UnitUtils.UnitType.AIRPLANE1:
							unit = (GameObject) Instantiate(airplane1Prefab, airWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.AIRPLANE1_2:
							unit = (GameObject) Instantiate(airplane1_2Prefab, airWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.AIRPLANE1_3:
							unit = (GameObject) Instantiate(airplane1_3Prefab, airWayPoints[0].position, Quaternion.identity);
							break;
						
						// AIRPLANE2
						case UnitUtils.UnitType.AIRPLANE2:
							unit = (GameObject) Instantiate(airplane2Prefab, airWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.AIRPLANE2_2:
							unit = (GameObject) Instantiate(airplane2_2Prefab, airWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.AIRPLANE2_3:
							unit = (GameObject) Instantiate(airplane2_3Prefab, airWayPoints[0].position, Quaternion.identity);
							break;
						
						// DIRIGIBLE
						case UnitUtils.UnitType.DIRIGIBLE:
							unit = (GameObject) Instantiate(dirigiblePrefab, airWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.DIRIGIBLE_2:
							unit = (GameObject) Instantiate(dirigible_2Prefab, airWayPoints[0].position, Quaternion.identity);
							break;
						
						case UnitUtils.UnitType.DIRIGIBLE_3:
							unit = (GameObject) Instantiate(dirigible_3Prefab, airWayPoints[0].position, Quaternion.identity);
							break;
						}
						
						// Atualiza a lista de objetos
						if(unit != null) {
							Unit unitScript = unit.GetComponent<Unit>();
							// Index equals the key used in units below, and KillUnit looks the
							// unit up by this value. currentUnitID only grows, so keys are never
							// reused and units.Values stays in spawn order.
							unitScript.Index = currentUnitID;
							
							// A group speed of 0 or less keeps the speed the prefab got from the
							// units config.
							if(unitsGroups[i].speed > 0) {
								unitScript.speed = unitsGroups[i].speed;
							}
							
							// Atualiza o unity antecessor
							if(unitScript is GroundUnit) {
								// The predecessor is searched before this unit is added to units,
								// so a unit is never linked to itself. Ground and air units form
								// two separate chains.
								unitScript.PrevUnit = GetLastGroundUnit();
								if(unitScript.PrevUnit != null)
									unitScript.PrevUnit.NextUnit = unitScript;
							}
							if(unitScript is AirUnit) {
								unitScript.PrevUnit = GetLastAirUnit();
								if(unitScript.PrevUnit != null)
									unitScript.PrevUnit.NextUnit = unitScript;
							}
							units.Add(currentUnitID, unitScript);
							currentUnitID++;
						}
					}
				}
			}
		}
	}
	
	/**
	 * Busca na lista de unidades a ultima unidade terrestre em cena para configurar o PrevGroundUnit da nova unidade
	 */
	Unit GetLastGroundUnit() {
		int minCurrentWayPointIndex = groundWayPoints.Length;
		float minDistance = 1000000000;
		Unit lastGroundUnit = null; 
		for(int i = 0; i < units.Values.Count; i++) {
			if(units.Values[i] is GroundUnit) {
				// Keeps the ground unit with the lowest waypoint index and, among units on that
				// same index, the one farthest from its next waypoint, so the result is the unit
				// furthest back on the path. The search starts at groundWayPoints.Length, so the
				// first ground unit always replaces the start values through the check below. With
				// no ground unit on stage the result is null.
				if(minCurrentWayPointIndex == units.Values[i].CurrentWayPointIndex && minDistance < units.Values[i].SqrDistanceToNextWayPoint()) {
					lastGroundUnit = units.Values[i];
					minDistance = units.Values[i].SqrDistanceToNextWayPoint();
					minCurrentWayPointIndex = units.Values[i].CurrentWayPointIndex;
				}
				if(minCurrentWayPointIndex > units.Values[i].CurrentWayPointIndex) {
					lastGroundUnit = units.Values[i];
					minDistance = units.Values[i].SqrDistanceToNextWayPoint();
					minCurrentWayPointIndex = units.Values[i].CurrentWayPointIndex;
				}
			}
		}
		return lastGroundUnit; 
	}
	
	/**
	 * Busca na lista de unidades a ultima unidade aerea em cena para configurar o PrevAirUnit da nova unidade
	 */
	Unit GetLastAirUnit() {
		int minCurrentWayPointIndex = airWayPoints.Length;
		float minDistance = 1000000000;
		Unit lastAirUnit = null; 
		for(int i = 0; i < units.Values.Count; i++) {
			if(units.Values[i] is AirUnit) {			
				// Same rule as the ground search, applied to air units: lowest waypoint index
				// first, then the greatest squared distance to the next waypoint.
				if(minCurrentWayPointIndex == units.Values[i].CurrentWayPointIndex && minDistance < units.Values[i].SqrDistanceToNextWayPoint()) {
					lastAirUnit = units.Values[i];
					minDistance = units.Values[i].SqrDistanceToNextWayPoint();
					minCurrentWayPointIndex = units.Values[i].CurrentWayPointIndex;
				}
				if(minCurrentWayPointIndex > units.Values[i].CurrentWayPointIndex) {
					lastAirUnit = units.Values[i];
					minDistance = units.Values[i].SqrDistanceToNextWayPoint();
					minCurrentWayPointIndex = units.Values[i].CurrentWayPointIndex;
				}
			}
		}
		return lastAirUnit; 
	}
	
	public void KillLife() {
		levelInfo.lives--;
		SoundManager.Instance.PlayEnemyEscapedSound();
		// Lives never go below 0, so the check for exactly 0 in CheckEndGame still detects defeat.
		if(levelInfo.lives < 0) {
			levelInfo.lives = 0;
		}
	}
	
	/**
	 * Apagar uma unidade e inicializar sua animacao de destruicao
	 */
	public void KillUnit(int index) {
		// The SortedList indexer throws KeyNotFoundException if index is not a current key, so the
		// same unit must not be killed twice.
		GameObject unit = units[index].gameObject;
		Unit unitScript = units[index];
		
		// Atualiza caso a unit possua prev e next
		if(unitScript.PrevUnit != null && unitScript.NextUnit != null) {
			unitScript.PrevUnit.NextUnit = unitScript.NextUnit;
			unitScript.NextUnit.PrevUnit = unitScript.PrevUnit;
		}
		if(unitScript.PrevUnit != null && unitScript.NextUnit == null) {
			unitScript.PrevUnit.NextUnit = null;
		}
		if(unitScript.PrevUnit == null && unitScript.NextUnit != null) {
			unitScript.NextUnit.PrevUnit = null;
		}
		
		// Destroi a unidade
		units.Remove(index);
		// Health above 0 means the unit left without being killed, so it is destroyed at once.
		// Otherwise the death animation plays and the object is destroyed 5 seconds later.
		if (unitScript.health > 0) {
			//It didn' die a natural death. Inside an attack, just destroy it.
			Destroy(unit);
		}
		else {
			//Play the animation
			unitScript.DestroyAnimation();
			Destroy(unit, 5);
		}
	}
	
	/**
	 * Retorna o primeiro WayPoint <Transform> e configura o currentWayPoint <int> da unidade
	 */
	public Transform GetFirstWayPoint(Unit unit) {
		// Index 0 is the spawn point, so a unit starts by heading to index 1. Each path needs at
		// least two waypoints.
		if(unit.IsAirUnit) {
			unit.CurrentWayPointIndex = 1;
			return airWayPoints[1];
		}
		else {
			unit.CurrentWayPointIndex = 1;
			return groundWayPoints[1];
		}
	}
	
	/**	
	 * Retorna o proximo WayPoint <Transform> e configura o currentWayPoint <int> da unidade
	 */
	public Transform GetNextWayPoint(Unit unit) {
		// Retorna o proximo waypoint baseado no tipo do unit currentWayPoint
		int nextUnitWayPoint = unit.CurrentWayPointIndex;
		++nextUnitWayPoint;
		
		// Returns null once the unit has passed the last waypoint of its path, or if the unit is
		// neither air nor ground.
		if(unit.IsAirUnit && nextUnitWayPoint < airWayPoints.Length) {
			unit.CurrentWayPointIndex = nextUnitWayPoint;
			return airWayPoints[nextUnitWayPoint];
		} else if (unit.IsGroundUnit && nextUnitWayPoint < groundWayPoints.Length) {
			unit.CurrentWayPointIndex = nextUnitWayPoint;
			return groundWayPoints[nextUnitWayPoint];
		}
		return null;
	}

	public Unit GetNearUnit(Weapon weapon) {
		
		Unit nearestUnit = null;
		
		for(int i = 0; i < units.Values.Count; i++) {
			// Picks the targetable unit furthest along its path. A higher waypoint index wins; on
			// an equal index, the unit closer to its next waypoint wins. Returns null when the
			// weapon can fire at no unit.
			if(weapon.CanFireAtUnit(units.Values[i])) {				
				if(nearestUnit == null) {
					// Caso nao possuimos nenhum sendo medido
					nearestUnit = units.Values[i];
				} else {
					// Caso tenhamos um unit atual sendo medido					
					// Atualiza os nearestUnits
					if(nearestUnit.CurrentWayPointIndex < units.Values[i].CurrentWayPointIndex) {
						// After this replacement, the tie check below would compare nearestUnit
						// with itself. The instance ID test keeps that from doing anything.
						nearestUnit = units.Values[i];
					}
					// Se os waypoints forem iguais compara as distancias
					if(nearestUnit.CurrentWayPointIndex == units.Values[i].CurrentWayPointIndex &&
						nearestUnit.gameObject.GetInstanceID() != units.Values[i].gameObject.GetInstanceID() &&
						nearestUnit.SqrDistanceToNextWayPoint() > units.Values[i].SqrDistanceToNextWayPoint()) {

						nearestUnit = units.Values[i];
					}
				}
			}
		}
		return nearestUnit;
	}
	#endregion
	
	#region ECON
	/**
	 * Adiciona dinheiro ao level
	 */
	public void AddMoney(int amount) {
		levelInfo.treasure += amount;
	}
	#endregion
	
	#region UPGRADE - SELL - BUILD
	/*
	 * UPGRADE =================================================================
	 */
	/**
	 * Retorna o preco do upgrade da torre atual
	 */
	public int GetUpgradeCost() {
		if(turretPlace == null) {
			return 0;
		}
		else if(turretPlace.currentWeapon != null && turretPlace.currentWeapon.WeaponLevel == 1) {
			// Only levels 1 and 2 have an upgrade price. Any other level, or no turret, gives 0,
			// and in that case EnoughUpgradeMoney is always true.
			return turretPlace.currentWeapon.upgrade_cost_1;
		}
		else if(turretPlace.currentWeapon != null && turretPlace.currentWeapon.WeaponLevel == 2) {
			return turretPlace.currentWeapon.upgrade_cost_2;
		}
		return 0;
	}
	
	/**
	 * Sell ====================================================================
	 */
	/**
	 * Retorna o preco do REVENDA/SELL da torre atual
	 */
	public int GetSellCost() {
		// Half the base cost, using integer division: a cost of 75 sells for 37. Money spent on
		// upgrades is not included. A place with a turret must be selected.
		return turretPlace.currentWeapon.cost/2;
	}
	
	/**
	 * Retorna o tipo da arma atual do turretPlace
	 */
	public WeaponUtils.WeaponType GetCurrentWeaponType() {
		return turretPlace.currentWeapon.weaponType;
	}
	
	/**
	 * Retorna o nivel atual da arma do turretPlace
	 */
	public int GetCurrentWeaponLevel() {
		return turretPlace.currentWeapon.weaponLevel;
	}
	
	/**
	 * Verificar se existe dinheiro sufciciente para comprar um upgrade
	 */
	public bool EnoughUpgradeMoney() {
		return levelInfo.treasure >= GetUpgradeCost();
	}
	
	/**
	 * Upgrade a torre atualmente selecionada
	 */
	public void UpgradeTurret() {
		// Only starts the effect. Neither treasure nor the turret is changed here.
		EffectManager.Instance.ShowUpgradeEffect(turretPlace.currentWeapon);
	}
	
	/**
	 * Faz o sell da torre atualmente selecionada
	 */
	public void SellWeapon() {
		// Only starts the sell effect. The refund and removal are in SellTurret.
		EffectManager.Instance.ShowSellEffect(turretPlace.currentWeapon);
	}

	public void SellTurret() {
		// Adicionar o dinheiro para o level
		levelInfo.treasure += turretPlace.currentWeapon.cost/2;
		// Destroi a torre
		Destroy(turretPlace.currentWeapon.gameObject);
		turretPlace.currentWeapon = null;
		turretPlace.hasTurret = false;
	}
	
	/**
	 * FAZ UM EFFECT DE BUILD NO PONTO DE CONSTRUCAO
	 */
	public void PlaceWeapon(WeaponUtils.WeaponType weaponType) {
		// Only starts the build effect. The turret and the cost are handled in BuildTurret.
		EffectManager.Instance.ShowBuildEffect(turretPlace.transform.position, weaponType);		
	}
	
	/**
	 * Construir uma torre no turretPlace atual, instanciar o gameObject, etc
	 */
	public void BuildTurret(WeaponUtils.WeaponType weaponType) {
		GameObject weapon = null;
		Vector3 turretPosition = turretPlace.transform.position;
		switch (weaponType) {
		case WeaponUtils.WeaponType.HEAVY_GUN:
			weapon = (GameObject) Instantiate(heavyGunTurretPrefab, turretPosition, Quaternion.identity);
			break;
			
		case WeaponUtils.WeaponType.CANNON:
			weapon = (GameObject) Instantiate(cannonTurretPrefab, turretPosition, Quaternion.identity);
			break;
			
		case WeaponUtils.WeaponType.ARTILLERY:
			weapon = (GameObject) Instantiate(artilleryTurretPrefab, turretPosition, Quaternion.identity);
			break;
			
		case WeaponUtils.WeaponType.TESLA:
			weapon = (GameObject) Instantiate(teslaTurretPrefab, turretPosition, Quaternion.identity);
			break;
			
		case WeaponUtils.WeaponType.FLAK_CANNON:
			weapon = (GameObject) Instantiate(flakCannonTurretPrefab, turretPosition, Quaternion.identity);
			break;
		}
		
		// Atualiza o turretPlace e desconta o custo da torre
		if(weapon != null) {
			Weapon weaponController = weapon.GetComponent<Weapon>();
			weaponController.turretPlace = turretPlace;
			turretPlace.currentWeapon = weaponController;
			turretPlace.hasTurret = true;
			// The cost is taken without checking treasure, so callers must check it first; a
			// smaller treasure goes negative.
			levelInfo.treasure -= weaponController.cost;
		}
	}	
	
	/**
	 * PREVIEW do weapon para altura de construcao
	 */
	public void ShowPreviewWeapon(WeaponUtils.WeaponType weaponType) {
		GameObject weapon = null;
		Vector3  turretPosition = turretPlace.transform.position;
		switch (weaponType) {
		case WeaponUtils.WeaponType.HEAVY_GUN:
			weapon = (GameObject) Instantiate(heavyGunTurretPrefab, turretPosition, Quaternion.identity);
			break;
			
		case WeaponUtils.WeaponType.CANNON:
			weapon = (GameObject) Instantiate(cannonTurretPrefab, turretPosition, Quaternion.identity);
			break;
			
		case WeaponUtils.WeaponType.ARTILLERY:
			weapon = (GameObject) Instantiate(artilleryTurretPrefab, turretPosition, Quaternion.identity);
			break;
			
		case WeaponUtils.WeaponType.TESLA:
			weapon = (GameObject) Instantiate(teslaTurretPrefab, turretPosition, Quaternion.identity);
			break;
			
		case WeaponUtils.WeaponType.FLAK_CANNON:
			weapon = (GameObject) Instantiate(flakCannonTurretPrefab, turretPosition, Quaternion.identity);
			break;
		}

		// A preview is an ordinary turret instance marked with IsPreviewWeapon. HidePreviewWeapon
		// destroys it.
		if(weapon != null) {
			previewWeapon = weapon.GetComponent<Weapon>();
			previewWeapon.ShowRanges();
			previewWeapon.IsPreviewWeapon = true;
		}
		// While a preview is shown, the build-point flag stays hidden, matching the rule in
		// ShowBuildSellMenu.
		if(previewWeapon != null) {
			flag.SetActiveRecursively(false);
		}
	}
	
	/**
	 * Esconder previewWeapon em situacoes de cancelamento do build
	 */
	public void HidePreviewWeapon() {
		if(previewWeapon != null) {
			Destroy(previewWeapon.gameObject);
			previewWeapon = null;
		}
	}
	#endregion
	
	#region MISCELLANEOUS
	/**
	 * Esconder o level interface
	 */
	private void HideGUI() {
		levelGUI.HideGUI();
	}
	
	/**
	 * Mostrar o level interface
	 */
	private void ShowGUI() {
		levelGUI.ShowGUI();
	}
	#endregion
	
	/**
	 * TurretView
	 */
	public void EnterTurretView() {
		// Does nothing unless the selected place has a turret.
		if(turretPlace != null && turretPlace.currentWeapon != null) {
			cameraControl.SwitchToTurretView(turretPlace.currentWeapon);
			turretPlace.currentWeapon.HideRanges();
			
			HideGUI();
		}
	}


	/**
	 * SOUND
	 */
	public void SetUnitsAudioVolume(float volume) {
		for(int i = 0; i < Units.Values.Count; i++) {
			// The given volume is scaled by the global sound volume. Example: 0.5 with SoundVolume
			// 0.8 sets 0.4.
			Units.Values[i].audio.volume = volume * SoundManager.Instance.SoundVolume;
		}
	}

	/**
	 * ACCELERATION
	 */
	public void Speedup() {
		++currentSpeedup;
		// Cycles 1, 2, 3 and back to 1. Time.timeScale follows the value, so timers based on
		// Time.time also run faster.
		if (currentSpeedup > 3) currentSpeedup = 1;
		Time.timeScale = currentSpeedup;
		levelGUI.UpdateSpeedupText();
	}

	public void ResetSpeedup() {
		currentSpeedup = 1;
		Time.timeScale = currentSpeedup;
		levelGUI.UpdateSpeedupText();
	}
	
	
	#region GIZMOS DRAW
	void OnDrawGizmos() {
		Gizmos.color = Color.green;		
		// Draws lines between consecutive waypoints in the editor, green for ground and blue for
		// air. Every array entry must be assigned.
		for(int i = 1; i < groundWayPoints.Length; i++) {
			Gizmos.DrawLine(groundWayPoints[i-1].position, groundWayPoints[i].position);
		}
		Gizmos.color = Color.blue;		
		for(int i = 1; i < airWayPoints.Length; i++) {
			Gizmos.DrawLine(airWayPoints[i-1].position, airWayPoints[i].position);
		}
	}
	#endregion	
}
