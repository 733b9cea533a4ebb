/*
 * Applies a fixed sorting order once in Start. UI objects get an override-sorting Canvas, which is
 * added if missing. Other objects have every child Renderer's sortingOrder set instead, and later
 * changes to order are not reapplied.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {
	public int order;

    public bool isUI = true;

	// Use this for initialization
	void Start () 
    {
        if (isUI)
        {
            Canvas c = GetComponent<Canvas>();
            if (c == null)
            {
                c = gameObject.AddComponent<Canvas>();
            }
            c.overrideSorting = true;
            c.sortingOrder = order;
            
        }
        else
        {
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            for(int i=0;i<renderers.Length;i++)
            {
                renderers[i].sortingOrder = order;
            }           
        }
        
    }
}
