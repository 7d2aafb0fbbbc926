/*
 * Turns the child TrailMaker trails on and off during one animation clip. Start converts the start
 * and end times into fractions of the clip. Update follows the clip's normalized time, enabling
 * emission when playback crosses the start point and disabling it when playback crosses the end
 * point. When the clip stops, every trail is switched off once and the timing resets for the next
 * play.
 */
using UnityEngine;

public class TrailPlayer : MonoBehaviour {
	
	public bool autoSettingTrailMaker = true;
	
	public string animationName = string.Empty;
	
	private AnimationClip _animation;
	private AnimationState _animationState;
	
	private bool _firstFrame = true;
	
	public float _startTimeSec;
	public float _endTimeSec;
	private float _startN;
	private float _endN;
	
	private float _time;
	private float _prevTime;
	private float _prevAnimTime;
	
	public TrailMaker[] _trails;
	
	private float animationBaseFrame = 30;

	void Start () {
		_animation = animation.GetClip(animationName);
		if (_animation == null) {
			// Falls back to the clip named attack when the named clip is missing.
			animationName = "attack";
			_animation = animation.GetClip(animationName);
		}
		
		// Seconds are scaled at a 30-frame base against the clip's frame count. For example, a 1 s
		// clip at 60 fps gives refFrame 60, so a _startTimeSec of 0.25 maps to 0.25*30/60 = 0.125.
		float refFrame = _animation.frameRate*_animation.length;
		_startN = _startTimeSec*animationBaseFrame/refFrame;
		_endN = _endTimeSec*animationBaseFrame/refFrame;
		
		_animationState = animation[_animation.name];
		
		// Auto setting LiveTrails
		if (autoSettingTrailMaker == true) {
			_trails = GetComponentsInChildren<TrailMaker>();
			
			foreach (TrailMaker mf in _trails) {
				mf.Emit = false;
			}
		}
	}
	
	bool isInit = false;
	
	void Update () {
		if (!animation.IsPlaying(animationName)) {
			// isInit makes the stop reset run once per stop rather than every frame.
			if (isInit == true)
				return;
			
			isInit = true;
			
			_firstFrame = true;
			
			_time = 0.0f;
			_prevTime = 0.0f;
			_prevAnimTime = 0.0f;
			
			foreach (TrailMaker mf in _trails) {
				mf.Emit = false;
			}
			return;
		}
		
		// Adds the change in normalizedTime since last frame to the running time.
		_time += _animationState.normalizedTime - _prevAnimTime;
		
		// Past 1.0 the time wraps back by one; on the first frame it is kept and only the flag is
		// cleared.
		if (_time > 1.0f || _firstFrame) {
			if (!_firstFrame) --_time;
			_firstFrame = false;
		}
		
		// Edge condition.
		if (_prevTime < _startN && _time >= _startN) {			
			foreach (TrailMaker mf in _trails) {
				mf.Emit = true;
				mf.animationSpeed = _animationState.speed;
			}
		}
		else if (_prevTime < _endN && _time >= _endN) {			
			foreach (TrailMaker mf in _trails) {
				mf.Emit = false;
				mf.animationSpeed = _animationState.speed;
			}
		}
		
		
		
		_prevTime = _time;
		_prevAnimTime = _animationState.normalizedTime;
		isInit = false;
	}
	
}
