/*
 * A Mask whose raycast filter is inverted. While active, its graphic takes hits only outside its
 * rect, so clicks inside reach what lies beneath.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 盖章，用于制作镂空图案
/// </summary>
public class Hole : Mask
{
    //全局透视函数，ugui的代码基本都是调用的这个函数
    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (!isActiveAndEnabled)
            return true; //无效时相当于忽略镂空
        //镂空区域的作用是不阻挡射线
        return !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera); //取反
    }
}
