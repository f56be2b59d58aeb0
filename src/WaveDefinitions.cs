/*
 * Serializable wave settings: fixed characters with their equipped slot indices, plus the count
 * and limits for random characters.
 */
using UnityEngine;

[System.Serializable]
public class WavePasserEntry
{
	public int passerID;
	public int[] equippedItemIndex;
}

[System.Serializable]
public class WaveEntry
{
	public WavePasserEntry[] setPasserList;
	public int randomPasserQty;
	public int missingMin;
	public int missingMax;
	public int equipMin;
	public int equipMax;
}
