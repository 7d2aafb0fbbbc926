using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Equipment
{
	public EquipmentID ID = EquipmentID.None;
	public int Price = 0;
	public int Rank = 0;
	
	public List<EquipmentTypevalue> typeval = new List<EquipmentTypevalue>();
	
	public List<EquipmentID> upgradeitem = new List<EquipmentID>();
	
	/// <summary>
	/// Stays empty until the item is read from the csv file.
	/// </summary>
	public string desc_key = String.Empty;		// csv 파일에서 읽혀질 때 할당됨.
	
	public Equipment( EquipmentID itemID )
	{
		ID = itemID;
		Price = 0;
		Rank = 0;
	}
	
	public EquipmentTypevalue GetEquipmentType(EquipmentType _type)
	{
		foreach (EquipmentTypevalue type in typeval)
		{
			if(type.type == _type)
			{
				return type;
			}			
		}		
		return null;
	}
	
	public EquipmentCategory GetEquipmentType( EquipmentID itemID )
	{
		// Category comes from the enum ordering of IDs: sword from Sword_1 up to Gloves_1, gloves up to
		// Armor_1, armor up to Boots_1, and boots from Boots_1 on. Anything below Sword_1 is None.
		if(itemID >= EquipmentID.Sword_1 && itemID < EquipmentID.Gloves_1)
		{
			return EquipmentCategory.Sword;			
		}
		else if(itemID >= EquipmentID.Gloves_1 && itemID < EquipmentID.Armor_1)
		{
			return EquipmentCategory.Gloves;			
		}
		else if(itemID >= EquipmentID.Armor_1 && itemID < EquipmentID.Boots_1)
		{
			return EquipmentCategory.Armor;			
		}
		else if(itemID >= EquipmentID.Boots_1)
		{
			return EquipmentCategory.Boots;			
		}
		else
		{
			return EquipmentCategory.None;			
		}
	}
}


[Serializable]
public class EquipmentTypevalue
{
	public EquipmentType type;
	public float ADDvalue = 0f;
	public float Mulvalue = 1.0f;
	
	/// <summary>
	/// The neutral bonus is adding 0 and multiplying by 1.
	/// </summary>
	public EquipmentTypevalue( EquipmentType _type )
	{
		type = _type;
		ADDvalue = 0f;
		Mulvalue = 1.0f;
	}
}
