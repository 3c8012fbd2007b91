/*
 * Text whose preferredHeight is measured by the layout text generator at the text's own preferred
 * width, then divided by pixelsPerUnit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text组件更改，精确计算。
/// </summary>
public class NewText : Text
{
	public override float preferredHeight
	{
		get
		{
			var settings = GetGenerationSettings(new Vector2(preferredWidth, 0.0f));
			return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, settings) / pixelsPerUnit;
		}
	}
}
