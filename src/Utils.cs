using UnityEngine;

public class Utils : MonoBehaviour
{
	private const string LOG_TAG = "UnitySample.Utils";

    public static Texture loadImage(string url)
    {
        Texture texture = null;
        WWW image = new WWW(url);
        while (true)
        {
            if (image.isDone)
            {
                texture = image.texture;
                image = null;
                break;
            }
        }
        return texture;
    }
}
