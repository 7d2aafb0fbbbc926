using UnityEngine;
using System.Collections.Generic;

public class FogCalcInfo
{
	public int rowCount;
	
	public List<FogCalcRow> listCalcRow = new List<FogCalcRow>();

	/// <summary>
	/// Returns the existing row for y and then ignores initWidth; a new row starts as one
	/// zero-valued node covering x 0 to initWidth.
	/// </summary>
	public FogCalcRow GetCalcRow(int y, int initWidth)
	{
		// 이미 있는지 찾기.
		foreach (FogCalcRow calcRow in listCalcRow)
		{
			if (calcRow.y == y)
				return calcRow;
		}
		
		// 없으면 만들어서 추가.
		FogCalcRow newCalcRow = new FogCalcRow();
		
		newCalcRow.y = y;		// 행 번호 저장
		
		FogCalcLineNode newNode = new FogCalcLineNode();
		newNode.x = 0;
		newNode.width = initWidth;
		newNode.val = 0;
		
		newCalcRow.listCalcNode.Add(newNode);		// 행 하나만큼에 대한 초기값 설정
		
		listCalcRow.Add(newCalcRow); // 리스트에 등록.
		
		return newCalcRow;
	}
}
