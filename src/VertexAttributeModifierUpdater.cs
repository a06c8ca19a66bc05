using System;
using System.Collections;
using TordeRel;
using TMPro;
using UnityEngine;

public class VertexAttributeModifierUpdater : InitializationBehaviour
{

	private TextMeshProUGUI textMeshProUGUI;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		textMeshProUGUI = GetComponent<TextMeshProUGUI>();

		// The event is global, so every text change anywhere reaches this handler.
		TMPro_EventManager.TEXT_CHANGED_EVENT.Add(OnTextChanged);
        
		return base.AwakeEx();
	}

	protected override void OnDestroyEx()
	{
		TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(OnTextChanged);

		base.OnDestroyEx();
	}

	void OnTextChanged(UnityEngine.Object textMesh)
	{
		//This avoids an infinite loop.
		if (textMesh == textMeshProUGUI)
		{
			//Unsubscribe from the event since we change the text mesh.
			TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(OnTextChanged);

			// The render mode is saved so it can be restored after the forced update.
			TextRenderFlags oldFlags = textMeshProUGUI.renderMode;

			// Render without updating mesh and vertices. Since this method will be called again if the mesh changed.
			textMeshProUGUI.renderMode = TextRenderFlags.Render;

			// We need to force a mesh update so the new vertex attribute modifiers are applied.
			textMeshProUGUI.ForceMeshUpdate();

			//Set back to the settings we want to use.
			textMeshProUGUI.renderMode = oldFlags;

			// Subscribe to the event again so later text changes are handled.
			TMPro_EventManager.TEXT_CHANGED_EVENT.Add(OnTextChanged);
		}
	}
}
