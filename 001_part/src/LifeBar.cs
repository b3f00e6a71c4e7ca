/*
 * Each frame, writes a value into the _Cutoff float of the attached renderer's material.
 */
using System;
using UnityEngine;

[Serializable]
public class LifeBar : MonoBehaviour
{
    public LifeBar()
    {
    }

    public virtual void Update()
    {
        // InverseLerp(0, 1, 0) returns 0, so _Cutoff is set to 0 every frame.
        this.GetComponent<Renderer>().material.SetFloat("_Cutoff", Mathf.InverseLerp(0.0f, 1.0f, 0.0f));
    }

    public virtual void Main()
    {
    }
}
