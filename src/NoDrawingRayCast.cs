/*
 * Graphic that emits no vertices and ignores dirty calls, giving an invisible area that still
 * takes part in UI raycasts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class NoDrawingRayCast : Graphic
{
	public override void SetMaterialDirty() { return; }
	public override void SetVerticesDirty() { return; }

	protected override void OnFillVBO(List<UIVertex> vbo)
	{
		vbo.Clear();
	}
}
