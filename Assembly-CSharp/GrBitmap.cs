using UnityEngine;

/// <summary>
/// A copy of a texture's pixels, read back with GetPixel without the texture (e.g. a click mask).
/// Each pixel is multiplied by inTint (white keeps it); rows count from the bottom as in
/// Texture2D.GetPixel, or from the top with inFlipY.
/// </summary>
public class GrBitmap
{
	public int _Width;
	public int _Height;
	Color[] mPixels;

	public GrBitmap(Texture2D inTexture, bool inFlipY, Color inTint)
	{
		_Width = inTexture.width;
		_Height = inTexture.height;
		mPixels = new Color[_Width * _Height];
		for (int y = 0; y < _Height; y++)
		{
			for (int x = 0; x < _Width; x++)
			{
				int row = inFlipY ? _Height - 1 - y : y;
				mPixels[row * _Width + x] = inTexture.GetPixel(x, y) * inTint;
			}
		}
	}

	public Color GetPixel(int x, int y)
	{
		return mPixels[y * _Width + x];
	}
}
