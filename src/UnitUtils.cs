/*
 * Maps unit types to their stats. GetUnitParameters reads one unit's element from an XML text
 * asset into a UnitParameters, and ApplyUnitParameters copies those values onto a Unit. The usual
 * order is get, check for null, then apply. IsAirUnit classifies a type by the enum value alone.
 */
using System;
using System.Globalization;
using System.Xml;

public class UnitUtils {
    /// <summary>
    /// Each base type has three tiers (base, _2, _3); NOT_SET has no XML element.
    /// </summary>
    public enum UnitType {
        NOT_SET = 0,
        CAR1 = 1,
        CAR1_2 = 2,
        CAR1_3 = 3,
        CAR2 = 4,
        CAR2_2 = 5,
        CAR2_3 = 6,
        TANK1 = 7,
        TANK1_2 = 8,
        TANK1_3 = 9,
        TANK2 = 10,
        TANK2_2 = 11,
        TANK2_3 = 12,
        AIRPLANE1 = 13,
        AIRPLANE1_2 = 14,
        AIRPLANE1_3 = 15,
        AIRPLANE2=16,
        AIRPLANE2_2=17,
        AIRPLANE2_3=18,
        DIRIGIBLE = 19,
        DIRIGIBLE_2 = 20,
        DIRIGIBLE_3 = 21
    }
	
	/// <summary>
	/// True for all three tiers of the airplane and dirigible families; NOT_SET, cars and tanks
	/// give false.
	/// </summary>
	public static bool IsAirUnit(UnitType unitType)
	{
		return unitType == UnitType.AIRPLANE1 ||
				unitType == UnitType.AIRPLANE1_2 ||
				unitType == UnitType.AIRPLANE1_3 ||
				unitType == UnitType.AIRPLANE2 ||
				unitType == UnitType.AIRPLANE2_2 ||
				unitType == UnitType.AIRPLANE2_3 ||
				unitType == UnitType.DIRIGIBLE ||
				unitType == UnitType.DIRIGIBLE_2 ||
				unitType == UnitType.DIRIGIBLE_3;
	}
	
    public static UnitParameters GetUnitParameters(UnitType unitType,UnityEngine.TextAsset textAsset)
    {
        UnitParameters unitDesc = null;

        // The whole asset is parsed again on every call.
        XmlDocument unitsDoc = new XmlDocument();
        unitsDoc.LoadXml(textAsset.text);
        XmlNode unitNode = null;
        // Each type reads /data/<lowercase name>. NOT_SET, any unmatched value or an absent
        // element leaves unitNode null, and the method then returns null.
        switch (unitType) {
		case UnitType.CAR1:
			unitNode = unitsDoc.SelectSingleNode("/data/car1");
			break;
		case UnitType.CAR1_2:
            unitNode = unitsDoc.SelectSingleNode("/data/car1_2");
			break;
		case UnitType.CAR1_3:
            unitNode = unitsDoc.SelectSingleNode("/data/car1_3");
            break;
		case UnitType.CAR2:
            unitNode = unitsDoc.SelectSingleNode("/data/car2");
			break;
		case UnitType.CAR2_2:
            unitNode = unitsDoc.SelectSingleNode("/data/car2_2");
			break;
		case UnitType.CAR2_3:
            unitNode = unitsDoc.SelectSingleNode("/data/car2_3");
			break;
		case UnitType.TANK1:
            unitNode = unitsDoc.SelectSingleNode("/data/tank1");
			break;
		case UnitType.TANK1_2:
            unitNode = unitsDoc.SelectSingleNode("/data/tank1_2");
			break;
		case UnitType.TANK1_3:
            unitNode = unitsDoc.SelectSingleNode("/data/tank1_3");
			break;
		case UnitType.TANK2:
            unitNode = unitsDoc.SelectSingleNode("/data/tank2");
			break;
		case UnitType.TANK2_2:
            unitNode = unitsDoc.SelectSingleNode("/data/tank2_2");
			break;
		case UnitType.TANK2_3:
            unitNode = unitsDoc.SelectSingleNode("/data/tank2_3");
			break;
		case UnitType.AIRPLANE1:
            unitNode = unitsDoc.SelectSingleNode("/data/airplane1");
			break;
		case UnitType.AIRPLANE1_2:
            unitNode = unitsDoc.SelectSingleNode("/data/airplane1_2");
			break;
		case UnitType.AIRPLANE1_3:
            unitNode = unitsDoc.SelectSingleNode("/data/airplane1_3");
			break;
		case UnitType.AIRPLANE2:
            unitNode = unitsDoc.SelectSingleNode("/data/airplane2");
			break;
		case UnitType.AIRPLANE2_2:
            unitNode = unitsDoc.SelectSingleNode("/data/airplane2_2");
			break;
		case UnitType.AIRPLANE2_3:
            unitNode = unitsDoc.SelectSingleNode("/data/airplane2_3");
			break;
		case UnitType.DIRIGIBLE:
            unitNode = unitsDoc.SelectSingleNode("/data/dirigible");
			break;
		case UnitType.DIRIGIBLE_2:
            unitNode = unitsDoc.SelectSingleNode("/data/dirigible_2");
			break;
		case UnitType.DIRIGIBLE_3:
            unitNode = unitsDoc.SelectSingleNode("/data/dirigible_3");
			break;
        }
        if(unitNode!=null)
        {
            unitDesc = new UnitParameters();
            // A missing attribute makes the indexer return null, and the .Value access then throws
            // a NullReferenceException.
            unitDesc.health = Convert.ToSingle(unitNode.Attributes["health"].Value, CultureInfo.InvariantCulture);
            unitDesc.speed = Convert.ToSingle(unitNode.Attributes["speed"].Value, CultureInfo.InvariantCulture);
            // is_air_unit must be an integer string: "1" is true and "1.0" throws a
            // FormatException. is_ground_unit is read as a float, so "1" and "1.0" both give true.
            unitDesc.isAirUnit = Convert.ToInt32(unitNode.Attributes["is_air_unit"].Value) == 1;
            unitDesc.isGroundUnit = Convert.ToSingle(unitNode.Attributes["is_ground_unit"].Value, CultureInfo.InvariantCulture) == 1.0f;
            unitDesc.cost = Convert.ToInt32(unitNode.Attributes["cost"].Value);
        }
        return unitDesc;
    }
	
	/// <summary>
	/// maxHealth takes the health just set, so the unit starts full. A null unitParameters throws a
	/// NullReferenceException.
	/// </summary>
	public static void ApplyUnitParameters(UnitParameters unitParameters, Unit unit)
	{
		unit.health = unitParameters.health;
		unit.maxHealth = unit.health;
		unit.speed = unitParameters.speed;
		unit.IsAirUnit = unitParameters.isAirUnit;
		unit.IsGroundUnit = unitParameters.isGroundUnit;
		unit.cost = unitParameters.cost;
	}
            
}
