/*
 * Static helpers shared by game code: unit type from an ID range, the Charactor component on a
 * collider, 2D rotation about a pivot, and UI scaling chosen by screen height.
 */
using UnityEngine;

// 이 곳을 통해 일괄 구조 변경이 필요하다면, 이 곳을 수정.


	public class ClHelper
	{
		
		//------------------------------------------------------
		//
		// get AI unit type
		//
		//------------------------------------------------------
		public static UNIT_TYPE GetUnitType( EUnitID unitIdx )
		{
			// IDs below 1000 are heroes, 1000 to 1999 are minions, and 2000 and up are turrets;
			// for example, 1500 gives MINION.
			if ( (int)unitIdx < 1000 )	return UNIT_TYPE.HERO;
			if ( (int)unitIdx < 2000 )				return UNIT_TYPE.MINION;
			return UNIT_TYPE.TURRET;
		}

		public static Charactor GetUnit( Collider other )
		{ 
			return	other.GetComponent<Charactor>();
		}	

		// pivot축을 중심으로 지정한 각만큼 회전한 좌표를 리턴한다. angle은 라디안이다.
		public static Vector2 RotateByAngleV2D(Vector2 v, Vector2 pivot, float angle)
		{
			Vector2 res;
			
			float _cos = Mathf.Cos(angle);
			float _sin = Mathf.Sin(angle);
			
			// Shifts v to pivot-relative coordinates, rotates it counterclockwise and shifts it
			// back; for example, v (1,0), pivot (0,0) and angle π/2 give (0,1).
			v = v - pivot;
			
			float x = v.x;
			res.x = (x * _cos) - ((v.y) * _sin) + pivot.x;
			res.y = (x * _sin) + ((v.y) * _cos) + pivot.y;
			
			return res;
		}

		// 해상도 관련 함수.
		private static bool IsVeryBigsizeResolution ()
		{
			return Screen.height > 1190f;
		}
		
		private static bool IsBigsizeResolution ()
		{
			return Screen.height > 700f;
		}
		
		public static bool IsSmallResolution ()
		{
			return Screen.height < 600f;
		}
		
		public static bool Is320Resolution ()
		{
			return Screen.height <= 320f;
		}
		
		public static bool Screen3by4 ()
		{
			// Screen.width is an int, so width/4 truncates; the result is true when three quarters
			// of the width is within one pixel of the height, as with 1024x768, which gives 768.
			return ((Screen.width/4)*3 >= (Screen.height-1)) && !((Screen.width/4)*3 > (Screen.height+1));
		}
		
		public static void SetScaleByResolution(Transform uiTransform, float veryBigRatio, float bigRatio, float normalRatio, float smallRatio, float _480Ratio)
		{			
			if(null == uiTransform)
			{
				return;
			}
			
			// The order of checks matters: above 1190 and above 700 come first, then 320 or less
			// before below 600, so height 320 takes _480Ratio, 480 takes smallRatio, and 600 to
			// 700 gets normalRatio.
			if(IsVeryBigsizeResolution())
			{
				uiTransform.localScale = new Vector3(veryBigRatio, veryBigRatio, veryBigRatio);
			}	
			else if(IsBigsizeResolution())
			{
				uiTransform.localScale = new Vector3(bigRatio, bigRatio, bigRatio);
			}
			else if(Is320Resolution())
			{
				uiTransform.localScale = new Vector3(_480Ratio, _480Ratio, _480Ratio);
			}
			else if(IsSmallResolution())
			{
				uiTransform.localScale = new Vector3(smallRatio, smallRatio, smallRatio);
			}
			else
			{
				uiTransform.localScale = new Vector3(normalRatio, normalRatio, normalRatio);
			}
		}
		

	}
