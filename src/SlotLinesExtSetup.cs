/*
 * Inspector settings for drawing pay lines. GetColorByLine gives every scatter-type set one shared
 * colour and other lines the LineColors entry at their index.
 */
using UnityEngine;

public class SlotLinesExtSetup : MonoBehaviour
{

	public string LayerName;

	public Transform LeftCornerObject;

	public Transform RightCornerObject;

	public float OffsetCenterY;

	public Color ScatterLineColor;

	public Color[] LineColors;

	public float[] LineOffsetY;

	public Color GetColorByLine(int LineNumber,SetsType SetType)
	{
		if(SetType==SetsType.scatter){
			return ScatterLineColor;
		}
		return LineColors[LineNumber];
	}
}
