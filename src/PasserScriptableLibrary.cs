/*
 * Asset holding the character entries, indexed by character ID through PasserLibManager.
 */
using UnityEngine;

[System.Serializable][CreateAssetMenu]
public class PasserScriptableLibrary : ScriptableObject
{
    [SerializeField] public PasserData[] PasserLibrary;

}
