/*
 * Plays a splash sound every second after a half-second wait. On every 20th frame it also paints a
 * soft round blot at the object's screen position into a 144 by 72 one-byte mask, then sets that
 * mask on a UI draw call's material. The material is looked up each frame until it exists.
 */
using UnityEngine;
using System.Collections;

public class Boss2Controller : MonoBehaviour 
{
	Texture2D texture;
	Material material;
	int texId;
	byte[] buffer;
	int skipper;

	public void Start()
	{
		StartCoroutine(DoSplashes());
		texture = new Texture2D(144, 72, TextureFormat.Alpha8, false);
		buffer = new byte[144 * 72];
	}

	IEnumerator DoSplashes()
	{
		yield return new WaitForSeconds(0.5f);

		while (true)
		{
			SoundsManager.Instance.PlayOneShot("Boss2Splat2");
			yield return new WaitForSeconds(1f);
		}
	}

	public void Update()
	{
		UpdateLandCorruption();
	}

	void UpdateLandCorruption()
	{
		if (material == null)
			DoInit();

		// Paints on one frame in every 20 to limit texture uploads, once there is a material.
		if (material != null && skipper++ % 20 == 0)
		{
			DrawLandCorruption();
		}
	}

	void DoInit()
	{
		UIDrawCall dc = ImmortalManager.Instance.Boss2LevelMask.drawCall;
		// With no draw call yet, material stays null and the next Update tries again.
		if (dc == null)
			return;

		texId = Shader.PropertyToID("_MaskTex");
		material = dc.dynamicMaterial;
		
	}

	void DrawLandCorruption()
	{

		Vector2 texPos = TranslatedPositionVector();

		int brushSize = 40;
		int brushHalfSize = brushSize / 2;

		int x0 = (int) (texPos.x - brushHalfSize);
		int y0 = (int) (texPos.y - brushHalfSize);

		for (int y = y0; y < y0 + brushSize; y++)
		{
			if (y < 0) continue;
			if (y >= texture.height) continue;
			for (int x = x0; x < x0 + brushSize; x++)
			{
				if (x < 0) continue;
				if (x >= texture.width) continue;

				Vector2 current = new Vector2(x, y);

				float falloff = 1f - (current - texPos).magnitude / brushHalfSize;


				if (falloff < 0) continue;

				int index = y * texture.width + x;

				int currentValue = buffer[index];

				// Moves a pixel halfway toward falloff * 255 but never lowers it: 100 with falloff
				// 0.5 becomes (100 + 127) / 2 = 113, while 200 stays 200.
				currentValue = Mathf.Max(currentValue, (currentValue + (int)(falloff * 255)) / 2);
				if (currentValue > 255) currentValue = 255;

				buffer[index] = (byte)currentValue;
			}
		}

		texture.LoadRawTextureData(buffer);
		texture.Apply();
		
		material.SetTexture(texId, texture);
	}

	Vector2 TranslatedPositionVector()
	{
		float aspect = UICamera.currentCamera.aspect;
		// Maps x from -aspect..aspect and y from -1..1 onto texture pixels, so a world origin
		// lands at pixel (72, 36).
		return new Vector2((transform.position.x / aspect + 1f) / 2f * 144f, (transform.position.y + 1f) / 2f * 72f);
	}
}
