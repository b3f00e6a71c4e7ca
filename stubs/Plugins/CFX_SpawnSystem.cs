// Stand-in for Cartoon FX (CFX_SpawnSystem): a fresh copy instead of a pooled one.
using UnityEngine;

public class CFX_SpawnSystem
{
    public static GameObject GetNextObject(GameObject sourceObj, bool activateObject)
    {
        GameObject copy = (GameObject)Object.Instantiate(sourceObj, sourceObj.transform.position, sourceObj.transform.rotation);
        copy.SetActive(activateObject);
        return copy;
    }
}
