/*
 * Row y of spans; FogCalcInfo.GetCalcRow creates it with one span over the whole width.
 */
using UnityEngine;
using System.Collections.Generic;

public class FogCalcRow
{
	public List<FogCalcLineNode> listCalcNode = new List<FogCalcLineNode>();

	public int nodeCount;
	
	public int y;

	public void AddValue(int x, int width, int val)
	{
		
		
	}
}
