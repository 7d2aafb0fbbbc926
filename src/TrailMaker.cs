using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A weapon trail: while Emit is on it keeps samples of its position, and drops each sample once
/// it is older than lifeTime (shorter when the animation plays faster).
/// </summary>
public class TrailMaker : MonoBehaviour
{
	public bool Emit = true;
	public float animationSpeed = 1f;
	public float lifeTime = 0.2f;
	public float minDistance = 0.1f;

	private List<ClTrailSection> sections = new List<ClTrailSection>();

	void LateUpdate()
	{
		float now = Time.time;
		Vector3 position = transform.position;

		if (Emit && (sections.Count == 0 || (sections[0].point - position).sqrMagnitude > minDistance * minDistance))
		{
			sections.Insert(0, new ClTrailSection(position, now));
		}

		float life = lifeTime / Mathf.Max(animationSpeed, 0.01f);
		while (sections.Count > 0 && now - sections[sections.Count - 1].time > life)
		{
			sections.RemoveAt(sections.Count - 1);
		}
	}
}
