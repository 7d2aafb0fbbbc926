/*
 * One span of a row: start x, width, value and a link to the next span.
 */
using UnityEngine;

public class FogCalcLineNode
{
	public FogCalcLineNode next;
	
	public int x;
	public int val;
	public int width;
}
