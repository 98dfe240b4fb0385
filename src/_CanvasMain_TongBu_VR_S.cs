/*
 * On start, shows the first sprite as the logo, sets the label text, then sizes the logo to match
 * its texture.
 */
using UnityEngine;
using UnityEngine.UI;
public class _CanvasMain_TongBu_VR_S : MonoBehaviour
{
    public Sprite[] sprites;
    public Image imageLogo;
    public Text text;
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Start()
    {
        // The sprites array needs at least one entry, or this throws.
        imageLogo.sprite = sprites[0];
        text.text = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(15330);
        // Must run after the sprite is set; a 256x128 texture gives sizeDelta (256,128).
        imageLogo.GetComponent<RectTransform>().sizeDelta = new Vector2((float)imageLogo.sprite.texture.width, (float)imageLogo.sprite.texture.height);
    }
}
