// Stand-in for NGUI's UIAtlas (not NGUI's code): a named list of sprites; GetSprite finds one by name or gives null.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = string.Empty;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList)
		{
			if (s.name == name)
			{
				return s;
			}
		}
		return null;
	}
}
