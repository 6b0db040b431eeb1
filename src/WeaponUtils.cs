/*
 * Reads a weapon's stats from an XML text asset and copies them onto a Weapon. GetWeaponParameters
 * parses the whole asset on every call and picks the element under /data named for the requested
 * WeaponType. It converts that element's attributes into a WeaponParameters object, or returns
 * null when no element matches. ApplyWeaponParams then copies that object field by field onto a
 * Weapon, scaling only the turret rotation value. Callers must check for null between the two
 * calls, since ApplyWeaponParams reads the parameters without checking.
 */
using UnityEngine;

using System.Globalization;
using System.Xml;

public class WeaponUtils
{
    /// <summary>
    /// The numeric values are set explicitly. NOT_SET is 0, the default for an unassigned enum
    /// field, and has no case in GetWeaponParameters, so asking for it returns null.
    /// </summary>
    public enum WeaponType
    {
        NOT_SET = 0,
        HEAVY_GUN = 1,
        CANNON = 2,
        ARTILLERY = 3,
		TESLA = 4,
        FLAK_CANNON = 5
    }

    // Загружает характеристики оружия из xml файла:
    public static WeaponParameters GetWeaponParameters(WeaponType weaponType, TextAsset textAsset)
    {
        WeaponParameters weaponParameters = null;

        XmlDocument xmlDocument = new XmlDocument();
        // Malformed XML in the asset makes LoadXml throw before any lookup.
        xmlDocument.LoadXml(textAsset.text);
        XmlNode node = null;

        // Any type without a case here, NOT_SET included, leaves node null, so no parameters are
        // built.
        switch (weaponType)
        {
            case WeaponType.HEAVY_GUN:
                node = xmlDocument.SelectSingleNode("/data/heavy_gun");
                break;
            case WeaponType.CANNON:
                node = xmlDocument.SelectSingleNode("/data/cannon");
                break;
            case WeaponType.ARTILLERY:
                node = xmlDocument.SelectSingleNode("/data/artillery");
                break;
            case WeaponType.TESLA:
                node = xmlDocument.SelectSingleNode("/data/tesla");
                break;
            case WeaponType.FLAK_CANNON:
                node = xmlDocument.SelectSingleNode("/data/flak_cannon");
                break;
        }

        if (node != null)
        {
            weaponParameters = new WeaponParameters();

            // Every attribute below is required; a missing one makes the indexer return null and
            // reading Value throws. Numbers use a dot, whatever the system's culture.
            weaponParameters.damage = System.Convert.ToSingle(node.Attributes["damage"].Value, CultureInfo.InvariantCulture);
            weaponParameters.minDistance = System.Convert.ToSingle(node.Attributes["min_distance"].Value, CultureInfo.InvariantCulture);
            weaponParameters.maxDistance = System.Convert.ToSingle(node.Attributes["max_distance"].Value, CultureInfo.InvariantCulture);
            weaponParameters.fireRate = System.Convert.ToSingle(node.Attributes["fire_rate"].Value, CultureInfo.InvariantCulture);
            weaponParameters.projectileSpeed = System.Convert.ToSingle(node.Attributes["projectile_speed"].Value, CultureInfo.InvariantCulture);
            // A flag is true only for the integer 1; 0, 2 or -1 all give false, and text that is
            // not an integer throws a FormatException.
            weaponParameters.canTargetAirUnits = System.Convert.ToInt32(node.Attributes["can_target_air_units"].Value) == 1;
            weaponParameters.canTargetGroundUnits = System.Convert.ToInt32(node.Attributes["can_target_ground_units"].Value) == 1;
            // Integer attributes must be whole numbers: a value such as 1.5 throws a
            // FormatException rather than being rounded.
            weaponParameters.projectileNumber = System.Convert.ToInt32(node.Attributes["projectile_number"].Value);
            weaponParameters.projectileFriquency = System.Convert.ToSingle(node.Attributes["projectile_friquency"].Value, CultureInfo.InvariantCulture);
            weaponParameters.areaOfEffect = System.Convert.ToSingle(node.Attributes["area_of_effect"].Value, CultureInfo.InvariantCulture);
            weaponParameters.cost = System.Convert.ToInt32(node.Attributes["cost"].Value);
            weaponParameters.upgrade_cost_1 = System.Convert.ToInt32(node.Attributes["upgrade_cost_1"].Value);
            weaponParameters.upgrade_cost_2 = System.Convert.ToInt32(node.Attributes["upgrade_cost_2"].Value);
            weaponParameters.upgrade_damage_1 = System.Convert.ToInt32(node.Attributes["upgrade_damage_1"].Value);
            weaponParameters.upgrade_damage_2 = System.Convert.ToInt32(node.Attributes["upgrade_damage_2"].Value);
            weaponParameters.upgrade_fire_rate_1 = System.Convert.ToInt32(node.Attributes["upgrade_fire_rate_1"].Value);
            weaponParameters.upgrade_fire_rate_2 = System.Convert.ToInt32(node.Attributes["upgrade_fire_rate_2"].Value);
            weaponParameters.turretRotationModifier = System.Convert.ToInt32(node.Attributes["turret_rotation_modifier"].Value);
        }

        // Null here means either the type has no case above or the asset lacks that element.
        return weaponParameters;
    }

    // Применяет характеристики к оружию:
    public static void ApplyWeaponParams(WeaponParameters weaponParameters, Weapon weapon)
    {
        // A null weaponParameters, which GetWeaponParameters can return, throws a
        // NullReferenceException on this first read, before any field of weapon changes.
        weapon.damage = weaponParameters.damage;
        weapon.minDistance = weaponParameters.minDistance;
        weapon.maxDistance = weaponParameters.maxDistance;
        weapon.fireRate = weaponParameters.fireRate;
        weapon.projectileSpeed = weaponParameters.projectileSpeed;
        weapon.canTargetAirUnits = weaponParameters.canTargetAirUnits;
        weapon.canTargetGroundUnits = weaponParameters.canTargetGroundUnits;
        weapon.projectileNumber = weaponParameters.projectileNumber;
        weapon.projectileFriquency = weaponParameters.projectileFriquency;
        weapon.areaOfEffect = weaponParameters.areaOfEffect;
        weapon.cost = weaponParameters.cost;
        weapon.upgrade_cost_1 = weaponParameters.upgrade_cost_1;
        weapon.upgrade_cost_2 = weaponParameters.upgrade_cost_2;
        weapon.upgrade_damage_1 = weaponParameters.upgrade_damage_1;
        weapon.upgrade_damage_2 = weaponParameters.upgrade_damage_2;
        weapon.upgrade_fire_rate_1 = weaponParameters.upgrade_fire_rate_1;
        weapon.upgrade_fire_rate_2 = weaponParameters.upgrade_fire_rate_2;
        // The file holds this as a whole number that is divided by 100 here, so 150 becomes 1.5
        // and 75 becomes 0.75.
        weapon.turretRotationModifier = weaponParameters.turretRotationModifier / 100.0f;
    }
}
