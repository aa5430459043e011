/*
 * Downloads an image synchronously by spinning until the WWW request finishes, blocking the
 * calling thread, and returns null when the load reports an error.
 */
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
                // A failed load leaves no texture, not the placeholder that stands in for one.
                if (image.error == null)
                    texture = image.texture;
                // Runs after success or failure, once any texture has been taken.
                image.Dispose();
                image = null;
                break;
            }
        }
        return texture;
    }
}
