using UnityEngine;

public class AspectRatio {
	/// <summary>
	/// Keeps 16:9 on any screen: a narrower screen gets bars above and below (letterbox), a wider one
	/// bars left and right (pillarbox), the picture centred.
	/// </summary>
	public static void GetAspectRatio (int width, int height, Camera[] cameras) {
		float scale = (float)width / height / (16f / 9f);
		foreach (Camera c in cameras) {
			if (scale < 1) {
				c.rect = new Rect (0, (1 - scale) / 2, 1, scale);
			} else {
				c.rect = new Rect ((1 - 1 / scale) / 2, 0, 1 / scale, 1);
			}
		}
	}
}
