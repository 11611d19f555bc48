using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GraphicsManager : Singleton<GraphicsManager>
{
    public Color[] bgColors;
    public Image blackImage;
    public float fadeTime = 1;
    int colorIndex;

    // Fades the main camera's background to the next colour of bgColors.
    public IEnumerator ChangeBgColor()
    {
        Camera camera = Camera.main;
        Color from = camera.backgroundColor;
        colorIndex = (colorIndex + 1) % bgColors.Length;
        for (float t = 0; t < fadeTime; t += Time.deltaTime)
        {
            camera.backgroundColor = Color.Lerp(from, bgColors[colorIndex], t / fadeTime);
            yield return null;
        }
        camera.backgroundColor = bgColors[colorIndex];
    }

    // Sets the black overlay's alpha to alpha / 255; 0 clears it.
    public void ChangeBlackImage(int alpha)
    {
        blackImage.color = new Color(0, 0, 0, alpha / 255f);
    }
}
