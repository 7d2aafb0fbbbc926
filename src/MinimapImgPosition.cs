/*
 * Static access to the minimap background sprite, exposing its position, scale and a vertical
 * offset; it can also swap and size the background image.
 */
using UnityEngine;

public class MinimapImgPosition : MonoBehaviour {
	
	private UISprite uiSprite;
	
	private Transform myTransform;
	
	// singleton object
	private static MinimapImgPosition instance	= null;
	public static MinimapImgPosition Instance()
	{
		return instance;
	}
	
	void Awake()
	{
		// The most recent Awake replaces any earlier instance.
		instance = this;
		
		myTransform = transform;
		uiSprite = GetComponent<UISprite>();
	}
	
	public Vector3 GetLocalPosition()
	{
		return myTransform.localPosition;
	}
	
	public Vector3 GetLocalScale()
	{
		return myTransform.localScale;
	}
	public float GetScreenOffsetValue()
	{
		// Local y minus the y scale; for y 100 and scale 150 this is -50.
		return myTransform.localPosition.y - myTransform.localScale.y;
	}
	
	private void UpdateMinimapBackgroundImg(string spriteName)
	{
		// Utilities.CheckSpriteName receives "blockImg" as its third argument; any result other
		// than "blockImg" is dimmed to half grey at half alpha.
		uiSprite.spriteName = Utilities.CheckSpriteName(uiSprite, spriteName, "blockImg");
		
		if(uiSprite.spriteName != "blockImg")
		{
			uiSprite.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		
		//set image size
		myTransform.localScale = new Vector3(150.0f, 150.0f, 1.0f);
	}
}
