/*
 * Answers equipment lookups by ID with linear scans over listItemDB that skip null entries. When
 * nothing matches, each getter returns a neutral default: null for objects, 0 for added value and
 * price, and 1 for the multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentDB : MonoBehaviour {
	public List<Equipment>	listItemDB = new List<Equipment>();		// item 정보
	
	public Equipment GetEquipment(EquipmentID itemID)
	{
		foreach ( Equipment item  in listItemDB)
		{
			if(null != item)
			{
				if(item.ID == itemID)
				{
					return item;
				}
			}
		}
		
		return null;
	}
	
	public EquipmentTypevalue GetEquipmentType(EquipmentID itemID, EquipmentType _type)
	{
		foreach ( Equipment item  in listItemDB)
		{
			if(null != item)
			{
				if(item.ID == itemID)
				{
					// If the first item with this ID lacks the requested type, the scan continues
					// to any later item that has the same ID.
					foreach ( EquipmentTypevalue _value  in item.typeval)
					{
						if(_value.type == _type)
						{
							return _value;
						}
					}
				}
			}
		}
		return null;
	}
	
	public float GetEquipmentAddValue(EquipmentID itemID, EquipmentType _type)
	{
		foreach ( Equipment item  in listItemDB)
		{
			if(null != item)
			{
				if(item.ID == itemID)
				{
					foreach ( EquipmentTypevalue _value  in item.typeval)
					{
						if(_value.type == _type)
						{
							return _value.ADDvalue;
						}
					}
				}
			}
		}
		return 0f;
	}
	
	public float GetEquipmentMulValue(EquipmentID itemID, EquipmentType _type)
	{
		foreach ( Equipment item  in listItemDB)
		{
			if(null != item)
			{
				if(item.ID == itemID)
				{
					foreach ( EquipmentTypevalue _value  in item.typeval)
					{
						if(_value.type == _type)
						{
							return _value.Mulvalue;
						}
					}
				}
			}
		}
		// Multiplying by 1.0 leaves a value unchanged, so a missing item or type has no effect on
		// the result.
		return 1.0f;
	}
	
	public int GetEquipmentPrice( EquipmentID itemID )
	{
		foreach ( Equipment item  in listItemDB)
		{
			if(null != item)
			{
				if(item.ID == itemID)
				{
					return item.Price;
				} 
			}
		}

		return 0;
	}
}
