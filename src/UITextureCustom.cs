using UnityEngine;

[ExecuteInEditMode]
public class UITextureCustom : UITexture
{
	protected Texture alphaTextureToSet;

	/// <summary>
	/// Loads the colour texture and a matching texture named with an "_a" suffix, which is used as
	/// the alpha texture.
	/// </summary>
	public string TextureName
	{
		set
		{
			mainTexture = Locator.Resources.GetSync<Texture>(value);
			alphaTextureToSet = Locator.Resources.GetSync<Texture>(value + "_a");
		}
	}

	/// <summary>
	/// The alpha texture is put on the draw call's material right away if it exists, and again
	/// each time the material is rebuilt; the handler moves with the draw call.
	/// </summary>
	public override UIDrawCall drawCall
	{
		get { return _drawCall; }
		set
		{
			if (_drawCall != null)
			{
				_drawCall.OnMaterialRebuilded -= MaterialRebuildedHandler;
			}
			
			_drawCall = value;
			if (_drawCall != null)
			{
				if (_drawCall.dynamicMaterial != null)
				{
					MaterialRebuildedHandler(_drawCall);
				}
				_drawCall.OnMaterialRebuilded += MaterialRebuildedHandler;
			}
		}
	}

	public void MaterialRebuildedHandler(UIDrawCall dc)
	{
		dc.dynamicMaterial.SetTexture("_AlphaTex", alphaTextureToSet);
	}
}
