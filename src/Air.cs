/*
 * Button click handler that calls LayerHome's stopAirAudio and then OnAirClick, in that order.
 */
using UnityEngine;
using UnityEngine.UI;
public class Air : MonoBehaviour
{
    public void onBtnClick()
    {
        LayerHome.Instance.stopAirAudio();
        LayerHome.Instance.OnAirClick();
    }
}
