/*
 * At Start, caches the game, the saved player data and the unit currently under control. It looks
 * up Equipment records from the game's equipment database by ID.
 */
using UnityEngine;

public class EquipmentManager : MonoBehaviour {
	
	public ClGame       game				= null;
	public PlayerData	_playdata			= null;
	
	public Charactor	_currentChar		= null;

	// Use this for initialization
	public void Start ()
	{
		game	  = ClGame.Instance();
		_playdata = PlayerData.instance;
		
		// Captured once at Start; later changes of the controlled unit are not picked up here.
		_currentChar = game.currentControlUnit;
	}
	
	public Equipment IDtoEquipment(EquipmentID itemID)
	{
		Equipment equipment = game.equipmentDb.GetEquipment(itemID);
		return equipment;
	}
}
