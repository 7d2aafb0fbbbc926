/*
 * Drives the hero selection screen. Start saves the camera's original pose and the heroes'
 * rotations, builds a sound list for each hero and hooks those lists to animation events. Picking
 * a hero sets a look target, requests a zoom-in and opens the side panels. Update then snaps the
 * camera to a fixed pose for that hero, and BACK reverses this through ZoomOut. GameStart checks
 * the tutorial flag and the heart count before it shows the confirm dialog. Confirm_Yes stores the
 * hero, spends a heart unless play is unlimited, saves and loads the loading scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartGame : MonoBehaviour {

	public Warring				_warring;

	public GameObject 			_heroSelectionField;
	public Camera 				_heroSelectionFieldCamera;
	/// <summary>
	/// These hold the camera's position, rotation and field of view as captured in Start, and
	/// zooming out restores them.
	/// </summary>
	public Vector3 				prevFieldCameraPos;
	public Quaternion 			prevFieldCameraRotate;
	public float 				prevFieldCameraView;
	
	public Vector3 				_heroSelectionFieldCamera_LookPos = Vector3.zero;
	public Vector3 				_heroSelectionFieldCamera_LookTargetPos = new Vector3();

	public MainUI				_main;
	public ConfirmforStart		_confirm;
	public PlayerData			_playdata;
	
	public GameObject			start_button;
	public GameObject			back_button;
	
	public EUnitID				selectheroID;
	
	/// <summary>
	/// True while a hero is selected. BACK undoes the zoom and resets the animations only when this
	/// is set.
	/// </summary>
	public bool					bselect;
	
	public GameObject 			hero1_Parant;
	public GameObject 			hero1;
	public Quaternion 			prev_hero1rotation;

	public GameObject 			hero2_Parant;
	public GameObject 			hero2;
	public Quaternion 			prev_hero2rotation;

	/// <summary>
	/// These are the zoom requests that Update acts on. ZoomIn and ZoomOut each set one flag and
	/// clear the other.
	/// </summary>
	public bool 				iszoomin;
	public bool 				iszoomout;

	public List<SoundEventInfo> hero1_animationSound = new List<SoundEventInfo>();
	public List<SoundEventInfo> hero2_animationSound = new List<SoundEventInfo>();
	
	private float hero1zoomin = 26.9f;
	private float hero2zoomin = 26.9f;
	
	public void Start() {
		_playdata = PlayerData.instance;
		
		// Each entry pairs an animation clip name with a time in seconds and a sound path. Its
		// index in the list becomes the event's int parameter, which SelectHero.AnimSound uses to
		// pick the entry.
		hero1_animationSound.Add( new SoundEventInfo( "select action", 0.4f, "Sound/Swing_LargeMace_Swipe" ));
		hero1_animationSound.Add( new SoundEventInfo( "select action", 1.14f,"Sound/Hit_MetalJunk2" ));
		hero1_animationSound.Add( new SoundEventInfo( "select action", 2.64f, "Sound/VB02_65_03_Hmm_Pensive2_M" ));		
		hero2_animationSound.Add( new SoundEventInfo( "select action", 1.35f, "Sound/Female_LS_E_AttackGrunt01" ));
		
		prevFieldCameraPos = _heroSelectionFieldCamera.transform.position;
		prevFieldCameraRotate = _heroSelectionFieldCamera.transform.rotation;
		prevFieldCameraView = _heroSelectionFieldCamera.fieldOfView;
		
		start_button.SetActiveRecursively(false);
		back_button.SetActiveRecursively(false);
		
		prev_hero1rotation = hero1.transform.rotation;
		prev_hero2rotation = hero2.transform.rotation;
		
		// The receiver and InitUnitAnimEvent share the same list object, so event indexes line up
		// with the list entries.
		hero1.GetComponent<SelectHero>().animEventSounds = hero1_animationSound;
		hero2.GetComponent<SelectHero>().animEventSounds = hero2_animationSound;
		
		InitUnitAnimEvent( hero1, hero1_animationSound );
		InitUnitAnimEvent( hero2, hero2_animationSound );
	}

	public void Update() {
		if(iszoomin) {
			if(selectheroID != EUnitID.UIDC_NONE) {
				// The zoom-in ends only when the camera's x exactly equals the stored look
				// target's x. Until then, every frame reapplies the hero's fixed pose and reopens
				// the nick and heart panels.
				if (_heroSelectionFieldCamera.transform.position.x == _heroSelectionFieldCamera_LookTargetPos.x) {
					iszoomin = false;
				}
				else {
					//Zoom + Target x position
					_main.OnNick();
					_main.OnHeart();

					// Each hero has a hard-coded camera pose. Picking melee hides hero2's group,
					// picking ranged hides hero1's group, and the dragon knight hides neither.
					if(selectheroID == EUnitID.UIDC_DragonKnight) {
						_heroSelectionFieldCamera.transform.position = new Vector3(-227.2097f, 100f , -193.4682f);
						_heroSelectionFieldCamera.transform.rotation = new Quaternion(0.04241418f, 0.2332232f, -0.01018274f, 0.9714444f);
						_heroSelectionFieldCamera.fieldOfView = hero1zoomin;
					}
					else if(selectheroID == EUnitID.UIDC_Melee) {
						_heroSelectionFieldCamera.transform.position = new Vector3(-274.582f, 77.78665f , -218.8862f);
						_heroSelectionFieldCamera.transform.rotation = new Quaternion(0.04241418f, 0.2332232f, -0.01018274f, 0.9714444f);
						_heroSelectionFieldCamera.fieldOfView = hero1zoomin;

						hero2_Parant.SetActiveRecursively(false);
					}
					else if(selectheroID == EUnitID.UIDC_Range) {
						_heroSelectionFieldCamera.transform.position = new Vector3(-199.9232f, 70.88142f , -218.8862f);
						_heroSelectionFieldCamera.transform.rotation = new Quaternion(0.04241418f, 0.2332232f, -0.01018274f, 0.9714444f);
						_heroSelectionFieldCamera.fieldOfView = hero2zoomin;

						hero1_Parant.SetActiveRecursively(false);
					}
				}			
			}
		}

		// Runs only after the selection is cleared. It shows both hero groups again and restores
		// the saved pose, then stops on a later frame once the camera's x matches the saved x.
		if(iszoomout && selectheroID == EUnitID.UIDC_NONE) {
			if (_heroSelectionFieldCamera.transform.position.x == prevFieldCameraPos.x) {
				iszoomout = false;
			}
			else {
				hero1_Parant.SetActiveRecursively(true);
				hero2_Parant.SetActiveRecursively(true);

				_heroSelectionFieldCamera.transform.position = prevFieldCameraPos;
				_heroSelectionFieldCamera.transform.rotation = prevFieldCameraRotate;
				_heroSelectionFieldCamera.fieldOfView = prevFieldCameraView;
			}
		}

		// A hero whose animation has finished blends back into the idle clip over 0.05 seconds.
		if(!hero1.animation.isPlaying) {
			hero1.animation.CrossFade("select ready", 0.05f);
		}
		if(!hero2.animation.isPlaying) {
			hero2.animation.CrossFade("select ready", 0.05f);
		}
	}
	
	public void BACK() {
		start_button.SetActiveRecursively(false);
		back_button.SetActiveRecursively(false);
		
		if(bselect) {
			ZoomOut();
			// Update's zoom-out branch requires UIDC_NONE, so this must be cleared for ZoomOut to
			// take effect.
			selectheroID = EUnitID.UIDC_NONE;
			hero1.animation.Play("select ready");
			hero2.animation.Play("select ready");
		}
		
		_main.OnAllHide();
		_main.OnMenu();
		
		bselect = false;
	}
	
	public void GameStart() {
		// If the tutorial has not been seen, the player is sent back to the how-to-play screen
		// instead. The flag is then set and saved, so the next attempt goes on.
		if (_playdata.see_firsthowtoplay) {
			// With no hearts left, a warning is shown in place of the confirm dialog.
			if (_playdata.heart_count > 0) {
				if(selectheroID == EUnitID.UIDC_DragonKnight) {
					_confirm.gameObject.SetActiveRecursively(true);
					// Points the shared confirm dialog at this object. With no hero selected, no
					// dialog opens, but the buttons are still hidden.
					if (_confirm._target != transform) {
						_confirm._target = transform;
					}
				}
				else if(selectheroID == EUnitID.UIDC_Melee) {
					_confirm.gameObject.SetActiveRecursively(true);
					if (_confirm._target != transform) {
						_confirm._target = transform;
					}
				}
				else if(selectheroID == EUnitID.UIDC_Range) {
					_confirm.gameObject.SetActiveRecursively(true);
					if (_confirm._target != transform) {
						_confirm._target = transform;
					}
				}
				
				start_button.SetActiveRecursively(false);
				back_button.SetActiveRecursively(false);
			}
			else {
				_warring.gameObject.SetActiveRecursively(true);
				_warring.Set("No_Left_Coin", "Please_Recharged_Coin");
			}
		}
		else {
			// BACK returns to the menu, and OnAllHide then hides it again, so only the warning and
			// the tutorial stay visible.
			BACK();
			
			_main.OnAllHide();
			_warring.gameObject.SetActiveRecursively(true);
			_warring.Set(string.Empty, "Please_Watch_How_to_Play");
			_main.OnHowToPlay();
			
			_playdata.see_firsthowtoplay = true;
			_playdata.Save();
		}
	}
	
	/// <summary>
	/// The three selection handlers differ only in the look target, which hero plays select action
	/// and the stored ID. The dragon knight targets hero1 and keeps both heroes idle.
	/// </summary>
	public void dragonknight() {		
		_heroSelectionFieldCamera_LookTargetPos = hero1.transform.position;
		
		ZoomIn();

		_main.OnAllHide();
		_main.OnNick();
		_main.OnHeart();
		_main.OnCash();
		
		hero1.animation.Play("select ready");
		hero2.animation.Play("select ready");

		start_button.SetActiveRecursively(true);
		back_button.SetActiveRecursively(true);
		
		selectheroID = EUnitID.UIDC_DragonKnight;
		
		bselect = true;
	}
	
	public void melee() {
		_heroSelectionFieldCamera_LookTargetPos = hero1.transform.position;
		ZoomIn();
		
		_main.OnAllHide();
		_main.OnNick();
		_main.OnHeart();
		_main.OnCash();

		hero1.animation.Play("select action");
		hero2.animation.Play("select ready");

		start_button.SetActiveRecursively(true);
		back_button.SetActiveRecursively(true);

		selectheroID = EUnitID.UIDC_Melee;
		
		bselect = true;
	}
	
	public void ranged() {
		_heroSelectionFieldCamera_LookTargetPos = hero2.transform.position;
		ZoomIn();
		
		_main.OnAllHide();
		_main.OnNick();
		_main.OnHeart();
		_main.OnCash();
		
		hero1.animation.Play("select ready");
		hero2.animation.Play("select action");
	
		start_button.SetActiveRecursively(true);
		back_button.SetActiveRecursively(true);

		selectheroID = EUnitID.UIDC_Range;
		
		bselect = true;
	}
	
	public void ZoomIn() {
		iszoomin = true;
		iszoomout = false;
	}

	public void ZoomOut() {
		iszoomin = false;
		iszoomout = true;
	}
	
	public void Confirm_Yes() {
		_confirm.gameObject.SetActiveRecursively(false);
		
		_playdata.selecthero = selectheroID;
		
		// Unlimited players keep their hearts. Otherwise one heart is spent before the save, so
		// the cost persists across the scene change.
		if(!_playdata.unlimite) {
			_playdata.Use_Heart();
		}
		
		_playdata.Save();
		
		Application.LoadLevel("loading");
	}
	
	public void Confirm_No() {
		_confirm.gameObject.SetActiveRecursively(false);
		BACK();
	}

	/// <summary>
	/// For each sound entry, adds an event carrying the entry's index to every clip of the object's
	/// animation whose name matches the entry's clip name.
	/// </summary>
	private void InitUnitAnimEvent( GameObject go, List<SoundEventInfo> animEventSounds )
	{
		for( int i=0; i<animEventSounds.Count; ++i )
		{
			SoundEventInfo animEvents = animEventSounds[i];
			foreach (AnimationState state in go.animation)
			{
				if(state.clip.name == animEvents.ani)
				{
					AnimationEvent evt = AddAnimationEvt( animEvents, "AnimSound", i );
					state.clip.AddEvent(evt);		
				}
			}
		}
	}
	
	private AnimationEvent AddAnimationEvt(AnimEventInfo e, string functionName, int intParameter )
	{
		AnimationEvent evt = new AnimationEvent();
		// Events fire 0.05 seconds early, clamped at zero, e.g. 0.4 becomes 0.35 and 0.03 becomes
		// 0.
		evt.time = e.time-0.05f;
		if( evt.time < 0.0f )
			evt.time = 0.0f;
		evt.functionName = functionName;
		evt.intParameter = intParameter;
		
		return evt;
	}	
}
