/*
 * An Image that draws only where the stencil lacks the full mask bits of its depth, so an
 * enclosing Mask punches a hole in it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.U2D;
using UnityEngine.Serialization;
using UnityEngine.Rendering;
using UnityEngine.UI;


/// <summary>
/// 盖章，用于制作镂空图案
/// </summary>
public class HoleImage : Image
{
   public override Material GetModifiedMaterial(Material baseMaterial)
    {
        var toUse = baseMaterial;

        if (m_ShouldRecalculateStencil)
        {
            var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
            m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
            m_ShouldRecalculateStencil = false;
        }

        var maskComponent = GetComponent<Mask>();
        if (m_StencilValue > 0 && (maskComponent == null || !maskComponent.IsActive()))
        {
            
            // Example: at stencil depth 2 the reference and read mask are 3, so pixels where both
            // enclosing mask bits are set are skipped. The old material is released before the
            // swap.
            var maskMat = StencilMaterial.Add(toUse, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = maskMat;
            toUse = m_MaskMaterial;
        }
        return toUse;
    }
}
