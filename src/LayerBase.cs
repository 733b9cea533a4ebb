/*
 * onEnter does nothing; onExit hides the object, then destroys it.
 */
using UnityEngine;

public class LayerBase : MonoBehaviour
{
    public void onEnter()
    {
        
    }

    public void onExit()
    {
        gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

}
