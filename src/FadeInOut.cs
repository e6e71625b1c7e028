using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen fade that covers the swaps between wolf and helicopter: the cover shows at once and
/// clears again a second later.
/// </summary>
public class FadeInOut : MonoBehaviour
{
    public Image fadeImage;

    public void StartFade()
    {
        fadeImage.gameObject.SetActive(true);
        Invoke("EndFade", 1f);
    }

    public void EndFade()
    {
        fadeImage.gameObject.SetActive(false);
    }
}
